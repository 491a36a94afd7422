/*
 * Runs at most one server analysis at a time and reports its progress to the client. StartAnalysis
 * records the engine, its configuration and its start time in ActiveEngines, keyed by instance
 * name, and subscribes to the configuration's status event. When that event fires, the entry is
 * found by request id and its results are saved if it completed. StatusChanged is then raised with
 * the saved file, and the entry is dropped once the analysis completes, is cancelled or fails.
 * Queries and stop requests look up entries in the same map, and every access to it goes through
 * _lock.
 */
using System;
using System.Collections.Generic;
using BBS.TracerX;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.State;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.Common.Services;

namespace Melretro.SQLdoctor.StandardClient.Managers
{
    internal static class AnalysisEngineManager
    {
        /// <summary>
        /// The file argument holds the saved results path for Completed and is empty for every
        /// other status.
        /// </summary>
        public delegate void StatusHandler( string instance, AnalysisStatus status, object data, string file );

        /// <summary>
        /// analysis status changed event handler
        /// </summary>
        public static event StatusHandler StatusChanged;

        private static readonly Logger LOG = Logger.GetLogger( "AnalysisEngineManager" );
        private static Object _lock = new Object();

        /// <summary>
        /// One running analysis: the engine doing the work, its start time (later used as the
        /// results' start time), and the configuration whose status events identify it.
        /// </summary>
        private class MapEntry
        {
            public IRecommendationEngine        Engine;
            public DateTime                     startTime;
            public AnalysisConfiguration        Configuration;
        }

        /// <summary>
        /// Keys compare ignoring case, so "SRV1" and "srv1" name the same entry. StartAnalysis
        /// refuses to add while any entry exists, so the map holds zero or one entry.
        /// </summary>
        private static Dictionary<string, MapEntry> ActiveEngines = new Dictionary<string, MapEntry>( StringComparer.InvariantCultureIgnoreCase );


        /// <summary>
        /// starts the server analysis
        /// </summary>
        /// <param name="config">The configuration.</param>
        public static void StartAnalysis(AnalysisConfiguration config)
        {
            using (LOG.InfoCall("AnalysisEngineManager.StartAnalysis"))
            {
                lock (_lock)
                {
                    // Any entry blocks a new start, including one that was cancelled but has not
                    // yet reported a final status; the caller gets an ApplicationException.
                    if (ActiveEngines.Count > 0)
                    {
                        LOG.Error(String.Format("Failed to start analysis of {0}: Another operation is currently in progress.", config.InstanceName) );
                        throw new ApplicationException("Another operation is currently in progress.  Please wait for it to complete.");
                    }
                    LOG.Info("Config.InstanceName = " + config.InstanceName);
                    // The handler is subscribed before BeginAnalysis. An event raised on another
                    // thread before the Add below waits on _lock, then finds the entry.
                    config.AnalysisStatusChanged += AnalysisConfiguration_AnalysisStatusChanged;
                    var engineService = RecommendationServicesFactory.GetService<IRecommendationService>();
                    MapEntry entry = new MapEntry();
                    entry.Configuration = config;
                    entry.startTime = DateTime.Now;
                    entry.Engine = engineService.BeginAnalysis(config);
                    // Because of the empty check above, Add never meets a duplicate key.
                    ActiveEngines.Add( config.InstanceName, entry );
                }
            }
        }

        /// <summary>
        /// Return true if an analysis is currently running.
        /// </summary>
        /// <returns>true or false</returns>
        public static bool IsAnalysisRunning()
        {
            // Returns true only when an entry holds an engine; an entry with a null engine counts
            // as idle.
            lock (_lock )
            {
                foreach( KeyValuePair<string, MapEntry> entry in ActiveEngines )
                    if( entry.Value != null  &&  entry.Value.Engine != null )
                        return true;
            }
            return false;
        }

        /// <summary>
        /// Return the name of the instance currently being analyzed, or an empty string
        /// if no analysis is in progress.
        /// </summary>
        /// <returns>instance or empty string</returns>
        public static string CheckAnalysisInstance()
        {
            string instance = string.Empty;
            
            lock (_lock)
            {
                // Keeps the last key seen; since the map holds at most one entry, that key is the
                // instance being analyzed.
                foreach (KeyValuePair<string, MapEntry> entry in ActiveEngines)
                    instance = entry.Key.ToString();
            }
            
            return instance;
        }

        /// <summary>
        /// stops server analysis, discard results
        /// </summary>
        public static void StopAnalysis()
        {
            lock (_lock)
            {
                // Every engine is asked to Cancel(false). The entries stay in the map, because
                // only the status handler removes them, on Completed, Cancelled or Error.
                foreach (KeyValuePair<string, MapEntry> entry in ActiveEngines)
                {
                    if( entry.Value != null  &&  entry.Value.Engine != null )
                        entry.Value.Engine.Cancel( false );
                }
            }
        }

