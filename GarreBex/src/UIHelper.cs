/*
 * Shows the application's standard message boxes, titling each with the configured short
 * application name and a localized caption, and drives a shared please-wait indicator.
 * PleaseWaitShow(Form) records its parent in a static field, so further show calls are ignored
 * until PleaseWaitHide. PleaseWaitHide hides the indicator, restores the cursor and clears that
 * field.
 */
using System.Windows.Forms;
using GarreBex.Main.Properties;
using GarreBex.WindowsComponents;
using GarreBex.Util;

namespace GarreBex
{
    public static class UIHelper
    {
        private static Control pleaseWaitParent = null;
        /// <summary>
        /// Read once when the class is first used, so later configuration changes do not update the
        /// captions.
        /// </summary>
        private static string applicationName = GarreBex.BusinessLayer.Properties.Configuration.ApplicationCAShortName;

        public static void MessageBoxInfo(string infoText)
        {
            MessageBox.Show(infoText, applicationName + " - " + Res.InfoCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        public static void MessageBoxError(string errorText)
        {
            MessageBox.Show(errorText, applicationName + " - " + Res.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static bool MessageBoxQuestion(string questionText)
        {
            Misc.Beep();
            return MessageBox.Show(questionText, applicationName + " - " + Res.InfoCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        public static DialogResult MessageBoxQuestionCancel(string questionText)
        {
            Misc.Beep();
            return MessageBox.Show(questionText, applicationName + " - " + Res.InfoCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        public static void MessageBoxWarning(string warningText)
        {
            MessageBox.Show(warningText, applicationName + " - " + Res.WarningCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void PleaseWaitShow(Form parent)
        {
            if (pleaseWaitParent == null)
            {
                PleaseWait.Show(parent, Res.PleaseWait);
                Misc.SetWaitCursor(parent, true);
                pleaseWaitParent = parent;
            }
        }

        public static void PleaseWaitShow()
        {
            if (pleaseWaitParent == null)
            {
                // This overload neither sets the wait cursor nor records a parent, so each call
                // made while no parent is recorded shows the indicator again.
                PleaseWait.Show(Res.PleaseWait);
            }
        }

        public static void PleaseWaitHide()
        {
            PleaseWait.Hide(500);
            // The cursor is reset on the recorded parent, which is null if only the parameterless
            // show was used.
            Misc.SetDefaultCursor(pleaseWaitParent);
            pleaseWaitParent = null;
        }
    }
}
