/*
 * Keeps the desktop client's shared state in one process-wide instance: the latest analysis
 * results, the active analysis and optimization configurations, the server overview and the
 * scheduled check-up task. It re-raises changes to that state through its own events. Status
 * events from the active configurations may arrive on background threads, so the handlers keep
 * only events whose request id matches the current configuration and pass them to the main form
 * with BeginInvoke. Initialize must be called once to create a Win32 mailslot. A thread-pool
 * worker then blocks reading messages from the analysis service, turns each into three strings and
 * raises ExternalEventSignaled on the UI thread. The mailslot handle is closed when the process
 * exits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Helpers;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.Common.Services;
using Melretro.SQLdoctor.DesktopClient.Helpers;
using Microsoft.ExceptionMessageBox;
using Microsoft.Win32.SafeHandles;
using TracerX;
using Wintellect.PowerCollections;

namespace Melretro.SQLdoctor.DesktopClient
{
    /// <summary>
    /// Contains the model objects for the application.
    /// </summary>
    sealed class ApplicationModel
    {
        #region Static Stuff

        /// <summary>
        /// Shared by all instances, although only the single DefaultInstance is ever created
        /// because the constructor is private.
        /// </summary>
        static readonly Logger Log = Logger.GetLogger("ApplicationModel");
        // the singleton instance
        static readonly ApplicationModel DefaultInstance = new ApplicationModel();

        #endregion

        #region Private Fields

        // the latest analysis results
        AnalysisResults _activeAnalysisResults;
        // the configuration object for the currently running analysis
        AnalysisConfiguration _activeAnalysisConfig;
        // the active server overview
        IServerOverview _activeServerOverview;
        // information about the scheduled analysis on the current instance
        TaskInfo _scheduledAnalysisInfo;
        // when a user-invoked analysis was last started
        DateTime _lastAnalysisStartTime;
        // the configuration object for the currently running optimization
        OptimizationConfiguration _activeOptimizationConfig;
        /// <summary>
        /// Guards _activeOptimizationConfig in its property and in both optimization event methods;
        /// the analysis configuration has no such lock.
        /// </summary>
        object _lockActiveOptimizationConfig = new object();
        // handle to our mail slot
        SafeFileHandle _analysisServiceMailSlotHandle;

        #endregion


        #region Constructors

        // create a new application model object
        ApplicationModel()
        {
            // The singleton lives for the whole process, so this subscription is never removed; it
            // makes sure the mailslot handle is closed at exit.
            AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Meant to run once at startup; a second call would create the mailslot again and start
        /// another reader.
        /// </summary>
        internal void Initialize()
        {
            using (Log.InfoCall())
            {
                // Any failure is logged and swallowed, so the application keeps running but
                // GetMail never starts and ExternalEventSignaled never fires.
                try
                {
                    // create the mailslot to receive event notifications from the analysis service
                    IntPtr handle = CreateMailslot(Common.Constants.ScheduledAnalysisMailSlotName, 0, -1,
                    IntPtr.Zero);
                    // ownsHandle is true, so closing this SafeFileHandle also closes the native
                    // mailslot handle; the read timeout of -1 passed above makes reads wait
                    // forever, and a max size of 0 allows messages of any size.
                    _analysisServiceMailSlotHandle = new SafeFileHandle(handle, true);

                    // CreateMailslot returns INVALID_HANDLE_VALUE on failure, which IsInvalid
                    // detects; the Win32 error code must be read right away, before another API
                    // call overwrites it.
                    if (_analysisServiceMailSlotHandle.IsInvalid)
                    {
                        // The mailslot was not created 
                        // Throw the last Win32 exception with a message that indicates where the exception originates                        
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }

                    // asynchronously call GetMail to process mail messages
                    ThreadPool.QueueUserWorkItem(GetMail);
                }
                catch (Exception ex)
                {
                    Log.Error("Exception creating analysis service mailslot: ", ex);
                }
            }
        }

        // create the mailslot
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr CreateMailslot(string lpName,
            int nMaxMessageSize, // maximum message size 
            int lReadTimeout, // wait no longer than this in milliseconds in read operation
            IntPtr lpSecurityAttributes); // default security

        // get mailslot info
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool GetMailslotInfo(IntPtr hMailslot, IntPtr lpMaxMessageSize,
            IntPtr lpNextSize, IntPtr lpMessageCount, IntPtr lpReadTimeout);        

        // Set read timeout
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]        
        static extern bool SetMailslotInfo(IntPtr hMailslot, uint lReadTimeout);

        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
		public static ApplicationModel Default { get { return DefaultInstance; } }

        /// <summary>
        /// Gets or sets the results of the active analysis.
        /// </summary>
        public AnalysisResults ActiveAnalysisResults
        {
            // The setter raises ActiveAnalysisResultsChanged on every assignment, including null
            // and the same object again.
            get { return _activeAnalysisResults; }
            set
            {
                _activeAnalysisResults = value;
                FireActiveAnalysisResultsChanged();
            }
        }

        /// <summary>
        /// Gets or sets when a user-invoked analysis was started.
        /// </summary>
        public DateTime LastAnalysisStartTime
        {
            get { return _lastAnalysisStartTime; }
            set { _lastAnalysisStartTime = value; }
        }

        /// <summary>
        /// Gets or sets the configuration for the active analysis.
        /// </summary>
        public AnalysisConfiguration ActiveAnalysisConfiguration
        {
            get { return _activeAnalysisConfig; }
            set
            {
                // Detaching from the previous configuration stops status events of a replaced
                // analysis from reaching this model.
                if (_activeAnalysisConfig != null)
                {
                    _activeAnalysisConfig.AnalysisStatusChanged -= activeAnalysisConfig_AnalysisStatusChanged;
                }
                _activeAnalysisConfig = value;
                // value must not be null, since the handler is attached to it without a check.
                _activeAnalysisConfig.AnalysisStatusChanged += activeAnalysisConfig_AnalysisStatusChanged;
            }
        }

        /// <summary>
        /// Gets or sets the configuration for the active optimization.
        /// </summary>
        public OptimizationConfiguration ActiveOptimizationConfiguration
        {
            get
            {
                // Taking the lock on reads too makes callers see a configuration that is fully
                // swapped and subscribed.
                lock (_lockActiveOptimizationConfig)
                {
                    return _activeOptimizationConfig;
                }
            }
            set
            {
                lock (_lockActiveOptimizationConfig)
                {
                    // Same swap as ActiveAnalysisConfiguration, done under the lock so the event
                    // methods never see a half-switched configuration; value must not be null.
                    if (_activeOptimizationConfig != null)
                    {
                        _activeOptimizationConfig.OptimizationStatusChanged -= activeOptimizationConfig_OptimizationStatusChanged;
                    }
                    _activeOptimizationConfig = value;
                    _activeOptimizationConfig.OptimizationStatusChanged += activeOptimizationConfig_OptimizationStatusChanged;
                }
            }
        }

        /// <summary>
        /// Gets or sets the inspected server's overview data.
        /// </summary>
        public IServerOverview ActiveServerOverview
        {
            get { return _activeServerOverview; }
            set { _activeServerOverview = value; }
        }

        /// <summary>
        /// Gets info about the scheduled analysis task on this instance.
        /// </summary>
        public TaskInfo ScheduledAnalysisInfo
        {
            get { return _scheduledAnalysisInfo; }
            private set
            {
                // Only RefreshScheduledAnalysisInfo assigns this, and each assignment raises
                // ScheduledAnalysisInfoChanged, even when the value is null.
                _scheduledAnalysisInfo = value;
                FireScheduledAnalysisInfoChanged();
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when the active analysis results change.
        /// </summary>
        public event EventHandler ActiveAnalysisResultsChanged
        {
            // Explicit accessors over private delegate fields let the Fire methods and GetMail
            // test for subscribers and invoke them directly.
            add { _activeAnalysisResultsChanged += value; }
            remove { _activeAnalysisResultsChanged -= value; }
        }
        private EventHandler _activeAnalysisResultsChanged;

        /// <summary>
        /// Occurs when the status of the active analysis changes.
        /// </summary>
        public event AnalysisStatusHandler ActiveAnalysisStatusChanged
        {
            add { _activeAnalysisStatusChanged += value; }
            remove { _activeAnalysisStatusChanged -= value; }
        }
        private AnalysisStatusHandler _activeAnalysisStatusChanged;

        /// <summary>
        /// Occurs when the status of the active optimization changes.
        /// </summary>
        public event OptimizationStatusHandler ActiveOptimizationStatusChanged
        {
            add { _activeOptimizationStatusChanged += value; }
            remove { _activeOptimizationStatusChanged -= value; }
        }
        private OptimizationStatusHandler _activeOptimizationStatusChanged;

        /// <summary>
        /// Occurs when we receive an analysis notification from the analysis service.
        /// </summary>
        public event EventHandler<ScheduledTaskNotificationEventArgs> ExternalEventSignaled
        {
            add { _externalEventSignaled += value; }
            remove { _externalEventSignaled -= value; }
        }
        private EventHandler<ScheduledTaskNotificationEventArgs> _externalEventSignaled;

        /// <summary>
        /// Occurs when the ScheduledAnalysisInfo changes.
        /// </summary>
        public event EventHandler ScheduledAnalysisInfoChanged
        {
            add { _scheduledAnalysisInfoChanged += value; }
            remove { _scheduledAnalysisInfoChanged -= value; }
        }
        private EventHandler _scheduledAnalysisInfoChanged;
        #endregion

        /// <summary>
        /// Gets the information about the next scheduled analysis run on this instance.
        /// </summary>
        public void RefreshScheduledAnalysisInfo()
        {
            try
            {
                // A task whose instance is no longer a registered server is treated as no task, so
                // listeners see null.
                TaskInfo task = ScheduleHelper.GetTask(ScheduledTaskType.CheckUp);
                if ((task != null) && (!CommonSettings.Default.ServerExists(task.InstanceName)))
                {
                    task = null;
                }
                ScheduledAnalysisInfo = task;
            }
            catch (Exception ex)
            {
                // On any error the info is cleared, so subscribers are still told to drop any
                // stale schedule.
                ScheduledAnalysisInfo = null;
                Log.Error("An error occurred while loading the scheduled analysis task.", ex);
            }
        }

        /// <summary>
        /// Handles the AnalysisStatusChanged event of the ActiveAnalysisConfiguration object.
        /// </summary>
        void activeAnalysisConfig_AnalysisStatusChanged(Guid requestId,
            AnalysisStatus status, object data)
        {
            // Note that this may get called on a background thread.
            // Re-throw the event on the main thread to make it easier to use.
            if (_activeAnalysisConfig != null &&
                _activeAnalysisConfig.RequestId.Equals(requestId))
            {
                // Background threads, such as thread-pool threads, are treated as non-UI threads.
                // BeginInvoke only queues the call, so the active configuration may change before
                // it runs, which is why FireAnalysisStatusChanged checks the request id again.
                if (Thread.CurrentThread.IsBackground)
                {
                    var del = new AnalysisStatusHandler(FireAnalysisStatusChanged);
                    ApplicationController.Default.MainForm.BeginInvoke(
                        del, requestId, status, data);
                }
                else
                {
                    FireAnalysisStatusChanged(requestId, status, data);
                }
            }
        }

        /// <summary>
        /// Fires the ActiveAnalysisResultsChanged event.
        /// </summary>
        void FireActiveAnalysisResultsChanged()
        {
            // With no subscribers this does nothing.
            if (_activeAnalysisResultsChanged != null)
                _activeAnalysisResultsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires the ScheduledAnalysisInfoChanged event.
        /// </summary>
        void FireScheduledAnalysisInfoChanged()
        {
            if (_scheduledAnalysisInfoChanged != null)
                _scheduledAnalysisInfoChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires the ActiveAnalysisStatusChanged event.
        /// </summary>
        internal void FireAnalysisStatusChanged(Guid requestId,
            AnalysisStatus status, object data)
        {
            // Repeats the request id check because a queued call may arrive after a new analysis
            // became active, and then the old status is dropped.
            if (_activeAnalysisConfig != null &&
                _activeAnalysisConfig.RequestId.Equals(requestId) &&
                _activeAnalysisStatusChanged != null)
            {
                _activeAnalysisStatusChanged(requestId, status, data);
            }
        }

        /// <summary>
        /// Handles the OptimizationStatusChanged event of the ActiveOptimizationConfiguration object.
        /// </summary>
        void activeOptimizationConfig_OptimizationStatusChanged(Guid requestId, OptimizationStatus status, object data)
        {
            // Note that this may get called on a background thread.
            // Re-throw the event on the main thread to make it easier to use.
            lock (_lockActiveOptimizationConfig)
            {
                // BeginInvoke only queues the call and does not wait, so holding the lock here
                // cannot wait on the UI thread, which takes the same lock in
                // FireOptimizationStatusChanged.
                if (_activeOptimizationConfig != null &&
                _activeOptimizationConfig.GetRequestId().Equals(requestId))
                {
                    if (Thread.CurrentThread.IsBackground)
                    {
                        var del = new OptimizationStatusHandler(FireOptimizationStatusChanged);
                        ApplicationController.Default.MainForm.BeginInvoke(del, requestId, status, data);
                    }
                    else
                    {
                        FireOptimizationStatusChanged(requestId, status, data);
                    }
                }
            }
        }

        /// <summary>
        /// Fires the ActiveOptimizationStatusChanged event.
        /// </summary>
        internal void FireOptimizationStatusChanged(Guid requestId,
            OptimizationStatus status, object data)
        {
            // Subscribers run while the lock is held, so a setter called from another thread waits
            // until every handler returns.
            lock (_lockActiveOptimizationConfig)
            {
                if (_activeOptimizationConfig != null &&
                    _activeOptimizationConfig.GetRequestId().Equals(requestId) &&
                    _activeOptimizationStatusChanged != null)
                {
                    _activeOptimizationStatusChanged(requestId, status, data);
                }
            }
        }

        /// <summary>
        /// Gets a list of all of the unique tags of the recommendations in the active analysis results.
        /// </summary>
        public IList<string> GetActiveAnalysisResultsTags()
        {
            // Returns null rather than an empty list when there are no results, so callers must
            // check for it.
            if (ActiveAnalysisResults == null)
                return null;

            // get the unique tags
            var tags = new SortedList<string, string>();
            // The SortedList is used as a sorted set: key and value are the same string, and
            // ContainsKey drops duplicates. For example, category "Index" with tags {"Memory",
            // "Index"} yields ["Index", "Memory"].
            foreach (var r in ActiveAnalysisResults.Recommendations)
            {
                // Recommendations with a null category add nothing from the category, but their
                // tags are still collected.
                if (r.Category != null && !tags.ContainsKey(r.Category))
                    tags.Add(r.Category, r.Category);

                if (r.Tags != null)
                {
                    foreach (string tag in r.Tags)
                    {
                        if (!tags.ContainsKey(tag))
                            tags.Add(tag, tag);
                    }
                }
            }
            // Keys is a read-only view of the sorted list, not a separate copy.
            return tags.Keys;
        }

        /// <summary>
        /// Continuously read messages from the mail slot.
        /// </summary>
        /// <param name="arg">A dummy argument since we're being called by ThreadPool.QueueUserWorkItem.</param>
        public void GetMail(object arg)
        {
            // Runs on a thread-pool thread for the life of the process; it leaves only when a read
            // returns no data or an exception escapes the inner handling.
            using(Log.InfoCall())
            {
                try
                {
                    // open a FileStream to the file handle for use in asynchronous read operations
                    using (FileStream stream = new FileStream(_analysisServiceMailSlotHandle, FileAccess.Read, 4096, true))
                    {                        
                        // Each Read returns at most 4096 bytes into this buffer, which is reused
                        // for every message.
                        byte[] readBuffer = new byte[4096];

                        while (true)
                        {
                            // Read is a blocking call and waits for client to write to the pipe.
                            int bytesRead = stream.Read(readBuffer, 0, readBuffer.Length);
                            Log.DebugFormat("Received {0} byte mail message", bytesRead);
                            // A result of zero or less ends the loop, and the using block then
                            // disposes the stream.
                            if (bytesRead <= 0)
                            {
                                Log.Error("Read negative length from mailslot");
                                break;
                            }
                            // A notification that arrives before anyone subscribes is dropped,
                            // and reading goes on.
                            if (_externalEventSignaled == null)
                                continue;

                            // process the message
                            try
                            {
                                // Copying exactly bytesRead bytes means the deserializer sees only
                                // the current message and none of the earlier ones left in the
                                // reused buffer.
                                byte[] bytesToDeserialize = new byte[bytesRead];
                                Array.Copy(readBuffer, bytesToDeserialize, bytesRead);
                                // The payload must deserialize to three strings in this order:
                                // task kind, instance name and results file, matching the
                                // constructor of ScheduledTaskNotificationEventArgs. Any other
                                // payload throws and is logged below.
                                Triple<string, string, string> data =
                                    (Triple<string, string, string>) (ApplicationHelper.Deserialize(bytesToDeserialize, true));
                                Log.InfoFormat("Scheduled {0} completed for {1} with results in {2}.", data.First, data.Second, data.Third);

                                var notifyArgs =
                                    new ScheduledTaskNotificationEventArgs(data.First, data.Second, data.Third);

                                // notify subscribers that we received a scheduled analysis completion notification
                                var del = _externalEventSignaled;                                
                                // The delegate is copied first, so a handler removed after the
                                // copy may still be called once; BeginInvoke runs the handlers
                                // later on the main form's thread.
                                ApplicationController.Default.MainForm.BeginInvoke(del, this, notifyArgs);
                            }
                            catch (Exception ex)
                            {
                                // A bad message is logged and skipped, and reading goes on with
                                // the next one.
                                Log.Error("Error processing analysis notification event: ", ex);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An error here, such as a failed read, ends the worker for good, and no
                    // further notifications are received.
                    Log.Error(ex);
                }         
            }
        }

        /// <summary>
        /// Releases the mail slot handle.
        /// </summary>
        private void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            // Errors while closing at exit are ignored, since nothing can be done about them then.
            try
            {
                if (_analysisServiceMailSlotHandle != null)
                {
                    _analysisServiceMailSlotHandle.Close();
                }
            }
            catch { }
        }
    }
}
