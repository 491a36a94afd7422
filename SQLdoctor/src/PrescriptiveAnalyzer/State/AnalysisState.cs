using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.State
{
    /// <summary>The stages of an analysis.</summary>
    public enum AnalysisStateType
    {
        [Description("Connecting to the server")]
        Connecting,
        [Description("Collecting database information")]
        CollectingDatabases,
        [Description("Checking backups and integrity")]
        CheckingBackups,
        [Description("Checking database options")]
        CheckingDatabaseOptions,
        [Description("Analyzing T-SQL")]
        AnalyzingBatch,
    }

    /// <summary>What an analysis reports about itself.</summary>
    public enum AnalysisStatus
    {
        Started,
        StateChanged,
        Completed,
        Cancelled,
        Error,
    }

    public delegate void AnalysisStatusHandler(Guid requestId, AnalysisStatus status, object data);

    /// <summary>A status line that a stage reported, and when.</summary>
    [Serializable]
    public class AnalysisStateInfoHistory
    {
        public DateTime Time { get; set; }
        public string Status { get; set; }
    }

    /// <summary>The progress of one stage: current of max steps, its status, and its history.</summary>
    [Serializable]
    public class AnalysisStateInfo
    {
        private readonly List<AnalysisStateInfoHistory> _history = new List<AnalysisStateInfoHistory>();

        public AnalysisStateInfo(AnalysisStateType type, int max)
        {
            AnalysisStateType = type;
            Max = max;
        }

        public AnalysisStateType AnalysisStateType { get; private set; }
        public int Max { get; private set; }
        public int Current { get; private set; }
        public string Status { get; private set; }
        public bool Cancelled { get; internal set; }

        public IEnumerable<AnalysisStateInfoHistory> History
        {
            get { lock (_history) return _history.ToArray(); }
        }

        /// <summary>Moves the stage on to the step, with its status line.</summary>
        public void Update(int current, string status)
        {
            lock (_history)
            {
                Current = Math.Min(current, Max);
                Status = status;
                _history.Add(new AnalysisStateInfoHistory { Time = DateTime.Now, Status = status });
            }
        }
    }

    /// <summary>The stages of an analysis, in order.</summary>
    [Serializable]
    public class AnalysisStateInfoCollection : List<AnalysisStateInfo>
    {
        public AnalysisStateInfoCollection()
        {
        }

        public AnalysisStateInfoCollection(IEnumerable<AnalysisStateInfo> states)
            : base(states)
        {
        }
    }
}
