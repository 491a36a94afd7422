namespace Melretro.SQLdoctor.StandardClient
{
    /// <summary>
    /// Possible views associated with a SQL Server instance
    /// </summary>
    internal enum InstanceView
    {
        /// <summary>
        /// Instance overview
        /// </summary>
        Overview,

        /// <summary>
        /// Analysis results
        /// </summary>
        AnalysisResults,

        /// <summary>
        /// Filtered list of analysis results
        /// </summary>
        FilteredResults,

        /// <summary>
        /// Activity monitor view
        /// </summary>
        Sessions,

        /// <summary>
        /// Activity monitor view
        /// </summary>
        Waits,

        /// <summary>
        /// Plan stats monitor view
        /// </summary>
        QueryPlanStats
    }
}
