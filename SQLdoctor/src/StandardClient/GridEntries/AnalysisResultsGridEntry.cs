/*
 * Wraps saved analysis result headers as grid rows. Each entry pairs a file name with its
 * AnalysisResultsHeader and exposes read-only columns computed from the header on every access.
 * CustomTimeSpan carries the analysis duration, so that column shows compact text yet still sorts
 * by the underlying TimeSpan through IComparable.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Melretro.SQLdoctor.Common.Recommendations;

namespace Melretro.SQLdoctor.StandardClient.GridEntries
{
    class AnalysisResultsGridEntryCollection : List<AnalysisResultsGridEntry>
    {
        public AnalysisResultsGridEntryCollection()
        { }

        /// <summary>
        /// Copies the element references into a new list, so the entries themselves are shared with
        /// the source collection.
        /// </summary>
        public AnalysisResultsGridEntryCollection(AnalysisResultsGridEntryCollection gec)
            : base(gec)
        { }
    }

    class AnalysisResultsGridEntry
    {
        private string _file;
        private AnalysisResultsHeader _header;

        public string Server
        {
            get { return _header.InstanceName; }
        }

        public DateTime Started
        {
            get { return _header.AnalysisStartTime; }
        }

        public CustomTimeSpan Duration
        {
            // Recomputed on each read as completion minus start time: for example, a start of
            // 10:00:00 and a completion of 10:02:30 give "2:30".
            get { return new CustomTimeSpan(_header.AnalysisCompleteTime - _header.AnalysisStartTime); }
        }

        public int Recommendations
        {
            get { return _header.RecommendationCount; }
        }

        public float Priority
        {
            get { return _header.HighestPriority; }
        }

        public string TaskType
        {
            // Ad hoc batch analysis takes precedence over everything else. Otherwise a target
            // category gives "<category> Analysis". Without a category, Scheduled shows as
            // "Scheduled" and any other task type shows its enum name.
            get
            {
                if (_header.AdHocBatchAnalysis)
                {
                    return "Diagnose Queries";
                }
                if (string.IsNullOrEmpty(_header.TargetCategory))
                {
                    if (_header.TaskType != ScheduledTaskType.Scheduled)
                        return _header.TaskType.ToString();
                    return "Scheduled";
                }
                return string.Format("{0} Analysis", _header.TargetCategory);
            }

        }
        internal AnalysisResultsGridEntry(string file, AnalysisResultsHeader header)
        {
            _file = file;
            _header = header;
        }

        public string GetFileName()
        {
            return _file;
        }

        public AnalysisResultsHeader GetHeader()
        {
            return _header;
        }
    }

    class CustomTimeSpan : IComparable
    {
        private TimeSpan _ts;

        public CustomTimeSpan(TimeSpan ts)
        {
            _ts = ts;
        }

        /// <summary>
        /// Days and hours appear only when above zero, and minutes get two digits only once hours
        /// appear: 1 day 2 h 5 min 7 s gives "1d  2:05:07", while 5 min 7 s gives "5:07".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(16);

            if (_ts.Days > 0)
            {
                sb.Append(_ts.Days.ToString() + "d  ");
            }

            if (_ts.Hours > 0)
            {
                sb.Append(_ts.Hours.ToString() + ":");
            }

            sb.Append(_ts.Minutes.ToString(_ts.Hours > 0 ? "00" : "0") + ":");

            sb.Append(_ts.Seconds.ToString("00"));

            return sb.ToString();
        }
        /// <summary>
        /// Any object that is not a CustomTimeSpan, including null, compares as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            CustomTimeSpan compareTo = obj as CustomTimeSpan;
            if (compareTo != null)
                return this._ts.CompareTo(compareTo._ts);
            return 0;
        }
    }
}
