using System;
using System.Runtime.InteropServices;

namespace Melretro.SQLdoctor.Common.Helpers
{
    /// <summary>Checks of the Windows account that a scheduled task runs as.</summary>
    public static class ServiceHelpers
    {
        private const int LOGON32_LOGON_NETWORK = 3;
        private const int LOGON32_LOGON_BATCH = 4;
        private const int LOGON32_PROVIDER_DEFAULT = 0;

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string user, string domain, string password, int logonType, int provider, out IntPtr token);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Logs the user ("domain\user" or "user") on as a batch job (as a network logon before Windows Vista);
        /// 0 when it succeeds, else the Win32 error, as ERROR_LOGON_TYPE_NOT_GRANTED.
        /// </summary>
        public static int ValidateUser(string user, string password, bool vistaOrLater)
        {
            string domain = null;
            int slash = user.IndexOf('\\');
            if (slash >= 0)
            {
                domain = user.Substring(0, slash);
                user = user.Substring(slash + 1);
            }
            IntPtr token;
            if (!LogonUser(user, domain, password, vistaOrLater ? LOGON32_LOGON_BATCH : LOGON32_LOGON_NETWORK, LOGON32_PROVIDER_DEFAULT, out token))
                return Marshal.GetLastWin32Error();
            CloseHandle(token);
            return 0;
        }
    }
}
