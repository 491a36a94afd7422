using System;

namespace Melretro.SQLdoctor.Common.License
{
    /// <summary>
    /// The licence as it is stored: its key, to whom it is licensed and until when. Empty when none is stored.
    /// </summary>
    [Serializable]
    public class LicenseInfo
    {
        public string Key { get; set; }
        public string LicensedTo { get; set; }
        public DateTime? Expiration { get; set; }
    }
}
