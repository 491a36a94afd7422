using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Resources;
using Melretro.SQLdoctor.Common.Persistence;
using Wintellect.PowerCollections;

namespace Melretro.SQLdoctor.Common.Recommendations
{
    /// <summary>
    /// The results of one analysis. Each is saved as a file in the Analyses folder of the application data folder:
    /// its header first, so that the analyses can be listed without reading all of each file, then the results.
    /// </summary>
    [Serializable]
    public class AnalysisResults
    {
        private const string Extension = ".analysis";

        [NonSerialized]
        private string _file;

        public AnalysisResults(string instanceName, DateTime startTime, DateTime completeTime,
                               IEnumerable<IRecommendation> recommendations, IEnumerable<Exception> exceptions, AnalysisValues analysisValues)
        {
            InstanceName = instanceName;
            StartTime = startTime;
            CompleteTime = completeTime;
            Recommendations = new List<IRecommendation>(recommendations ?? new IRecommendation[0]);
            Exceptions = new List<Exception>(exceptions ?? new Exception[0]);
            AnalysisValues = analysisValues;
            TaskType = ScheduledTaskType.Analysis;
        }

        public string InstanceName { get; private set; }
        public DateTime StartTime { get; private set; }
        public DateTime CompleteTime { get; private set; }
        public List<IRecommendation> Recommendations { get; private set; }
        public List<Exception> Exceptions { get; private set; }
        public AnalysisValues AnalysisValues { get; private set; }

        private readonly Dictionary<int, RecommendationExecutionStatus> _executionStatus = new Dictionary<int, RecommendationExecutionStatus>();
        private readonly HashSet<int> _flagged = new HashSet<int>();
        public ScheduledTaskType TaskType { get; set; }

        public bool AdHocBatchAnalysis
        {
            get { return AnalysisValues != null && AnalysisValues.AdHocBatchAnalysis; }
        }

        /// <summary>The file that the results were saved in or loaded from.</summary>
        public string File
        {
            get { return _file; }
        }

        public static string Folder
        {
            get { return Path.Combine(PersistenceManager.DataFolder, "Analyses"); }
        }

        public AnalysisResultsHeader Header
        {
            get { return new AnalysisResultsHeader(this); }
        }

