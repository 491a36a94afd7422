namespace Melretro.SQLdoctor.Common
{
    public static class Constants
    {
        /// <summary>The mailslot where the scheduled analysis service announces a completed analysis.</summary>
        public const string ScheduledAnalysisMailSlotName = @"\\.\mailslot\Melretro\SQLdoctor\ScheduledAnalysis";
    }
}
