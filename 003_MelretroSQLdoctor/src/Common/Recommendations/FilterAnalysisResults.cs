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
        Application,
        Category,
        Database,
        User,
        Problem,
        Priority,
        Host,
    }
}
