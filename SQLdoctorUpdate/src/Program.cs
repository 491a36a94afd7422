namespace Melretro.SQLdoctor.Update
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Run the install MSI, then restart SQL doctor
    /// </summary>
    internal static class Program
    {
       /// <summary>
        /// The Windows Installer component code for SQLdoctor
        /// </summary>
        private const string SQLdoctorComponentCode = "{30482ce3-964d-4406-b772-bf39b5cc7396}";

        /// <summary>
        /// Main entry point of the application
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // Both stay empty when arguments are missing; an empty MSI path still reaches msiexec,
            // but a missing folder argument stops the run before anything is installed.
            string msiFileName = string.Empty;
            string sqlDoctorDir = string.Empty;

            // GetCommandLineArgs puts the executable at index 0, so the MSI path is index 1 and
            // the folder index 2, unlike the args parameter.
            string[] cmdLineArgs = Environment.GetCommandLineArgs();

            if (cmdLineArgs.Length > 1)
                msiFileName = cmdLineArgs[1];

            if (cmdLineArgs.Length > 2)
                sqlDoctorDir = cmdLineArgs[2];
            else
                return; // Not sure of the path on the system to SQLdoctor.exe

            // build the command line for the /qb quite brief mode install
            string sCommandArgs = string.Format("/qb /i \"{0}\"", msiFileName);

            // Without elevation the installer runs with UseShellExecute left at its default, so it
            // inherits the current console and token.
            ProcessStartInfo psi = new ProcessStartInfo("msiexec.exe", sCommandArgs);

            if (ElevationIsRequired())
            {
                // The "runas" verb only takes effect through the shell, so UseShellExecute must be
                // true for the UAC prompt to appear.
                psi.UseShellExecute = true; 
                psi.Verb = "runas";
            }                

            Process msiProcess = null;

            // A declined UAC prompt makes Process.Start throw, which lands in the catch below; the
            // tool is still restarted afterwards.
            try
            {
                // Start the msiexec installer
                msiProcess = Process.Start(psi);

                // Wait for it to finish
                msiProcess.WaitForExit();
            }
            catch (Exception ex)
            {
                string sMessage = "Failed to start the install process: " + ex.Message;

                // Exception messages may or may not end in a period; this keeps exactly one before
                // the appended sentence.
                if (!sMessage.EndsWith("."))
                    sMessage = sMessage + ".";

                sMessage = sMessage + "  Press OK to start SQL Doctor.";

                MessageBox.Show(null, sMessage, "MELRETRO SQL Doctor Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // We know every time this install is run, the user wants to start SQLdoctor again
           // restart SQL doctor with a call to shell execute
            string path = GetSQLDoctorPath();

            // The installer lookup is tried first; the folder passed on the command line is only
            // the fallback when that lookup gives null.
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(sqlDoctorDir, "SQLdoctor.exe");

            ProcessStartInfo restartInfo = new ProcessStartInfo(path, string.Empty);
            // Shell execute lets the tool start without being a child that shares this helper's
            // elevated token or console.
            restartInfo.UseShellExecute = true;
            restartInfo.Verb = "open";

            try
            {
                Process.Start(restartInfo);
            }
            catch (Exception ex)
            {
                string sMessage = string.Format("Failed to restart SQL Doctor ('{0}'): {1}", path, ex.Message);

                if (!sMessage.EndsWith("."))
                    sMessage = sMessage + ".";

                sMessage = sMessage + "  You will have to start SQL Doctor from the Windows Start menu.";

                MessageBox.Show(null, sMessage, "MELRETRO SQL Doctor Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Application.Exit();
        }

        /// <summary>
        /// Would UAC elevated mode be required to perform an update as opposed to having run the installer
        /// the way we did by "Run as admin"
        /// </summary>
        internal static bool ElevationIsRequired()
        {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());

            bool bIsAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);

            // An administrator token needs no prompt.
            if (bIsAdmin == true)
                return false;

            // Versions before 6 have no UAC, so a non-administrator cannot be elevated by a prompt
            // and the installer runs as is.
            if (Environment.OSVersion.Version.Major < 6)
                return false;

            return true;
        }
        
        /// <summary>
        /// Ask Windows Installer for the SQLdoctor.exe path
        /// </summary>
        internal static string GetSQLDoctorPath()
        {
            StringBuilder lpPathBuf = new StringBuilder(4096);

            // On input this is the buffer size in characters; on return it holds the length of the
            // path written.
            int pcchBuf = 4096;

            INSTALLSTATE retVal = MsiLocateComponent(SQLdoctorComponentCode, lpPathBuf, ref pcchBuf);

            switch (retVal)
            {
                case INSTALLSTATE.ADVERTISED:
                case INSTALLSTATE.SOURCE:
                case INSTALLSTATE.DEFAULT:
                case INSTALLSTATE.LOCAL:
                    // see if we found a path from the installer registry...
                    if (pcchBuf > 15 && pcchBuf < 4096)
                        return lpPathBuf.ToString();

                    break;
                default:
                    break;
            }

            return null;
        }

        #region imports

        /// <summary>
        /// ADVERTISED and REMOVED share the value 1, so a result of 1 matches the ADVERTISED case.
        /// </summary>
        public enum INSTALLSTATE
        {
            NOTUSED = -7,               // component disabled
            BADCONFIG = -6,             // configuration data corrupt
            INCOMPLETE = -5,            // installation suspended or in progress
            SOURCEABSENT = -4,	        // run from source, source is unavailable
            MOREDATA = -3,              // return buffer overflow
            INVALIDARG = -2,	        // invalid function argument
            UNKNOWN = -1,               // unrecognized product or feature
            BROKEN = 0,                 // broken
            ADVERTISED = 1,	            // advertised feature
            REMOVED = 1,                // component being removed (action state, not settable)
            ABSENT = 2,                 // uninstalled (or action state absent but clients remain)
            LOCAL = 3,                  // installed on local drive
            SOURCE = 4,                 // run from source, CD or net
            DEFAULT = 5,                // use default, local or source
        };

        /// <summary>
        ///  This can now be used to return the path of a component that can be used for modification by external programs, 
        /// for example the installer of a nested package or users customizing initial settings before an install. 
        /// Knowing the path of a component can also allow for scripting registry changes or nested package configuration without having to hard code the path in the script. 
        /// http://blog.msdn.com/b/astebner/archive/2007/03/16/new-features-in-the-windows-installer-3-0-redistributable.aspx
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern INSTALLSTATE MsiLocateComponent(
            string szProductCode,
            [Out] StringBuilder lpPathBuf,
            ref int pcchBuf);

        #endregion
    }
}
