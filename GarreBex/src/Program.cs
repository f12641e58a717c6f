using System;
using System.Windows.Forms;
using GarreBex.BusinessLayer.Utility;
using GarreBex.Install;
using GarreBex.Main;
using GarreBex.Main.Properties;

namespace GarreBex
{
    static class Program
    {
        /// <summary>
        /// The program's start.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(Start());
        }

        /// <summary>
        /// Everything before the message loop, as MainForm assumes it: the culture from the
        /// registry, the splash screen, the instrument plug-ins from the Plugins folder, the
        /// installer's connection string (when the registry holds one) for the data layer, and the
        /// main window, which closes the splash screen once it is shown.
        /// </summary>
        internal static MainForm Start()
        {
            Common.SetCurrentCulture();
            SplashScreen.ShowSplashScreen();
            SplashScreen.StatusText = Res.Initializing;
            _ = InstrumentPluginManager.Plugins;

            string connectionString = DatabaseConnectionUtil.ReadConnectionStringFromRegistry();
            if (!string.IsNullOrEmpty(connectionString))
            {
                BusinessLayer.Properties.Settings.Default.ConnectionString = connectionString;
            }

            MainForm mainForm = new MainForm();
            // Mono leaves out the last item of a menu strip that shows its grip in a tool strip
            // panel, which is the Help menu here.
            mainForm.MainMenuStrip.GripStyle = ToolStripGripStyle.Hidden;
            mainForm.Shown += delegate { SplashScreen.CloseSplashScreen(); };
            return mainForm;
        }
    }
}
