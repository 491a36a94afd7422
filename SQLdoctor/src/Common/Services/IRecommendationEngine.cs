using System;
using System.Collections.Generic;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.State;
using Melretro.SQLdoctor.Common.Recommendations;

namespace Melretro.SQLdoctor.Common.Services
{
    /// <summary>
    /// A running analysis.
    /// </summary>
    public interface IRecommendationEngine
    {
        /// <summary>Stops the analysis; immediately also cancels the command that is running.</summary>
        void Cancel(bool immediately);
        AnalysisStateInfoCollection GetAnalysisState();
        List<IRecommendation> GetRecommendations();
        List<Exception> GetExceptions();
        AnalysisValues GetAnalysisValues();
    }
}
