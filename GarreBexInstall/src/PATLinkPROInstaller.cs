/*
 * Writes a timestamped install log, grants the installing Windows account Modify rights on the
 * application folder, and runs the database setup during a Windows Installer custom action. The
 * static constructor runs once per type load. It captures the current account name and opens the
 * log writer, which every later logging call shares. Install logs progress, fixes folder
 * permissions, then calls DatabaseSetup.Setup. On a database error it logs the exception, calls
 * Rollback itself and rethrows. On success it closes the shared writer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.IO.Ports;
using System.Xml.Serialization;
using System.Reflection;
using System.Security.Principal;
using System.Security.AccessControl;
using Microsoft.Win32.SafeHandles;


namespace GarreBex.Install
{
    [RunInstaller(true)]
    public class PATLinkPROInstaller : System.Configuration.Install.Installer
    {
        private static readonly string assemblyPathParameter = "assemblypath";
        private static readonly string logFileName = "install.log";
        /// <summary>
        /// Account in NTAccount form (domain or machine name, backslash, user), read once for the
        /// whole process.
        /// </summary>
        private static string userName;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The log goes in the parent of the folder that holds this assembly's module. Any
        /// exception here surfaces to callers as a TypeInitializationException on first use of the
        /// class.
        /// </summary>
        static PATLinkPROInstaller()
        {
            userName = WindowsIdentity.GetCurrent().User.Translate(typeof(NTAccount)).Value;
            openLogFile(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName)), logFileName));
        }

        /// <summary>
        /// Shared by every logging call. After Install closes it, further writes throw and are
        /// silently swallowed.
        /// </summary>
        static StreamWriter streamWritter = null;

        public PATLinkPROInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each entry starts on a new line, prefixed with the local time. It flushes at once so the
        /// log survives a crash, and any failure is swallowed so logging can never abort the
        /// install.
        /// </summary>
        public static void WriteLogFile(string contents)
        {
            try
            {
                string writeContents = string.Format("{0}{1}: {2}", Environment.NewLine, DateTime.Now.ToLongTimeString(), contents);
                streamWritter.Write(writeContents);
                streamWritter.Flush();
            }
            catch { }
        }
        /// <summary>
        /// Same as the single-argument overload, but appends the exception's message and stack
        /// trace.
        /// </summary>
        public static void WriteLogFile(string contents, Exception ex)
        {
            try
            {
                string writeContents = string.Format("{0}{1}: {2}\\r\\n{3} \\r\\n-->{4}", Environment.NewLine, DateTime.Now.ToLongTimeString(), contents, ex.Message, ex.StackTrace);
                streamWritter.Write(writeContents);
                streamWritter.Flush();
            }
            catch { }
        }
        /// <summary>
        /// Returns false without changing anything when the account name or folder name is empty,
        /// or when the folder does not exist. Returns true once the rule is applied. ACL failures
        /// are logged and rethrown.
        /// </summary>
        public static bool GrantModifyAccessToFolder(string folderName)
        {
            WriteLogFile("Modifying folder permissions. <" + folderName + ">");
            try
            {
                if ((userName.Length < 1) || (folderName.Length < 1) || (!Directory.Exists(folderName)))
                    return false;

                DirectoryInfo dInfo = new DirectoryInfo(folderName);

                DirectorySecurity dSecurity = dInfo.GetAccessControl();
                // ObjectInherit plus ContainerInherit with no propagation flags makes the rule
                // cover the folder, its files and all subfolders.
                FileSystemAccessRule fsAccessRule = new FileSystemAccessRule(userName, FileSystemRights.Modify, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow);
                // SetAccessRule replaces any existing Allow rules for this account instead of
                // adding a second one.
                dSecurity.SetAccessRule(fsAccessRule);
                dInfo.SetAccessControl(dSecurity);
                WriteLogFile("Folder permissions modified.");
            }
            catch (Exception)
            {
                WriteLogFile("Folder permissions cannot be set.");
                throw;
            }

            return true;
        }

        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);

            WriteLogFile("INSTALLATION STARTED.");

            // The setup passes "assemblypath" as the full path to the installed assembly, so its
            // directory is the install folder. The boolean result is ignored here; only an
            // exception stops the install.
            GrantModifyAccessToFolder(Path.GetDirectoryName(getParameter(assemblyPathParameter)));

            WriteLogFile("Creating / upgrading database.");
            // Database errors are logged, Rollback is called and the error is rethrown, so the
            // finishing log lines do not run.
            try
            {
                DatabaseSetup.Setup();
            }
            catch (SystemException ex)
            {
                WriteLogFile("Systemerror (database setup)", ex);
                Rollback(stateSaver);
                throw;
            }
            catch (Exception ex)
            {
                WriteLogFile("error setup the database ", ex);
                Rollback(stateSaver);
                throw;
            }
            WriteLogFile("Creating / upgrading database finished.");

            WriteLogFile("INSTALLATION FINISHED.");
            // Closed only on success. On the error paths the writer stays open.
            streamWritter.Close();
        }


        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
        }

        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
        }

        //If the Install method fails
        public override void Rollback(IDictionary savedState)
        {
            // Logged before the base call, so the entry appears even when the base rollback fails.
            WriteLogFile("Rollback");
            base.Rollback(savedState);
        }

        /// <summary>
        /// A missing parameter becomes an empty string instead of null, and values are trimmed of
        /// surrounding whitespace.
        /// </summary>
        private string getParameter(string parameterKey)
        {
            if (this.Context.Parameters[parameterKey] == null)
                return string.Empty;
            return this.Context.Parameters[parameterKey].Trim();
        }

        private static void openLogFile(string fileName)
        {
            try
            {
                // Any previous log is removed so each run starts with a fresh file.
                if (File.Exists(fileName))
                    File.Delete(fileName);

                streamWritter = new StreamWriter(fileName);
            }
            catch
            {
                throw;
            }

        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        /// <summary>
        /// Disposes the designer container only on explicit disposal, not during finalization.
        /// </summary>
        protected override void Dispose([System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")] bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


    }


}
