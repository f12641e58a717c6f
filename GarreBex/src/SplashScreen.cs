using System.Drawing;
using System.Windows.Forms;
using GarreBex.BusinessLayer.Properties;

namespace GarreBex
{
    /// <summary>
    /// The window shown while the program starts: the application's name and version and a status
    /// line. Program shows it before the main window is made and closes it once that is up;
    /// MainForm only writes StatusText, which does nothing when no splash screen is shown.
    /// </summary>
    public class SplashScreen : Form
    {
        private static SplashScreen splashScreen;
        private readonly Label statusLabel;

        private SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 140);
            BackColor = Color.White;
            Text = Configuration.ApplicationCALongName;

            PictureBox logo = new PictureBox { Image = Properties.Resources.LogoSmallCA, Location = new Point(16, 16), Size = new Size(48, 48), SizeMode = PictureBoxSizeMode.Zoom };
            Label nameLabel = new Label { Text = Configuration.ApplicationCALongName, Font = new Font(Font.FontFamily, 14f, FontStyle.Bold), Location = new Point(76, 16), AutoSize = true };
            Label versionLabel = new Label { Text = Configuration.ApplicationCAVersion, Location = new Point(78, 46), AutoSize = true };
            statusLabel = new Label { Location = new Point(16, 104), Size = new Size(328, 20) };
            Controls.AddRange(new Control[] { logo, nameLabel, versionLabel, statusLabel });
        }

        /// <summary>
        /// The status line of the shown splash screen. It may be set from any thread; the text is
        /// drawn at once, as the starting thread does not handle messages.
        /// </summary>
        public static string StatusText
        {
            get { return splashScreen == null ? string.Empty : splashScreen.statusLabel.Text; }
            set
            {
                SplashScreen splash = splashScreen;
                if (splash == null || splash.IsDisposed)
                {
                    return;
                }
                if (splash.InvokeRequired)
                {
                    splash.Invoke((MethodInvoker)delegate { StatusText = value; });
                    return;
                }
                splash.statusLabel.Text = value;
                splash.Update();
            }
        }

        public static void ShowSplashScreen()
        {
            splashScreen = new SplashScreen();
            splashScreen.Show();
            splashScreen.Update();
        }

        /// <summary>
        /// Disposes the splash screen rather than closing it: under Mono a window that another
        /// thread's modal dialog (the upcoming retests of the start) has disabled ignores Close.
        /// </summary>
        public static void CloseSplashScreen()
        {
            if (splashScreen != null)
            {
                splashScreen.Dispose();
                splashScreen = null;
            }
        }
    }
}