        /// <summary>
        /// Unlike the parameterless overload, this cancels one instance, found ignoring case, and
        /// passes true to Cancel. An empty or unknown key does nothing.
        /// </summary>
        public static void StopAnalysis( string key )
        {
            using( LOG.InfoCall( "AnalysisEngineManager.StopAnalysis" ) )
            {
                lock( _lock )
                {
                    if( !string.IsNullOrEmpty( key ) && ActiveEngines.ContainsKey( key ) )
                    {
                        ActiveEngines[key].Engine.Cancel( true );
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for an empty name, for an instance that is not running, or for an entry
        /// with no engine. Otherwise it returns the engine's current state, read under _lock.
        /// </summary>
        public static AnalysisStateInfoCollection GetAnalysisState( string instance )
        {
            using( LOG.InfoCall( String.Format( "AnalysisEngineManager.GetAnalysisState({0})", instance ) ) )
            {
                if( string.IsNullOrEmpty( instance ) )
                    return null;

                lock( _lock )
                {
                    MapEntry entry = null;
                    if( ActiveEngines.TryGetValue( instance, out entry ) && entry.Engine != null )
                        return entry.Engine.GetAnalysisState();
                }
            }
            return null;
        }

        public static AnalysisInformation GetAnalysisInformation( string instance )
        {
            using( LOG.InfoCall( String.Format( "AnalysisEngineManager.GetAnalysisInformation({0})", instance ) ) )
            {
                if( string.IsNullOrEmpty( instance ) )
                    return null;

                lock( _lock )
                {
                    MapEntry entry = null;
                    if( ActiveEngines.TryGetValue( instance, out entry ) && entry.Engine != null )
                    {
                        // A new object is returned, so callers never hold the private MapEntry;
                        // its Configuration is the same object that was passed to BeginAnalysis.
                        return new AnalysisInformation {
                            startTime = entry.startTime,
                            Configuration = entry.Configuration,
                        };
                    }
                }
            }
            return null;
        }

        internal class AnalysisInformation
        {
            public DateTime                     startTime;
            public AnalysisConfiguration        Configuration;
        }

        /// <summary>
        /// Saves the analysis results.
        /// </summary>
        /// <param name="e">The entry of the finished analysis.</param>
        private static string SaveAnalysisResults(MapEntry e)
        {
            string file;
            using (LOG.InfoCall("AnalysisEngineManager.SaveAnalysisResults"))
            {
                // The end time is taken when the Completed status arrives. The path that Save
                // returns is what listeners receive as file.
                AnalysisResults ar = new AnalysisResults(e.Configuration.InstanceName, e.startTime, DateTime.Now, e.Engine.GetRecommendations(), e.Engine.GetExceptions(), e.Engine.GetAnalysisValues());
                file = ar.Save();
            }
            return file;
        }

        private static void RemoveInactiveEngine(string key)
        {
            using (LOG.InfoCall("AnalysisEngineManager.RemoveInactiveEngine"))
            {
                LOG.Info(string.Format("Removing instance {0}", key));

                lock (_lock)
                {
                    ActiveEngines.Remove(key);
                }
            }//using
        }

        /// <summary>
        /// The entry is matched by the configuration's request id, not by instance name. Saving and
        /// firing both happen inside _lock, so listeners run while it is held. A listener may call
        /// back into this class on the same thread, because lock is reentrant, but other threads
        /// wait until it returns.
        /// </summary>
        private static void AnalysisConfiguration_AnalysisStatusChanged( Guid requestId, AnalysisStatus status, object data )
        {
            string instance = string.Empty;
            string file;
            lock (_lock)
            {
                foreach( KeyValuePair<string, MapEntry> entry in ActiveEngines )
                    if( entry.Value != null  &&  entry.Value.Configuration != null  &&  entry.Value.Configuration.GetRequestId().Equals(requestId) )
                    {
                        file = string.Empty;
                        if( AnalysisStatus.Completed == status )
                            file = SaveAnalysisResults(entry.Value);

                        instance = entry.Key;
                        FireAnalysisStatusChanged(instance, status, data, file);
                        break;
                    }
            }

            // Removal happens after the lock is released and takes the lock again. When no entry
            // matched the request id, instance is still empty, and removing a missing key changes
            // nothing.
            switch (status)
            {
                case AnalysisStatus.Completed:
                case AnalysisStatus.Cancelled:
                case AnalysisStatus.Error:
                        RemoveInactiveEngine(instance);
                    break;
            }
        }

        
        /// <summary>
        /// Exceptions from listeners are logged and swallowed, so a failing handler cannot stop the
        /// status handler from removing a finished engine.
        /// </summary>
        internal static void FireAnalysisStatusChanged(string instance, AnalysisStatus status, object data, string file)
        {
            try
            {
                using (LOG.InfoCall(String.Format("FireAnalysisStatusChanged({0}, {1})", instance, status)))
                {
                    if (StatusChanged != null)
                    {
                        StatusChanged(instance, status, data, file);
                    }//if
                }//using
            }//try
            catch (Exception e)
            {
                ExceptionLogger.Log(LOG, "FireAnalysisStatusChanged", e);
            }//catch
        }//FireAnalysisStatusChanged
    }
}
