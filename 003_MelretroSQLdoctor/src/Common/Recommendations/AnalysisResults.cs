using System;

namespace Melretro.SQLdoctor.Common.Recommendations
{
    /// <summary>
    /// The results of one analysis, saved as a file in the application data folder.
    /// </summary>
    [Serializable]
    public class AnalysisResults
    {
        public AnalysisResultsHeader Header { get; set; }
    }
}
