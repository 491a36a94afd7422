using System;
using System.Collections.Generic;

namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services
{
    /// <summary>
    /// What the disaster recovery checklist counts: each database's last full backup, the last log backup of each
    /// database in full recovery (null for none), and the databases with suspect pages.
    /// </summary>
    public class DisasterRecoveryCheckListData
    {
        public Dictionary<string, DateTime?> FullBackups { get; private set; } = new Dictionary<string, DateTime?>();
        public Dictionary<string, DateTime?> LogBackups { get; private set; } = new Dictionary<string, DateTime?>();
        public List<string> SuspectPages { get; private set; } = new List<string>();
    }
}
