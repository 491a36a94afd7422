/*
 * Starts the desktop client. Static initialization opens the log file before Main runs, and Main
 * stops with a message if that failed. A named mutex lets only the first process run the UI; a
 * later process instead finds a top-level window whose title starts with the product name and
 * brings it forward. The first process installs unhandled-exception handlers, upgrades user
 * settings when the assembly version changes, adds a help message filter, and runs the main form.
 * When the form closes it removes the filter and shuts down persistence.
 */
#region

using System;
using System.Configuration;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Persistence;
using Melretro.SQLdoctor.Common.License;
using Melretro.SQLdoctor.CommonGUI.Dialogs;
using Melretro.SQLdoctor.CommonGUI.Helpers;
using Melretro.SQLdoctor.StandardClient.Managers;
using Melretro.SQLdoctor.StandardClient.Properties;
using BBS.TracerX;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;

#endregion

namespace Melretro.SQLdoctor.StandardClient
{
    internal static class Program
    {
        #region Fields

        private static readonly Logger Log = Logger.GetLogger("Program");
        /// <summary>
        /// Runs InitLogging during type initialization, so logging is configured before Main
        /// starts; Main and LogGuiResources both check this flag.
        /// </summary>
        private static readonly Boolean _logFileOpened = InitLogging();
        /// <summary>
        /// Kept in a field so the same filter instance can be removed after Application.Run
        /// returns.
        /// </summary>
        private static HelpMessageFilter _helpFilter = null;

        #endregion

        #region Methods

        #region Initialization and Exit

        [STAThread]
        private static void Main()
            {
            // Without a log file the UI is never started; the user gets this message and the
            // process ends.
            if (_logFileOpened == false)
                {
                MessageBox.Show(
                    "Failed to access user profile directory.  The application will exit.\n\n" + "If the 'Run as...' option is being used, " +
                    "'Protect my computer and data from unauthorized program activity' should not be checked.", "MELRETRO SQL Doctor");
                return;
                }

            try
                {
                // Ensure that only one instance of the SQLdoctor is running on a single computer.
                Boolean grantedInitialOwnership;
                using (Logger.CallEnder ce = Log.InfoCall("Main()"))
                    {
                    LogBasicData();
                    // The named mutex is shared across processes, and grantedInitialOwnership is
                    // false when another process already holds it. The using block closes this
                    // process's handle only when Main finishes, so the name stays taken for the
                    // whole UI session.
                    using (Mutex oneInstance = new Mutex(true, Application.ProductName, out grantedInitialOwnership))
                        {
                        Log.Info("grantedInitialOwnership = ", grantedInitialOwnership);
                        if (grantedInitialOwnership)
                            {
                            // These exception and rendering settings come before any window is
                            // created, because WinForms rejects some of them once a control
                            // exists. In CatchException mode, UI-thread exceptions go to
                            // ApplicationThreadException instead of ending the process.
                            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                            Application.ThreadException += ApplicationThreadException;
                            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
                            Application.EnableVisualStyles();
                            Application.SetCompatibleTextRenderingDefault(false);

                            // To add compatibility with older version.
                            UpgradeSettings();

                            // Add Help Message Filter for the help functionality and F1 button to invoke help
                            Application.AddMessageFilter(_helpFilter = new HelpMessageFilter());

                            LicenseInfo licenseInfo = null;
                            licenseInfo = LicenseManager.GetLicenseInfo(false);
                            // Blocks until the main form closes, so the cleanup below runs only at
                            // shutdown.
                            Application.Run(new MainForm(licenseInfo));

                            Application.RemoveMessageFilter(_helpFilter);
                            PersistenceManager.Shutdown();
                            }
                        else
                            {
                            // Show an active instance of the SQLdoctors.
                            Melretro.SQLdoctor.CommonGUI.Helpers.NativeMethods.EnumWindows(EnumWindowCallBack, 0);
                            }
                        }
                    }
                }
            catch (Exception ex)
                {
                // Catches failures outside the UI message loop, such as errors while setting up or
                // starting the form. UI-thread exceptions during Run go to the ThreadException
                // handler instead.
                ExceptionLogger.Log("Application startup failed!", ex);
                ApplicationMessageBox.ShowError(null, "Application startup failed!", ex);
                }
            }

        private static void LogBasicData()
            {
            using (Log.InfoCall("LogBasicData()"))
                {
                Log.Info("CurrentCulture: " + System.Globalization.CultureInfo.CurrentCulture);
                Log.Info("CurrentUICulture: " + System.Globalization.CultureInfo.CurrentUICulture);
                }
            }

