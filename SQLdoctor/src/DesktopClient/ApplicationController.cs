using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TracerX;

using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Services;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Update;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.Common.Values;
using Melretro.SQLdoctor.DesktopClient.Dialogs;
using Melretro.SQLdoctor.DesktopClient.Pages;
using Melretro.SQLdoctor.DesktopClient.Grouping;

namespace Melretro.SQLdoctor.DesktopClient
{
    /// <summary>
    /// Central controller for the client application.
    /// </summary>
    internal sealed class ApplicationController
    {
        #region Fields

        // Logger
        static readonly Logger Log = Logger.GetLogger("ApplicationController");

        // Singleton instance of the application controller.
        private static readonly ApplicationController DefaultInstance = new ApplicationController();

        // Main form of the application.
        MainForm _mainForm;

        //Engine to handle analysis
        private object _lockAnalysisEngine = new object();
        private IRecommendationEngine _activeAnalysisEngine;

        // Engine to handle optimizations
        private object _lockOptimizationEngine = new object();
        private IOptimizationEngine _activeOptimizationEngine;
        // Set while a requested optimization waits for its pool thread to store its engine.
        private bool _optimizationQueued;

        //Stores active recommendation viewers
        private Dictionary<IRecommendation, Form> _recommendationViewers;

        // Product updater
        private ProductUpdater _productUpdater;

        #endregion

        /// <summary>
        /// Gets the singleton instance of the application controller.
        /// </summary>
        public static ApplicationController Default { get { return DefaultInstance; } }

        /// <summary>
        /// Initializes the controller with the specified main form instance.
        /// </summary>
        /// <param name="mainForm">SQLdoctor's main form.</param>
        public void Initialize(MainForm mainForm)
        {
            _mainForm = mainForm;
        }

        /// <summary>
        /// Gets the shared instance of the client's main form.
        /// </summary>
        public MainForm MainForm { get { return _mainForm; } }

        /// <summary>
        /// Shows configuration page.
        /// </summary>
        public void ShowConfigureConnectionPage()
        {
            // Clearing the active server first means other pages fall back to the welcome page
            // until a new connection is configured.
            CommonSettings.Default.SetActiveServer(null);
            _mainForm.ShowConfigureConnectionPage();
        }

        /// <summary>
        /// Shows analysis summary page.
        /// </summary>
        public void ShowAnalysisSummaryPage()
        {
            // Without an active server there is nothing to summarise, so the welcome page is shown
            // instead.
            if(CommonSettings.Default.GetActiveServer() != null)
                _mainForm.ShowAnalysisSummaryPage();
            else
            {
                _mainForm.ShowWelcomePage();
            }
        }

        /// <summary>
        /// Static and copied into each analysis configuration at start, so changing it affects only
        /// later analyses.
        /// </summary>
        public static bool GenerateTestRecommendations = false;

        /// <summary>
        /// Starts analysis.
        /// </summary>
        public void StartAnalysis(int? analysisDurationInMinutes, string targetApplication, string targetDatabase)
        {
            ServerConfiguration config = CommonSettings.Default.GetActiveServer();
            // With no active server nothing happens: no status page and no engine.
            if (config != null)
            {
                IRecommendationService svc = RecommendationServicesFactory.GetService<IRecommendationService>();
                // This sets the flag on the active server's own connection info, so it stays set
                // on that configuration after analysis.
                config.ConnectionInfo.AllowAsynchronousCommands = true;
                AnalysisConfiguration analysisConfig = new AnalysisConfiguration(config.ConnectionInfo);
                analysisConfig.EnableOleAutomation = config.EnableOleAutomation;
                analysisConfig.ProductionServer = config.IsProductionServer;
                analysisConfig.OLTPServer = config.IsTransactionServer;
                analysisConfig.FilterApplicationName = targetApplication;
                analysisConfig.FilterDatabaseName = targetDatabase;
                analysisConfig.BlockedRecommendationTypes = config.GetBlockedRecommendationTypes();
                analysisConfig.BlockedDatabases = config.BlockedDatabases;
                analysisConfig.RunBestPracticesOnWorkload = true;
                analysisConfig.RunIndexAnalysisOnWorkload = true;
                analysisConfig.GenerateTestRecommendations = GenerateTestRecommendations;
                
                // Configure the analysis runtimes based on what the user has selected in appsettings.xml
                // NB: This is not configured by the user, nor is it the Developer Edition runtime 
                // (which has its own separate override mechanism).                
                analysisConfig.SnapshotTotalDurationMinutes= analysisDurationInMinutes == null ? Properties.Settings.Default.DefaultSqlCollectorRuntimeMinutes : (int)analysisDurationInMinutes;
                analysisConfig.TraceTotalDurationMinutes = analysisDurationInMinutes == null ? Properties.Settings.Default.DefaultWorkloadCollectorRuntimeMinutes : (int) analysisDurationInMinutes;

                // Save the actual analysisConfig in the model for later export.
                ApplicationModel.Default.ActiveAnalysisConfiguration = analysisConfig;

                // Get previous values for sparklines, even when loading old analysis
                analysisConfig.Values = GetPreviousAnalysisValues(config.InstanceName);

                // Remember when we started this Analysis so we can associate a
                // new SQL Agent Job Execution entry at the end of analysis.
                ApplicationModel.Default.LastAnalysisStartTime = DateTime.Now;

                // The status page is shown before the engine starts so engine events have a page
                // to report to.
                _mainForm.ShowAnalysisStatus();
                // Note that svc.BeginAnalysis() might call our event handlers before the statement below executes, 
                // so lock before calling it.
                lock (_lockAnalysisEngine)
                {
                    // The engine is stored inside the same lock that the engine's callbacks take,
                    // so a callback raised during BeginAnalysis waits until the field is assigned
                    // instead of seeing the previous or a null engine.
                    _activeAnalysisEngine = svc.BeginAnalysis(analysisConfig);
                }
            }
        }

