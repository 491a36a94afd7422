using System;

namespace Melretro.SQLdoctor.Common.License
{
    /// <summary>
    /// The licence as it is stored, which the main window is given. Empty when none is stored.
    /// </summary>
    [Serializable]
    public class LicenseInfo
    {
        public string Key { get; set; }
    }
}
