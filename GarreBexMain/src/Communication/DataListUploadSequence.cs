/*
 * Sends a data list to the instrument as a step sequence. The list is first trimmed to its type's
 * capacity. The port is then opened, the instrument checked and optionally license-checked, the
 * list sent item by item, and the connection closed. The plugin's DataItemSent event feeds the
 * sending step's progress, and CutTextCkeckBoxChecked decides whether a note about shortened texts
 * follows the send.
 */
using System;
using GarreBex.InstrumentPlugins;
using GarreBex.BusinessLayer;
using GarreBex.Util;
using GarreBex.Main.Properties;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace GarreBex.Main.Communication
{
    public class DataListUploadSequence : StepSequence
    {
        private DataList dataList;

        private bool cutTextCkeckBoxChecked;

        /// <summary>
        /// checkLic only decides whether addLicenseCheckStep is called; the one-argument
        /// constructor passes true.
        /// </summary>
        public DataListUploadSequence(DataList dataList,
            bool checkLic)
        {
            this.dataList = dataList;

            // Runs before the port is opened, so an oversized list is cut and the user told before
            // any communication starts.
            steps.Add(itemCountWarning, StepActionType.BackgroundAction);
            steps.Add(openSerialPort, Res.OpeningSerialPort);
            steps.Add(isInstrumentReady, StepActionType.BackgroundAction);
            steps.Add(readInstrumentData, Res.ReadingInstrumentData);
            // addLicenseCheckStep is compiled in only when RELEASE, CA or MIVATOR is defined.
            // Otherwise the call is dropped even when checkLic is true.
            if (checkLic)
                addLicenseCheckStep();
            steps.Add(sendList, Res.SendingList, StepActionType.MultiItemAction);
            steps.Add(closeConnection, StepActionType.BackgroundAction);
            // EndCommand and closing communication run only after a failed step; closeSerialPort
            // runs regardless.
            steps[-1].ExecuteCondition = ExecuteCondition.SequenceFailed;
            steps.Add(closeSerialPort, Res.ClosingConnection);
            steps[-1].ExecuteCondition = ExecuteCondition.Always;
        }

        public DataListUploadSequence(DataList dataList):
            this(dataList, true)
        {
        }

        [Conditional("RELEASE")]
        [Conditional("CA")]
        [Conditional("MIVATOR")]
        private void addLicenseCheckStep()
        {
            steps.Add(checkInstrumentLicense, StepActionType.BackgroundAction);
        }

        private StepState sendList(IStep step)
        {
            instrumentPlugin.DataItemSent -= new GarreBex.InstrumentPlugins.Interfaces.DataItemEventHandler(instrumentPlugin_ItemSent);
            // Unsubscribing first keeps a single handler if the step runs again, so each sent item
            // is reported once.
            instrumentPlugin.DataItemSent += new GarreBex.InstrumentPlugins.Interfaces.DataItemEventHandler(instrumentPlugin_ItemSent);

            CurrentStep.ItemCount = dataList.Count;
            CurrentStep.AddExecutionTime();
            PluginStatus pStatus = instrumentPlugin.SendDataList(dataList);

            // IsTextAreBeingCut is read after SendDataList returns; the note appears unless
            // CutTextCkeckBoxChecked was set to true beforehand.
            if (instrumentPlugin.IsTextAreBeingCut && cutTextCkeckBoxChecked == false)
                MessageBox.Show(Res.TextAreBeingCutted, Res.InfoCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);

            return GetStepState(pStatus);
        }

        private StepState deleteList(IStep step)
        {
            return GetStepState(instrumentPlugin.ClearDataList(dataList.DataListType));
        }

        protected override StepState closeConnection(IStep step)
        {
            Thread.Sleep(500);
            instrumentPlugin.EndCommand();

            return GetStepState(instrumentPlugin.CloseCommunication());
        }

        private StepState itemCountWarning(IStep step)
        {
            // Example: with capacity 100 and 120 items, the warning is shown and the 20 items from
            // index 100 on are removed; at or under capacity nothing changes. The step always
            // returns FinishedOK, so it never stops the sequence.
            if (dataList.Count > dataList.DataListType.Capacity)
            {
                MessageBox.Show(String.Format(GarreBex.Main.Properties.Res.ItemCountWarning, dataList.DataListType.Capacity), Res.InfoCaption, MessageBoxButtons.OK);
                dataList.RemoveRange(dataList.DataListType.Capacity, dataList.Count - dataList.DataListType.Capacity);
            }
            return StepState.FinishedOK;
        }

        private void instrumentPlugin_ItemSent(object o, DataItemEventArgs args)
        {
            OnProgress(CurrentStep, args.DataItemNumber, args.DataItemCount, Common.GetThreeStateStatus(args.Success));
            CurrentStep.AddExecutionTime();
        }

        /// <summary>
        /// Set by the caller before the sequence runs, to suppress the shortened-text note in
        /// sendList.
        /// </summary>
        public bool CutTextCkeckBoxChecked
        {
            get { return cutTextCkeckBoxChecked; }
            set { cutTextCkeckBoxChecked = value; }
        }
    }
}
