#region

using System;
using System.Collections.Generic;
using System.Threading;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Persistence;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.Common.Services;
using BBS.TracerX;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;

#endregion

namespace Melretro.SQLdoctor.StandardClient.Managers
{
    /// <summary>
    ///   Wrapper class for accessing the current optimization engine.
    /// </summary>
    internal static class OptimizationEngineManager
    {
        #region Fields

        /// <summary>
        /// Shared by every thread that reads or writes _map or the fields of any MapEntry; the
        /// worker thread, the engine's status callback and UI calls all take it.
        /// </summary>
        private static readonly Logger LOG = Logger.GetLogger("OptimizationEngineManager");
        private static readonly Object _lock = new Object();

        #endregion

        #region Events

        /// <summary>
        /// Status change event handler.
        /// </summary>
        /// <param name="instance">Instance of recommendation optimization.</param>
        /// <param name="status">Optimization status.</param>
        /// <param name="data">Optimization data dependent on status.</param>
        public delegate void StatusHandler(string instance, OptimizationStatus status, Object data);

        /// <summary>
        ///   Event that gets fired any time an optimization status is changed.
        /// </summary>
        public static event StatusHandler StatusChanged;

        #endregion

        #region Members

        #region MapEntry

        /// <summary>
        /// Per-instance slot in _map. Engine, Results and Configuration are replaced together under
        /// _lock and always describe the latest optimization started for that instance.
        /// </summary>
        private class MapEntry
        {
            #region Fields

            public IOptimizationEngine Engine;
            public AnalysisResults Results;
            public OptimizationConfiguration Configuration;
            // Set by Optimize until the worker stores the engine of the request it queued.
            public Boolean Queued;

            #endregion
        }

        #endregion

        #region OptimizeThreadParms

        /// <summary>
        /// Arguments captured on the calling thread and handed to the thread-pool worker.
        /// </summary>
        private class OptimizeThreadParms
        {
            #region Fields

            public readonly List<IRecommendation> Recommendations = new List<IRecommendation>();
            public SqlConnectionInfo ConnectionInfo;
            public AnalysisResults Results;
            public Boolean UndoFlag;

            #endregion

            public OptimizeThreadParms(ServerConfiguration config, AnalysisResults ar, IEnumerable<IRecommendation> recommendations, Boolean undoFlag)
                {
                Results = ar;
                if (recommendations != null)
                    {Recommendations.AddRange(recommendations);}
                if (config != null)
                    {ConnectionInfo = config.ConnectionInfo != null ? config.ConnectionInfo.Clone() : null;}

                UndoFlag = undoFlag;
                }
        }

        #endregion

        #region OptimizeThread

        /// <summary>
        /// Runs on a thread-pool thread. A missing argument object or connection returns without
        /// starting an engine or raising any status.
        /// </summary>
        private static void OptimizeThread(object arg)
            {
            OptimizeThreadParms parms = arg as OptimizeThreadParms;
            if (parms == null)
                return;

            if (parms.ConnectionInfo != null)
                {
                IRecommendationService rs = RecommendationServicesFactory.GetService<IRecommendationService>();
                parms.ConnectionInfo.AllowAsynchronousCommands = true;
                OptimizationConfiguration optConfig =
                    new OptimizationConfiguration(parms.ConnectionInfo, parms.UndoFlag);
                lock (_lock)
                    {
                    MapEntry mapEntry;
                    // The entry for an instance is created on first use and then kept for later
                    // runs.
                    if (!_map.TryGetValue(optConfig.InstanceName, out mapEntry))
                        _map.Add(optConfig.InstanceName, mapEntry = new MapEntry());
                    mapEntry.Queued = false;
                    // The running check is repeated under the lock; Optimize refuses a second
                    // request while this one is queued, so it is not expected to fire.
                    if (mapEntry.Engine != null && mapEntry.Engine.IsRunning())
                        throw new ApplicationException("Another operation is currently in progress.  Please wait for it to complete.");
                    mapEntry.Results = parms.Results;
                    // Detach the previous configuration so each instance has only one subscribed
                    // configuration raising status events.
                    if (mapEntry.Configuration != null)
                        mapEntry.Configuration.OptimizationStatusChanged -= OptimizationConfiguration_OptimizationStatusChanged;
                    // Subscribe and store the configuration before BeginOptimization, so a status
                    // raised as soon as the engine starts can already be matched by request id.
                    // The lock is reentrant on the same thread.
                    optConfig.OptimizationStatusChanged += OptimizationConfiguration_OptimizationStatusChanged;
                    mapEntry.Configuration = optConfig;
                    mapEntry.Engine = rs.BeginOptimization(optConfig, parms.Recommendations);
                    }
                }
            }

        #endregion

        #region Methods

        /// <summary>
        ///   Start an optimization.
        /// </summary>
        /// <param name="config">Configuration info of the target instance.</param>
        /// <param name="ar">Analysis results associated with recommendations.</param>
        /// <param name="recommendation">Recommendation to start.</param>
        /// <param name="undoFlag">Undo flag passed to the optimization configuration.</param>
        internal static void Optimize(ServerConfiguration config, AnalysisResults ar, IRecommendation recommendation, Boolean undoFlag)
            {
            // Wraps the single recommendation in a one-item list.
            List<IRecommendation> list = new List<IRecommendation>(1);
            list.Add(recommendation);
            Optimize(config, ar, list, undoFlag);
            }

