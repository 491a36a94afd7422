using System;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes
{
    /// <summary>
    /// Type of mouse event that occurred on a given node.
    /// </summary>
    public enum TreeNodeEvent
    {
        /// <summary>
        /// Back to original state
        /// </summary>
        None,

        /// <summary>
        /// A SQL Server Analyze event occurred.
        /// </summary>
        ServerAnalyze,

        /// <summary>
        /// A request to diagnose the server's queries, raised from the node's menu like
        /// ServerAnalyze.
        /// </summary>
        ServerDiagnoseQueries,

        ServerGeneralSettings,

        ServerBlockedRecommendations,

        ServerBlockedDatabases,

        /// <summary>
        /// A request to remove this server from the navigation tree.
        /// </summary>
        ServerRemove,
    }
}
