/*
 * Shows wait statistics as the change since a baseline sample. The collection builds one entry per
 * row of the first table of a DataSet, and each entry stores that row's waiting-task count, wait
 * time and signal wait time as its base. Later calls to UpdateStats match each new row to an
 * existing entry by wait type, ignoring case, and the entry reports the new values minus its base.
 * Category, description and help link come from WaitStatsHelper, with a record holding only the
 * wait type used for types it does not know.
 */
using System;
using System.Collections.Generic;
using Melretro.SQLdoctor.Common.Helpers;
using Melretro.SQLdoctor.Common.Diagnostics.Data.Snapshots.V2;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;
using Melretro.SQLdoctor.Common;
using WaitTypeInfo = Melretro.SQLdoctor.Common.Helpers.WaitStatsHelper.WaitTypeInfo;

namespace Melretro.SQLdoctor.StandardClient.GridEntries
{
    /// <summary>
    /// Stores a collection of WaitStatsViewGridEntry objects used
    /// to populate the Wait Statistics view grid.
    /// </summary>
    internal class WaitStatsViewGridEntryCollection : List<WaitStatsViewGridEntry>
    {
        internal WaitStatsViewGridEntryCollection(System.Data.DataSet ds)
        {
            if (ds == null) return;
            if (ds.Tables == null) return;
            if (ds.Tables.Count <= 0) return;
            System.Data.DataTable dt = ds.Tables[0];
            if (dt == null) return;
            if (dt.Rows == null) return;
            foreach (System.Data.DataRow dr in dt.Rows) this.Add(new WaitStatsViewGridEntry(dr));
        }

        /// <summary>
        /// Rows whose wait type has no matching entry are skipped. UpdateStats never adds entries,
        /// so the set of wait types is fixed by the baseline DataSet.
        /// </summary>
        internal void UpdateStats(System.Data.DataTable dt)
        {
            if (dt == null) return;
            if (dt.Rows == null) return;
            foreach (System.Data.DataRow dr in dt.Rows) this.UpdateEntry(dr);
        }

        private void UpdateEntry(System.Data.DataRow dr)
        {
            string wt = DataHelper.ToString(dr, "Wait Type");
            // Find returns the first match, so if two entries have wait types that differ only in
            // case, only the first one is updated.
            WaitStatsViewGridEntry we = Find(e => 0 == String.Compare(e.WaitType, wt, true));
            if (we != null) we.UpdateCounts(dr);
        }
    }

    /// <summary>
    /// Stores information about a wait type during a sample period.  Used to populate
    /// the Wait Statistics view grid.
    /// </summary>
    internal class WaitStatsViewGridEntry
    {
        WaitTypeInfo _info = new WaitTypeInfo();
        private long _baseWaitingTasksCount = 0;
        private long _baseWaitTime = 0;
        private long _baseSignalWaitTime = 0;


        public string Category
        {
            get { return _info.Category; }
        }

        public string WaitType { get; private set; }
        /// <summary>
        /// WaitingTasksCount, WaitTime and SignalWaitTime stay zero until the first UpdateCounts
        /// call, because the constructor stores the row's counters only as base values.
        /// </summary>
        public long WaitingTasksCount { get; private set; }
        public long WaitTime { get; private set; }
        public long MaxWaitTime { get; private set; }
        public long SignalWaitTime { get; private set; }

        public string Description
        {
            get { return _info.Description; }
        }
        public HelpLink Help { get; private set; }

        internal WaitStatsViewGridEntry(System.Data.DataRow dr)
        {
            WaitType = DataHelper.ToString(dr, "Wait Type");
            _baseWaitingTasksCount = DataHelper.ToLong(dr, "Waiting Tasks Count");
            _baseWaitTime = DataHelper.ToLong(dr, "Wait Time");
            MaxWaitTime = DataHelper.ToLong(dr, "Max Wait Time");
            _baseSignalWaitTime = DataHelper.ToLong(dr, "Signal Wait Time");

            _info = WaitStatsHelper.GetWaitInfo(WaitType);
            if (_info == null)
            {
                _info = new WaitTypeInfo { WaitType = WaitType };
            }

            Help = new HelpLink { Link = _info.HelpLink };
        }

        internal void UpdateCounts(System.Data.DataRow dr)
        {
            // Each count is reported as the new reading minus the baseline. For example, a base
            // wait time of 1200 and a new reading of 1500 give WaitTime 300. Max Wait Time is
            // taken as read rather than as a difference.
            WaitingTasksCount = DataHelper.ToLong(dr, "Waiting Tasks Count") - _baseWaitingTasksCount;
            WaitTime = DataHelper.ToLong(dr, "Wait Time") - _baseWaitTime;
            MaxWaitTime = DataHelper.ToLong(dr, "Max Wait Time");
            SignalWaitTime = DataHelper.ToLong(dr, "Signal Wait Time") - _baseSignalWaitTime;
        }

        internal class HelpLink
        {
            public string Link;

            public override string ToString()
            {
                // The grid cell shows the text Details only when a link exists, and is empty
                // otherwise.
                if (!String.IsNullOrEmpty(Link))
                {
                    return "Details";
                }
                return String.Empty;
            }

            public void Clicked()
            {
                if (!String.IsNullOrEmpty(Link))
                {
                    try
                    {
                        // Links starting with http: are opened with Process.Start. Any other value
                        // is passed to HelpTopics.ShowHelpTopic as a help topic.
                        if (Link.StartsWith("http:"))
                        {
                            System.Diagnostics.Process.Start(Link);
                        }
                        else
                        {
                            HelpTopics.ShowHelpTopic(Link);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged and not rethrown, so a bad link does not propagate
                        // an exception out of the click.
                        ExceptionLogger.Log("WaitStatsViewGridEntry.HelpLink.Clicked() Exception: ", ex);
                    }
                }
            }
        }
    }
}