        /// <summary>
        ///   Start an optimization.
        /// </summary>
        /// <param name="config">Configuration info of the target instance.</param>
        /// <param name="ar">Analysis results associated with recommendations.</param>
        /// <param name="recommendations">List of recommendations to start.</param>
        /// <param name="undoFlag">Undo flag passed to the optimization configuration.</param>
        internal static void Optimize(ServerConfiguration config, AnalysisResults ar, IList<IRecommendation> recommendations, Boolean undoFlag)
            {
            // Checked here so the error reaches the caller rather than the worker thread.
            if (config == null)
                throw new ApplicationException("Missing server configuration!");

            lock (_lock)
                {
                MapEntry mapEntry;
                // Early check on the caller's thread so a busy instance gives an immediate error.
                // An instance with no entry yet counts as idle; one whose request is still queued
                // counts as busy, and this request is marked queued under the same lock.
                if (_map.TryGetValue(config.InstanceName, out mapEntry) && mapEntry != null && (mapEntry.Queued || mapEntry.Engine != null && mapEntry.Engine.IsRunning()))
                    throw new ApplicationException("Another operation is currently in progress.  Please wait for it to complete.");
                if (mapEntry == null)
                    _map[config.InstanceName] = mapEntry = new MapEntry();
                mapEntry.Queued = true;
                }

            // The engine is started off the calling thread so the UI stays responsive.
            ThreadPool.QueueUserWorkItem(new WaitCallback(OptimizeThread), new OptimizeThreadParms(config, ar, recommendations, undoFlag));
            }

        /// <summary>
        /// Exceptions thrown by subscribers are logged and swallowed, so one failing handler cannot
        /// escape into the engine callback or the UI message loop.
        /// </summary>
        internal static void FireOptimizationStatusChanged(string instance, OptimizationStatus status, Object data)
            {
            try
                {
                using (LOG.InfoCall(string.Format("FireOptimizationStatusChanged({0}, {1})", instance, status)))
                    {
                    if (StatusChanged != null)
                        StatusChanged(instance, status, data);
                    }
                }
            catch (Exception e)
                {
                ExceptionLogger.Log(LOG, "FireOptimizationStatusChanged", e);
                }
            }

        /// <summary>
        /// The engine reports by request id, so the map is scanned for the configuration that owns
        /// it. Only the first match is handled, and ids that match nothing are ignored.
        /// </summary>
        private static void OptimizationConfiguration_OptimizationStatusChanged(Guid requestId, OptimizationStatus status, Object data)
            {
            lock (_lock)
                {
                foreach (KeyValuePair<String, MapEntry> kvp in _map)
                    if (kvp.Value != null && kvp.Value.Configuration != null && kvp.Value.Configuration.GetRequestId().Equals(requestId))
                        {
                        String instance = kvp.Value.Configuration.InstanceName;
                        switch (status)
                            {
                            case OptimizationStatus.COMPLETED:
                                {
                                // Only a COMPLETED status with RecommendationExecutionStatus data
                                // updates the stored analysis results. Other data types leave them
                                // unchanged.
                                RecommendationExecutionStatus res = data as RecommendationExecutionStatus;
                                if (res != null && kvp.Value.Results != null)
                                        {kvp.Value.Results.OptimizationUpdate(res);}
                                }
                                break;

                            case OptimizationStatus.CANCELING:
                            case OptimizationStatus.CANCELED:
                                break;
                            }

                        // Latch onto the UI context to fire the event.

                        if (MainForm.Instance != null && !MainForm.Instance.IsDisposed && MainForm.Instance.InvokeRequired)
                            {
                            StatusHandler handler = new StatusHandler(FireOptimizationStatusChanged);
                            MainForm.Instance.BeginInvoke(handler, new object[] {kvp.Value.Configuration.InstanceName, status, data});
                            }
                        else
                            {
                            FireOptimizationStatusChanged(kvp.Value.Configuration.InstanceName, status, data);
                            }

                        return;
                        }
                }
            }

        /// <summary>
        /// Does nothing for an unknown instance or one with no running engine.
        /// </summary>
        internal static void CancelOptimization(String instance)
            {
            lock (_lock)
                {
                MapEntry mapEntry;
                if (_map.TryGetValue(instance, out mapEntry) && mapEntry != null && mapEntry.Engine != null && mapEntry.Engine.IsRunning())
                    {
                    mapEntry.Engine.Cancel();
                    }
                }
            }

        #endregion

        #region Properties

        /// <summary>
        /// Instance names match case-insensitively, so "SERVER1" and "server1" share one entry and
        /// one running-optimization check.
        /// </summary>
        private static readonly Dictionary<String, MapEntry> _map = new Dictionary<String, MapEntry>(StringComparer.InvariantCultureIgnoreCase);

        #endregion

        #endregion
        }
}