        // Fetch the most recent previous analysis results for this instance and return the AnalysisValues from them.
        // Used for historical sparklines during analysis.
        public static AnalysisValues GetPreviousAnalysisValues(string instance)
        {
            using (Log.InfoCall(string.Format("GetPreviousAnalysisValues({0})", instance)))
            {
                string resultsPath = AnalysisResults.GetMostRecentResultsPath(instance);
                // Null or empty path means no earlier analysis exists for this instance.
                if (string.IsNullOrEmpty(resultsPath))
                {
                    Log.Info("Results path not found.");
                    return null;
                }

                AnalysisResults results = AnalysisResults.LoadFile(resultsPath);
                // LoadFile is expected to have logged its own failure, so a null result just falls
                // through to return null.
                if (results == null)
                {
                    // Nothing to do. We've logged it already.
                }
                else
                {
                    Log.InfoFormat("Analysis results loaded for {0}", results.InstanceName);
                    Log.InfoFormat("Analysis results completed {0}", results.CompleteTime);
                    // Logs each value for diagnosis of what the sparklines will display.
                    LogAnalysisValues(results.AnalysisValues);
                    return results.AnalysisValues;
                }
            }

            return null;
        }

        // Useful during debugging.
        public static void LogAnalysisValues(AnalysisValues av)
        {
            using (Log.InfoCall("LogAnalysisValues"))
            {
                // Null is valid input here and happens whenever no previous results were found.
                if (av == null)
                {
                    Log.Info("Null AnalysisValues");
                    return;
                }

                Log.InfoFormat("RanWorkloadAnalysis:{0}", av.RanWorkloadAnalysis);
                Log.InfoFormat("RanSnapshotAnalysis:{0}", av.RanSnapshotAnalysis);
                Log.InfoFormat("RanDBObjectAnalysis:{0}", av.RanDBObjectAnalysis);
                if (av.SnapshotMetrics != null)
                {
                    SnapshotMetrics sm = av.SnapshotMetrics;
                    Log.InfoFormat("ProcessorUsagePercent:{0}", sm.ProcessorUsagePercent);
                    Log.InfoFormat("ProcessorUsagePercentHigh:{0}", sm.ProcessorUsagePercentHigh);
                    Log.InfoFormat("RetransmitPercent:{0}", sm.RetransmitPercent);
                    Log.InfoFormat("AverageDiskQueueLength:{0}", sm.AverageDiskQueueLength);
                    Log.InfoFormat("AverageDiskQueueLengthHigh:{0}", sm.AverageDiskQueueLengthHigh);
                    Log.InfoFormat("PageLifeExpectancy:{0}", sm.PageLifeExpectancy);
                    Log.InfoFormat("LongestBlockingTimeInSeconds:{0}", sm.LongestBlockingTimeInSeconds);
                    Log.InfoFormat("BlockingProcessCount:{0}", sm.BlockingProcessCount);
                    Log.InfoFormat("LongestRunningTransactionInSeconds:{0}", sm.LongestRunningTransactionInSeconds);
                }
                if (av.SnapshotValues != null)
                {
                    SnapshotValues sv = av.SnapshotValues;
                    Log.InfoFormat("ActiveNetworkCards:{0}", sv.ActiveNetworkCards);
                    Log.InfoFormat("TotalNetworkBandwidth:{0}", sv.TotalNetworkBandwidth);
                    Log.InfoFormat("AllowedProcessorCount:{0}", sv.AllowedProcessorCount);
                    Log.InfoFormat("TotalNumberOfLogicalProcessors:{0}", sv.TotalNumberOfLogicalProcessors);
                    Log.InfoFormat("TotalMaxClockSpeed:{0}", sv.TotalMaxClockSpeed);
                    Log.InfoFormat("TotalPhysicalMemory:{0}", sv.TotalPhysicalMemory);
                    Log.InfoFormat("MaxServerMemory:{0}", sv.MaxServerMemory);
                }
            }
        }

