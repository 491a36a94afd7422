using System.ComponentModel;

namespace Melretro.SQLdoctor.Common.Recommendations
{
    /// <summary>
    /// Which value an analysis's recommendations are filtered by. None, NoFilter and IgnoreFilter all mean that
    /// they are not filtered.
    /// </summary>
    public enum FilterAnalysisResults
    {
        None = 0,
        NoFilter = None,
        IgnoreFilter = None,
        [Description("Application")]
        Application,
        [Description("Category")]
        Category,
        [Description("Database")]
        Database,
        [Description("User")]
        User,
        [Description("Problem")]
        Problem,
        [Description("Priority")]
        Priority,
        [Description("Host")]
        Host,
    }
}