        /// <summary>
        /// Opens the help page through the shell and disposes the returned Process object at once.
        /// HelpMessageFilter calls it when the license manager window asks for help.
        /// </summary>
        public static void LicenseManager_LicenseHelp()
            {
            using (Process.Start("http://help.example/sqldoctor/3-1/default.htm"))
                {
                }
            }

        /// <summary>
        /// 	Force upgrade in case of no properties found for settings.
        /// </summary>
        /// <param name="appVersionString"></param>
        private static void UpgradeSettings(string appVersionString)
            {
            // Settings are upgraded only when the stored version differs from the given string.
            // Saving the new version means later starts with the same version skip Upgrade.
            if (Properties.Settings.Default.ApplicationVersion != appVersionString)
                {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.ApplicationVersion = appVersionString;
                Properties.Settings.Default.Save();
                }
            }

        /// <summary>
        /// 	Force upgrade in case of no properties found for settings.
        /// </summary>
        private static void UpgradeSettings()
            {
            string appVersionString = string.Empty;
            try
                {
                try
                    {
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    Version appVersion = assembly.GetName().Version;
                    appVersionString = appVersion.ToString();
                    UpgradeSettings(appVersionString);
                    }
                catch (ConfigurationException ex)
                    {
                    // A ConfigurationException means a user config file could not be loaded. The
                    // failing files are renamed out of the way and the upgrade is retried once; a
                    // second failure falls to the outer catch, which only logs it, so startup goes
                    // on.
                    RenameConfigFiles(ex);
                    UpgradeSettings(appVersionString);
                    }
                }
            catch (Exception ex)
                {
                Log.Error("UpgradeSettings() Exception:", ex);
                }
            }

        /// <summary>
        /// Recursively renames SQLdoctor.exe.config files to SQLdoctor.exe.config1 for a given ConfigurationException object.
        ///	This function should be called after exception and not in the forFirstRun state!
        /// </summary>
        private static void RenameConfigFiles(ConfigurationException ex)
            {
            using (Log.InfoCall("RenameConfigFiles()"))
                {
                // Recursion ends at a null exception or at the first inner exception that is not a
                // ConfigurationException, since the cast then yields null.
                if (ex == null)
                    {
                    return;
                    }
                RenameConfigFile(ex.Filename);

                // Recursive call causing current ConfigurationException to fit into new ConfigurationException.
                RenameConfigFiles(ex.InnerException as ConfigurationException);
                }
            }
            
        private static void RenameConfigFile(string file)
            {
            // Exceptions without a file name are skipped.
            if (string.IsNullOrEmpty(file))
                {
                return;
                }

            using (Log.InfoCall(string.Format("RenameConfigFile({0})", file)))
                {
                if (File.Exists(file) == false)
                    {
                    // This case should really never happen!
                    return;
                    }

                try
                    {
                    // A failed move is logged and not rethrown, so the rest of the chain is still
                    // processed.
                    File.Move(file, GetUniqueFilename(file));
                    }
                catch (Exception ex)
                    {
                    Log.Error("UpgradeSettings() Exception:", ex);
                    }
                }
            }

        private static string GetUniqueFilename(string file)
            {
            // Appends the smallest free number straight to the name, with no separator. For
            // example, if file1 and file2 already exist, the loop stops at 3 and returns file3.
            int index = 1;
            while (File.Exists(file + index))
                {
                index++;
                }
            return file + index;
            }

        private static bool InitLogging()
            {
            Logger.Xml.Configure(ProcessInfoHelper.GetTracerXConfig());
            Logger.FileLogging.Directory = "%LOCALAPPDATA%\\Melretro\\SQL doctor\\Logs";
            Logger.FileLogging.Name = "SQLdoctorDesktopClient.tx1";
            // A thread's name can be set only once, so it is assigned only when still unnamed.
            if (Thread.CurrentThread.Name == null)
                {
                Thread.CurrentThread.Name = "MainThread";
                }
            // The result becomes _logFileOpened and decides whether Main goes on.
            return Logger.FileLogging.Open();
            }

        #endregion

        #region Unhandled Exceptions

        /// <summary>
        /// Handles exceptions on threads other than the UI message loop; ExceptionObject may be
        /// something other than an Exception.
        /// </summary>
        private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
            {
            LogGuiResources();
            ShowUnhandledExceptionMessage(e.ExceptionObject);
            }

        private static void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
            {
            LogGuiResources();
            ShowUnhandledExceptionMessage(e.Exception);
            }