        /// <summary>
        /// Gets or sets the active recommendation engine instance.
        /// It is null when no analysis is in progress.
        /// </summary>
        public IRecommendationEngine ActiveRecommendationEngine
        {
            get
            {
                IRecommendationEngine engine;
                lock (_lockAnalysisEngine)
                {
                    engine = _activeAnalysisEngine;
                }
                return engine;
            }
            set
            {
                lock (_lockAnalysisEngine)
                {
                    // The setter ignores the assigned value and always clears the field; it serves
                    // only to reset the engine to null once analysis ends.
                    _activeAnalysisEngine = null;
                }
            }
        }

        public void CancelAnalysis()
        {
            CancelAnalysis(false);
        }
        /// <summary>
        /// Cancels analysis in progress.
        /// </summary>
        public void CancelAnalysis(bool async)
        {
            lock (_lockAnalysisEngine)
            {
                if (_activeAnalysisEngine != null)
                {
                    // Cancel is called while holding the lock, so the engine cannot be replaced or
                    // cleared during the call; an engine callback that takes this lock on the same
                    // thread re-enters it, since C# locks are reentrant.
                    _activeAnalysisEngine.Cancel(async);
                }
            }
        }

        /// <summary>
        /// Disconnects the client from the server. It resets any information collected about the
        /// server during the last analysis.
        /// </summary>
        public void Disconnect()
        {
            // Clearing the active server is what discards the state of the last analysis; the page
            // switch only reflects it.
            CommonSettings.Default.SetActiveServer(null);
            _mainForm.ShowWelcomePage();
        }

        /// <summary>
        /// Shows the user interview page.
        /// </summary>
        public void ShowUserInterviewPage(bool refreshServerOverview)
        {
            _mainForm.ShowUserInterviewPage(refreshServerOverview);
        }

        /// <summary>
        /// Shows the history page.
        /// </summary>
        public void ShowHistoryPage()
        {
            _mainForm.ShowHistoryPage();
        }

        /// <summary>
        /// Shows the script viewer window for a recommendation.
        /// </summary>
        /// <param name="recommendation">The recommendation to view.
        /// It must contain at least one script to view.
        /// </param>
        public void ShowScriptViewer(IRecommendation recommendation)
        {
            if (recommendation == null)
                return;

            if (_recommendationViewers == null)
            {
                _recommendationViewers = new Dictionary<IRecommendation, Form>();
            }
            Form viewer = null;

            // Viewers are keyed by recommendation, so asking again for one already open brings the
            // existing window forward instead of opening a second.
            if (_recommendationViewers.TryGetValue(recommendation, out viewer))
            {
                // A disposed viewer is dropped, but no new one is opened on this call; the user
                // has to request it again.
                if(viewer.IsDisposed)
                {
                    _recommendationViewers.Remove(recommendation);
                }
                else
                {
                    ((IRecommendationViewer)viewer).ShowViewer();
                }

            }
            else
            {
                GroupedRecommendation group = recommendation as GroupedRecommendation;

                // Only T-SQL recommendations, script generator providers and groups holding either
                // get a viewer; for anything else viewer stays null and nothing is shown.
                if(recommendation is TSqlRecommendation)
                {
                    viewer = new SqlViewerDialog();
                }
                else if (recommendation.IsScriptGeneratorProvider)
                {
                    viewer = new SqlViewerDialog();
                }
                else if (group != null)
                {
                    if(group.ContainsScriptGeneratorProvider || group.ContainsTSqlRecommendation)
                        viewer = new SqlViewerDialog();
                }

                // Only viewers implementing IRecommendationViewer are tracked, because the close
                // handler finds the dictionary key through the viewer's Recommendation property.
                if (viewer is IRecommendationViewer)
                {
                    // The close handler removes the entry, so the dictionary holds only open
                    // viewers; the handler is attached before Add so every tracked viewer has it.
                    viewer.FormClosed += RecommendationViewer_FormClosed;
                    _recommendationViewers.Add(recommendation, viewer);
                    ((IRecommendationViewer)viewer).Recommendation = recommendation;
                    ((IRecommendationViewer)viewer).ShowViewer();
                }
                else if (viewer != null)
                {
                    viewer.Show(_mainForm);
                }
            }
        }

