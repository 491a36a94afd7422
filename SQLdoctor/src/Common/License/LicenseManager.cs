using System.IO;
using Melretro.SQLdoctor.Common.Persistence;

namespace Melretro.SQLdoctor.Common.License
{
    /// <summary>
    /// Reads the licence that is stored in the application data folder (License.xml).
    /// </summary>
    public static class LicenseManager
    {
        /// <summary>Whether the licence window is showing; no window is shown by this version.</summary>
        public static bool FormVisible { get; private set; }

        public static string FileName
        {
            get { return Path.Combine(PersistenceManager.DataFolder, "License.xml"); }
        }

        /// <param name="showForm">whether to show the licence window; this version has none to show</param>
        public static LicenseInfo GetLicenseInfo(bool showForm)
        {
            return PersistenceManager.Load<LicenseInfo>(FileName) ?? new LicenseInfo();
        }
    }
}