        /// <summary>Saves the results in a new file, or in the file that they came from; returns the file.</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public string Save()
        {
            if (_file == null)
            {
                Directory.CreateDirectory(Folder);
                string name = string.Concat(InstanceName.Select(c => char.IsLetterOrDigit(c) ? c : '_'));
                _file = Path.Combine(Folder, string.Format("{0:yyyyMMdd_HHmmss_fff}_{1}{2}", StartTime, name, Extension));
            }
            using (FileStream stream = System.IO.File.Create(_file))
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, Header);
                formatter.Serialize(stream, this);
            }
            return _file;
        }

        /// <summary>The results in a file; null for no file.</summary>
        public static AnalysisResults LoadFile(string file)
        {
            if (string.IsNullOrEmpty(file))
                return null;
            using (FileStream stream = System.IO.File.OpenRead(file))
            {
                var formatter = new BinaryFormatter();
                formatter.Deserialize(stream);
                var results = (AnalysisResults)formatter.Deserialize(stream);
                results._file = file;
                return results;
            }
        }

        public static AnalysisResultsHeader LoadHeader(string file)
        {
            using (FileStream stream = System.IO.File.OpenRead(file))
                return (AnalysisResultsHeader)new BinaryFormatter().Deserialize(stream);
        }

        /// <summary>The saved analyses: for each instance, its files and their headers.</summary>
        public static Dictionary<string, List<Pair<string, AnalysisResultsHeader>>> GetExistingResults()
        {
            var result = new Dictionary<string, List<Pair<string, AnalysisResultsHeader>>>(StringComparer.OrdinalIgnoreCase);
            if (!Directory.Exists(Folder))
                return result;
            foreach (string file in Directory.GetFiles(Folder, "*" + Extension))
            {
                AnalysisResultsHeader header;
                try
                {
                    header = LoadHeader(file);
                }
                catch (Exception ex)
                {
                    ExceptionLogger.Log("Unreadable analysis " + file, ex);
                    continue;
                }
                List<Pair<string, AnalysisResultsHeader>> list;
                if (!result.TryGetValue(header.InstanceName, out list))
                    result[header.InstanceName] = list = new List<Pair<string, AnalysisResultsHeader>>();
                list.Add(new Pair<string, AnalysisResultsHeader>(file, header));
            }
            return result;
        }

        /// <summary>The newest saved analysis of an instance (file and header); an empty pair when there is none.</summary>
        public static Pair<string, AnalysisResultsHeader> GetMostRecent(string instance)
        {
            List<Pair<string, AnalysisResultsHeader>> list;
            if (!GetExistingResults().TryGetValue(instance, out list))
                return new Pair<string, AnalysisResultsHeader>();
            return list.OrderByDescending(p => p.Second.AnalysisStartTime).First();
        }

        /// <summary>The file of the newest saved analysis of an instance; null when there is none.</summary>
        public static string GetMostRecentResultsPath(string instance)
        {
            return GetMostRecent(instance).First;
        }

        /// <summary>The value that a recommendation has for a filter, such as its database.</summary>
        public static string GetFilterValue(IRecommendation r, FilterAnalysisResults filter)
        {
            switch (filter)
            {
                case FilterAnalysisResults.Application: return r is IProvideApplicationName ? ((IProvideApplicationName)r).ApplicationName : null;
                case FilterAnalysisResults.Category: return r.Category;
                case FilterAnalysisResults.Database: return r is IProvideDatabase ? ((IProvideDatabase)r).Database : null;
                case FilterAnalysisResults.User: return r is IProvideUserName ? ((IProvideUserName)r).UserName : null;
                case FilterAnalysisResults.Host: return r is IProvideHostName ? ((IProvideHostName)r).HostName : null;
                case FilterAnalysisResults.Problem:
                case FilterAnalysisResults.Priority: return SQLdoctorResources.GetDescription(r.ID);
                default: return null;
            }
        }

        /// <summary>How the recommendation's last script ran; null when none ran.</summary>
        public RecommendationExecutionStatus GetExecutionStatus(IRecommendation r)
        {
            RecommendationExecutionStatus status;
            lock (_executionStatus)
                return _executionStatus.TryGetValue(Recommendations.IndexOf(r), out status) ? status : null;
        }

        /// <summary>Records how a recommendation's script ran, in the results file.</summary>
        public void OptimizationUpdate(RecommendationExecutionStatus status)
        {
            int index = Recommendations.IndexOf(status.Recommendation);
            if (index < 0)
                return;
            lock (_executionStatus)
                _executionStatus[index] = status;
            if (_file != null)
                Save();
        }

        public bool IsFlagged(IRecommendation r)
        {
            lock (_flagged)
                return _flagged.Contains(Recommendations.IndexOf(r));
        }

        /// <summary>Flags or clears a recommendation, in the results file.</summary>
        public void SetFlagged(IRecommendation r, bool flagged)
        {
            int index = Recommendations.IndexOf(r);
            lock (_flagged)
            {
                if (index < 0 || flagged == _flagged.Contains(index))
                    return;
                if (flagged)
                    _flagged.Add(index);
                else
                    _flagged.Remove(index);
            }
            if (_file != null)
                Save();
        }

        /// <summary>The recommendations whose value for the filter is the given one; all of them without a filter.</summary>
        public List<IRecommendation> GetFilterRecommendations(FilterAnalysisResults filter, string value)
        {
            if (filter == FilterAnalysisResults.None)
                return new List<IRecommendation>(Recommendations);
            return Recommendations.Where(r => string.Equals(GetFilterValue(r, filter), value, StringComparison.OrdinalIgnoreCase)).ToList();
        }
    }
}