        /// <summary>
        /// Handles the FormClosed event for the script viewer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RecommendationViewer_FormClosed(
            object sender, FormClosedEventArgs e)
        {
            IRecommendationViewer viewer = sender as IRecommendationViewer;

            if (viewer != null)
            {
                IRecommendation recommendation = viewer.Recommendation;

                // The check matters because the entry may already be gone after the
                // disposed-viewer cleanup.
                if (_recommendationViewers.ContainsKey(recommendation))
                {
                    _recommendationViewers.Remove(recommendation);
                }
            }
        }

        /// <summary>
        /// Initiates optimization of the specified set of recommendations.
        /// </summary>
        /// <param name="recommendation">Recommendation to optimize.</param>
        internal void Optimize(ServerConfiguration config, IRecommendation r)
        {
            List<IRecommendation> l = new List<IRecommendation>(1);
            l.Add(r);
            Optimize(config, l);
        }
        /// <summary>
        /// Initiates optimization of the specified set of recommendations.
        /// </summary>
        /// <param name="optimizationContext">Recommendations to optimize.</param>
        internal void Optimize(ServerConfiguration config, IList<IRecommendation> l)
        {
            lock(_lockOptimizationEngine)
            {
                if (_optimizationQueued || (_activeOptimizationEngine != null &&
                    _activeOptimizationEngine.IsRunning()))
                {
                    // Callers on the UI thread must be ready for this exception when a previous
                    // optimization is still queued or its engine still reports running.
                    throw new ApplicationException("An optimization is currently in progress.  Please wait for it to complete.");
                }
                // Marked under the same lock as the check, so a second call made before the pool
                // thread stores the engine is refused too.
                _optimizationQueued = true;
            }
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(OptimizeThread),new OptimizeThreadParms(config, l));
        }

        /// <summary>
        /// Thread entry point to optimize recomendations.
        /// </summary>
        private void OptimizeThread(object arg)
        {
            // Returns silently when the argument is not OptimizeThreadParms; nothing is reported
            // to the caller, which has already returned.
            OptimizeThreadParms parms = arg as OptimizeThreadParms;
            if (parms == null)
                return;

            // ConnectionInfo is null when no configuration or no connection info was passed, and
            // then no optimization starts, the engine field is left as it was and the queued mark
            // is cleared.
            if (parms.ConnectionInfo != null)
            {
                IRecommendationService svc = RecommendationServicesFactory.GetService<IRecommendationService>();
                // This changes the cloned connection info, not the one held by the server
                // configuration.
                parms.ConnectionInfo.AllowAsynchronousCommands = true;
                OptimizationConfiguration optimizationConfig = new OptimizationConfiguration(
                    parms.ConnectionInfo);
                // Save the actual optimizationConfig in the model for possible later export.
                ApplicationModel.Default.ActiveOptimizationConfiguration = optimizationConfig;
                // Note that svc.BeginOptimization() might call our event handlers before the statement below executes, 
                // so lock before calling it.
                lock (_lockOptimizationEngine)
                {
                    // Same ordering rule as for analysis: callbacks raised from BeginOptimization
                    // block on this lock until the new engine is stored.
                    _optimizationQueued = false;
                    _activeOptimizationEngine = svc.BeginOptimization(optimizationConfig, parms.Recommendations);
                }
            }
            else
            {
                lock (_lockOptimizationEngine)
                {
                    _optimizationQueued = false;
                }
            }
        }

        //Stores information needed by OptimizeThread async call
        class OptimizeThreadParms
        {
            public SqlConnectionInfo ConnectionInfo;
            public List<IRecommendation> Recommendations = new List<IRecommendation>();

            public OptimizeThreadParms(ServerConfiguration config, IEnumerable<IRecommendation> recommendations)
            {
                // The recommendations are copied into a new list, so later changes to the caller's
                // list do not affect the queued optimization; null gives an empty list.
                if(recommendations != null)
                    Recommendations.AddRange(recommendations);

                if(config != null)
                    ConnectionInfo = (config.ConnectionInfo != null)?config.ConnectionInfo.Clone():null;
            }
        }
        /// <summary>
        /// Gets or sets the active optimization engine instance.
        /// It is null when no optimization is in progress.
        /// </summary>
        public IOptimizationEngine ActiveOptimizationEngine
        {
            get
            {
                IOptimizationEngine engine;
                lock (_lockOptimizationEngine)
                {
                    engine = _activeOptimizationEngine;
                }
                return engine;
            }
            set
            {
                lock (_lockOptimizationEngine)
                {
                    // As with the analysis engine, any assigned value is ignored and the field is
                    // cleared.
                    _activeOptimizationEngine = null;
                }
            }
        }

        /// <summary>
        /// Cancels optimization in progress.
        /// </summary>
        public void CancelOptimization()
        {
            lock (_lockOptimizationEngine)
            {
                if (_activeOptimizationEngine != null)
                {
                    _activeOptimizationEngine.Cancel();
                }
            }
        }

        /// <summary>
        /// Shows settings page.
        /// </summary>
        /// <param name="tab">Tab to activate.</param>
        public void ShowSettingsPage(SettingsPageTab tab)
        {
            _mainForm.ShowSettingsPage(tab);
        }

        /// <summary>
        /// Shows recommendations page.
        /// </summary>
        public void ShowRecommendations(string categoryFilter)
        {
            _mainForm.ShowRecommendationsPage( categoryFilter);
        }
        public void ShowRecommendations()
        {
            _mainForm.ShowRecommendationsPage();
        }

        /// <summary>
        /// Refreshes the history view to reflect any changes, such as added or deleted analysis.
        /// </summary>
        public void RefreshHistory()
        {
            _mainForm.RefreshHistory();
        }

        /// <summary>
        /// Loads the specified analysis.
        /// </summary>
        /// <param name="filePath">Path to a file with analysis results saved in XML format.
        /// </param>
        public void LoadAnalysis(string filePath)
        {
            LoadAnalysis(filePath, false);
        }
        /// <summary>
        /// Loads the specified analysis.
        /// </summary>
        /// <param name="filePath">Path to a file with analysis results saved in XML format.
        /// </param>
        public void LoadAnalysis(string filePath, bool notifyUser)
        {
            _mainForm.LoadAnalysis(filePath, notifyUser);
        }

        /// <summary>
        /// Blocks the specified recommendations and displays them on the recommendations page.
        /// </summary>
        /// <param name="recommendations"></param>
        public void BlockRecommendations(IEnumerable<IRecommendation> r)
        {
            _mainForm.BlockRecommendations(r);
        }

        /// <summary>
        /// Blocks the specified recommendation and displays it on the recommendations page.
        /// </summary>
        /// <param name="recommendation"></param>
        public void BlockRecommendation(IRecommendation r)
        {
            _mainForm.BlockRecommendation(r);
        }

        /// <summary>
        /// Refreshes the Blocked Recommendations node to reflect any changes, such as unblocked list.
        /// </summary>
        public void RefreshBlockedRecommendations()
        {
            _mainForm.RefreshBlockedRecommendations();
        }

        /// <summary>
        /// Gets the <see cref="Melretro.SQLdoctor.Common.Update.ProductUpdater">ProductUpdater</see>.  
        /// </summary>
        /// <returns>The initalized ProductUpdater</returns>
        /// <remarks>Settings are read from seetings file.</remarks>
        public ProductUpdater GetProductUpdater()
        {
            // Created lazily once and then reused, so settings changes after the first call are
            // not read again.
            if (_productUpdater == null)
            {
                _productUpdater = new ProductUpdater();

                // Read Update settings from XML file.
                _productUpdater.Downloader.MetadataUrl = Properties.Settings.Default.ProductUpdateMetadataLocation;
                _productUpdater.Downloader.ProductName = Properties.Settings.Default.ProductUpdateProductName;

                // Use SQLdoctor knowledge of credentials.
                _productUpdater.Downloader.CredentialDialog = new Dialogs.CredentialDialog();
            }
            return _productUpdater;
        }

        /// <summary>
        /// Gets the available version of the product.
        /// </summary>
        /// <returns>The downloader's ServerVersion</returns>
        public Version GetAvailableProductVersion()
        {
            Version version;

            using (Log.InfoCall("GetAvailableProductVersion"))
            {
                // Reading ServerVersion may trigger a download of the update metadata; the log
                // call times it.
                version = GetProductUpdater().Downloader.ServerVersion;
            }

            return version;
        }
    }
}
