/*
 * Runs the optimize or undo script of each recommendation, in the order given, over one connection
 * on a background thread. Run reports STARTED with the count, then COMPLETED with an execution
 * status for each recommendation, then FINISHED; Cancel stops it before the next script. A failing
 * script is recorded in that recommendation's status and the rest still run, while a failure
 * outside the loop, such as the connection, marks every recommendation as failed.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Recommendations;

namespace Melretro.SQLdoctor.Common.Services
{
    /// <summary>A running optimization.</summary>
    public interface IOptimizationEngine
    {
        bool IsRunning();
        void Cancel();
    }

    /// <summary>
    /// Runs the optimize (or undo) scripts of recommendations on the server, one after another on a worker thread,
    /// and reports each one's outcome.
    /// </summary>
    internal class OptimizationEngine : IOptimizationEngine
    {
        private readonly OptimizationConfiguration _config;
        private readonly List<IRecommendation> _recommendations;
        private readonly Thread _thread;
        private volatile bool _cancel;
        /// <summary>
        /// Starts true, so IsRunning holds from construction until Run clears it, even before
        /// Start.
        /// </summary>
        private volatile bool _running = true;

        public OptimizationEngine(OptimizationConfiguration config, IEnumerable<IRecommendation> recommendations)
        {
            _config = config;
            // A copy, so later changes to the caller's collection do not change what runs.
            _recommendations = new List<IRecommendation>(recommendations);
            _thread = new Thread(Run) { IsBackground = true, Name = "Optimization " + config.InstanceName };
        }

        public void Start()
        {
            _thread.Start();
        }

        public bool IsRunning()
        {
            return _running;
        }

        public void Cancel()
        {
            _cancel = true;
            // Only requests the stop: a script already running finishes, and CANCELED follows at
            // the next recommendation.
            _config.FireOptimizationStatusChanged(OptimizationStatus.CANCELING, null);
        }

        private string ScriptOf(IRecommendation r)
        {
            var recommendation = r as Recommendation;
            if (recommendation == null)
                return null;
            // A recommendation of another type, or one without the script for this direction,
            // yields null, which Run reports as a failure for that recommendation.
            return _config.Undo ? recommendation.UndoScript : recommendation.OptimizeScript;
        }

        private void Run()
        {
            try
            {
                _config.FireOptimizationStatusChanged(OptimizationStatus.STARTED, _recommendations.Count);
                using (SqlConnection connection = SQLHelper.GetConnection(_config.ConnectionInfo))
                {
                    foreach (IRecommendation r in _recommendations)
                    {
                        // Checked before each script, so every script either runs fully or not at
                        // all. This path returns before the code after the loop, so it reports
                        // CANCELED instead of FINISHED.
                        if (_cancel)
                        {
                            _running = false;
                            _config.FireOptimizationStatusChanged(OptimizationStatus.CANCELED, null);
                            return;
                        }
                        var status = new RecommendationExecutionStatus(r);
                        try
                        {
                            string script = ScriptOf(r);
                            if (string.IsNullOrEmpty(script))
                                throw new InvalidOperationException("The recommendation has no " + (_config.Undo ? "undo" : "optimize") + " script.");
                            using (var command = new SqlCommand(script, connection))
                                command.ExecuteNonQuery();
                            status.OptimizationComplete = true;
                            // OptimizationUndone records which direction ran, so a listener can
                            // tell an applied optimization from an undone one.
                            status.OptimizationUndone = _config.Undo;
                        }
                        catch (Exception ex)
                        {
                            status.OptimizationException = ex;
                        }
                        _config.FireOptimizationStatusChanged(OptimizationStatus.COMPLETED, status);
                    }
                }
            }
            catch (Exception ex)
            {
                // The same exception is reported for every recommendation, including any already
                // reported as completed in the loop.
                foreach (IRecommendation r in _recommendations)
                    _config.FireOptimizationStatusChanged(OptimizationStatus.COMPLETED, new RecommendationExecutionStatus(r) { OptimizationException = ex });
            }
            _running = false;
            _config.FireOptimizationStatusChanged(OptimizationStatus.FINISHED, null);
        }
    }
}
