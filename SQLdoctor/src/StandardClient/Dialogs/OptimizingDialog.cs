/*
 * Runs the optimize or undo scripts of a set of recommendations for one server and reports
 * progress. Once the form is shown it calls OptimizationEngineManager.Optimize. The manager's
 * StatusChanged event, subscribed for the form's lifetime and removed on disposal, drives a
 * handler that filters by instance, moves to the UI thread and adds one line for each completed
 * recommendation and each state change. The single button first cancels the run and becomes Close
 * after CANCELED or FINISHED. An ApplicationException from starting the run is shown, and then the
 * form closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.CommonGUI.Dialogs;
using Melretro.SQLdoctor.StandardClient.Managers;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// Runs the optimize (or undo) scripts through OptimizationEngineManager and lists each outcome; Cancel stops
    /// the run, Close ends it.
    /// </summary>
    public class OptimizingDialog : Form
    {
        private readonly ServerConfiguration _server;
        private readonly AnalysisResults _results;
        private readonly List<IRecommendation> _recommendations;
        private readonly bool _undo;
        private readonly ListBox _outcomes = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly Button _button = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
        /// <summary>
        /// Set once the manager reports CANCELED or FINISHED; it decides whether the button cancels
        /// or closes.
        /// </summary>
        private bool _finished;

        public OptimizingDialog(ServerConfiguration server, AnalysisResults results, List<IRecommendation> recommendations, bool undo)
        {
            _server = server;
            _results = results;
            _recommendations = recommendations;
            _undo = undo;
            Text = (undo ? "Undoing - " : "Optimizing - ") + (server == null ? string.Empty : server.InstanceName);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(520, 260);
            Controls.Add(_outcomes);
            Controls.Add(_button);
            _button.Click += Button_Click;
            OptimizationEngineManager.StatusChanged += Manager_StatusChanged;
            // StatusChanged is a static event, so without this the manager would keep calling into
            // a disposed form.
            Disposed += (s, e) => OptimizationEngineManager.StatusChanged -= Manager_StatusChanged;
            // Starting on Shown means the form is on screen and has a window handle, which
            // BeginInvoke in the status handler needs.
            Shown += (s, e) => Start();
        }

        private void Start()
        {
            try
            {
                OptimizationEngineManager.Optimize(_server, _results, _recommendations, _undo);
            }
            catch (ApplicationException ex)
            {
                ApplicationMessageBox.ShowError(this, ex.Message);
                Close();
            }
        }

        private void Button_Click(object sender, EventArgs e)
        {
            if (_finished)
            {
                Close();
                return;
            }
            // The button stays disabled until the manager reports the end, which enables it again
            // as Close.
            _button.Enabled = false;
            OptimizationEngineManager.CancelOptimization(_server.InstanceName);
        }

        private void Manager_StatusChanged(string instance, OptimizationStatus status, object data)
        {
            // Ignores events after disposal, events for other instances (compared ignoring case),
            // and every event when no server was given.
            if (IsDisposed || _server == null || !string.Equals(instance, _server.InstanceName, StringComparison.OrdinalIgnoreCase))
                return;
            if (InvokeRequired)
            {
                // Events may arrive on another thread; the call is queued on the UI thread with
                // the same arguments, where it passes the filter again.
                BeginInvoke((OptimizationEngineManager.StatusHandler)Manager_StatusChanged, instance, status, data);
                return;
            }
            var outcome = data as RecommendationExecutionStatus;
            // Statuses not listed in this switch add no line.
            switch (status)
            {
                case OptimizationStatus.COMPLETED:
                    // Each completed recommendation adds one line: its ID and finding text, then
                    // "failed - " with the exception message, or "undone" or "optimized" according
                    // to the mode; a COMPLETED event whose data is not a
                    // RecommendationExecutionStatus adds nothing.
                    if (outcome != null)
                        _outcomes.Items.Add(string.Format("{0} {1}: {2}", outcome.Recommendation.ID, outcome.Recommendation.FindingText,
                            outcome.OptimizationException != null ? "failed - " + outcome.OptimizationException.Message : _undo ? "undone" : "optimized"));
                    break;
                case OptimizationStatus.CANCELING:
                    _outcomes.Items.Add("Cancelling...");
                    break;
                case OptimizationStatus.CANCELED:
                case OptimizationStatus.FINISHED:
                    _outcomes.Items.Add(status == OptimizationStatus.CANCELED ? "Cancelled." : "Finished.");
                    _finished = true;
                    _button.Text = "Close";
                    _button.Enabled = true;
                    break;
            }
        }
    }
}