        private static void LogGuiResources()
            {
            // GUI resource counts are gathered only for the log, so nothing is done without an
            // open log file.
            if (!_logFileOpened)
                {
                return;
                }

            if (Log == null)
                {
                return;
                }

            // Both totals start at zero and each process adds to them through the ref parameters.
            // If listing processes fails, the totals gathered so far are still logged.
            const int defaultCount = 0;
            Int32 gdiTotal = defaultCount;
            Int32 userTotal = defaultCount;
            using (Log.InfoCall("LogGuiResources()"))
                {
                try
                    {
                    Process[] pAll = Process.GetProcesses();
                    foreach (Process p in pAll)
                        {
                        LogGuiResources(p, ref gdiTotal, ref userTotal);
                        }
                    }
                catch (Exception ex)
                    {
                    Log.Error(ex);
                    }

                Log.InfoFormat("*********** Total - GDI:{0}  User:{1} - ***********", gdiTotal, userTotal);
                }
            }

        private static void LogGuiResources(Process p, ref Int32 gdi, ref Int32 user)
            {
            String processName = string.Empty;
            try
                {
                if (p == null)
                    {
                    return;
                    }
                // Each result is either a boxed count or an error message string. Only Int32
                // results are added to the totals, but both kinds are written to the log line.
                Object oGdi = GetGuiResources(p.Id, NativeMethods.GuiResourceType.GR_GDIOBJECTS);
                Object oUser = GetGuiResources(p.Id, NativeMethods.GuiResourceType.GR_USEROBJECTS);
                if (oGdi is Int32)
                    {
                    gdi += (Int32) oGdi;
                    }
                if (oUser is Int32)
                    {
                    user += (Int32) oUser;
                    }
                // processName is assigned inside this call. If reading the name throws, for
                // example because the process has exited, the error line shows an empty name.
                Log.InfoFormat("Name:{0}  GDI:{1}  User:{2}", processName = p.ProcessName, oGdi, oUser);
                }
            catch (Exception ex)
                {
                Log.Error("Error on process:" + processName, ex);
                }
            }

        private static Object GetGuiResources(Int32 p, NativeMethods.GuiResourceType grt)
            {
            try
                {
                // Any exception is turned into its message text, so one failing process does not
                // stop the scan.
                return NativeMethods.GetGuiResources(p, grt);
                }
            catch(Exception ex)
                {
                return ex.Message;
                }
            }

        private static void ShowUnhandledExceptionMessage(Object exceptionObject)
            {
            // Handles three cases: a null object gets a fixed message, an Exception is shown and
            // logged as is, and any other object is wrapped in an ApplicationException built from
            // its ToString text.
            if (exceptionObject == null)
                {
                ApplicationMessageBox.ShowError(null, "Unhandled exception object is null.", null);
                Log.Fatal(Resources.ExceptionUnhandled);
                }
            else if (exceptionObject is Exception)
                {
                ApplicationMessageBox.ShowError(null, Resources.ExceptionUnhandled, exceptionObject as Exception);
                Log.Fatal(Resources.ExceptionUnhandled, exceptionObject as Exception);
                }
            else
                {
                ApplicationException ex = new ApplicationException(exceptionObject.ToString());
                ApplicationMessageBox.ShowError(null, Resources.ExceptionUnhandled, ex);
                Log.Fatal(Resources.ExceptionUnhandled, ex);
                }
            }

        #endregion

        /// <summary>
        /// Called by EnumWindows for each top-level window. Returning false stops the enumeration,
        /// so only the first window whose title begins with the product name is restored and
        /// brought to the front.
        /// </summary>
        internal static Boolean EnumWindowCallBack(int hwnd, int lParam)
            {
            using (Log.InfoCall("EnumWindowCallBack"))
                {
                IntPtr handle = new IntPtr(hwnd);
                var sb = new StringBuilder(256);
                // Reads at most the buffer's capacity of title characters, which is enough for the
                // prefix test.
                NativeMethods.GetWindowText(handle.ToInt32(), sb, sb.Capacity);
                if (sb.ToString().StartsWith(Application.ProductName))
                    {
                    NativeMethods.ShowWindow(handle, 9);
                    NativeMethods.SetForegroundWindow(handle);
                    return false; // stop enumerating
                    }
                }
            return true; // continue enumerating
            }
        #endregion
    }

    /// <summary>
    /// Added to the UI message loop in Main. Returning true from PreFilterMessage consumes the
    /// message before it is dispatched; false leaves normal handling in place.
    /// </summary>
    public class HelpMessageFilter : IMessageFilter
        {
        public bool PreFilterMessage(ref Message m)
            {
            // Need a custom help message filter as the default handles F1 as well as the Help window system message.
            // For license manager, we need to handle help command from the license manager window specifically.
            // Therefore, this helper class starts the help only for that window and filters the system message of the help
            int msg = m.Msg;
            // The message is taken over only while the license manager form is visible; otherwise
            // it passes through unchanged.
            if (msg == 77 && LicenseManager.FormVisible)
                {
                Program.LicenseManager_LicenseHelp();
                return true;
                }
            return false;
            }
        }
}
