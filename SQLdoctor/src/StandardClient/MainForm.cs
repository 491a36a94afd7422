/*
 * Pairs the server tree with a ViewManager that shows the view of the chosen node, and routes the
 * tree's node-menu commands to analysis and settings actions. The form registers itself in the
 * static Instance, through which the static helpers reach the tree and which they check for null
 * first. Analyses are started through AnalysisEngineManager. Its StatusChanged events and
 * ScheduledAnalysisListener's completions come back here, are moved to the UI thread, and update
 * the per-instance progress dialog in _progress and the tree. Window placement is restored on
 * construction and saved on close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.State;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.License;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient.Controls;
using Melretro.SQLdoctor.CommonGUI.Dialogs;
using Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes;
using Melretro.SQLdoctor.StandardClient.Dialogs;
using Melretro.SQLdoctor.StandardClient.Listeners;
using Melretro.SQLdoctor.StandardClient.Managers;
using Melretro.SQLdoctor.StandardClient.Properties;
using Melretro.SQLdoctor.StandardClient.Views;

namespace Melretro.SQLdoctor.StandardClient
{
    /// <summary>
    /// The main window: the server tree on the left, and the view of the selected node on the right.
    /// </summary>
    public class MainForm : Form
    {
        private readonly ServerTree _serverTree = new ServerTree { Dock = DockStyle.Fill };
        private readonly ViewManager _viewManager = new ViewManager { Dock = DockStyle.Fill };
        private readonly LicenseInfo _licenseInfo;
        /// <summary>
        /// One modeless progress dialog per running analysis, keyed by instance name ignoring case;
        /// a second analysis of the same instance replaces the entry for the first.
        /// </summary>
        private readonly Dictionary<string, AnalysisProgressDialog> _progress = new Dictionary<string, AnalysisProgressDialog>(StringComparer.OrdinalIgnoreCase);

        public static MainForm Instance { get; private set; }

        public MainForm(LicenseInfo licenseInfo)
        {
            _licenseInfo = licenseInfo;
            Instance = this;
            Text = Application.ProductName;
            KeyPreview = true;
            var split = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
            split.Panel1.Controls.Add(_serverTree);
            split.Panel2.Controls.Add(_viewManager);
            Controls.Add(split);
            // The server tree's AddServer() and RemoveServer() are called from here.
            var tools = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            tools.Items.Add(new ToolStripButton("Add Server", null, (s, e) => _serverTree.AddServer()));
            tools.Items.Add(new ToolStripButton("Remove Server", null, (s, e) => _serverTree.RemoveServer()));
            Controls.Add(tools);
            RestorePlacement();

            _serverTree.ServerTreeNodeSelected += _viewManager.ShowView;
            _serverTree.NodeMenuEvent += ServerTree_NodeMenuEvent;
            _viewManager.AddServer += (s, e) => _serverTree.AddServer();
            FormClosed += (s, e) => SavePlacement();
            // The checklists keep their edited thresholds in the servers' configuration.
            FormClosed += (s, e) => CommonSettings.Default.Save();
            // Both sources are static, so their handlers are removed on Disposed; otherwise they
            // would keep calling into a closed form.
            AnalysisEngineManager.StatusChanged += AnalysisEngineManager_StatusChanged;
            ScheduledAnalysisListener.ScheduledAnalysisComplete += ScheduledAnalysisListener_ScheduledAnalysisComplete;
            Disposed += (s, e) => ScheduledAnalysisListener.ScheduledAnalysisComplete -= ScheduledAnalysisListener_ScheduledAnalysisComplete;
            ScheduledAnalysisListener.Initialize();
            Disposed += (s, e) => AnalysisEngineManager.StatusChanged -= AnalysisEngineManager_StatusChanged;
            // The splitter is set on Load rather than here, once the split container has taken its
            // size in the form.
            Load += (s, e) => split.SplitterDistance = 240;
        }

        private void RestorePlacement()
        {
            Settings settings = Settings.Default;
            // The saved size is applied in every case, including when no placement has been saved.
            Size = settings.MainFormSize;
            // 99 means that no placement has been saved yet.
            if (settings.MainFormState == 99)
            {
                StartPosition = FormStartPosition.CenterScreen;
                return;
            }
            StartPosition = FormStartPosition.Manual;
            Location = settings.MainFormLocation;
            // Only Maximized is restored as such; any other saved state opens as Normal.
            WindowState = settings.MainFormState == (int)FormWindowState.Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
        }

        private void SavePlacement()
        {
            Settings settings = Settings.Default;
            // A minimized window is saved as Normal so the next start does not open minimized.
            settings.MainFormState = (int)(WindowState == FormWindowState.Minimized ? FormWindowState.Normal : WindowState);
            // Location and size are saved only from the normal state, so closing while maximized
            // keeps the last normal bounds for the next restore.
            if (WindowState == FormWindowState.Normal)
            {
                settings.MainFormLocation = Location;
                settings.MainFormSize = Size;
            }
            settings.Save();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // KeyPreview lets F1 arrive here before the focused control handles it.
            if (e.KeyCode == Keys.F1)
            {
                _viewManager.ShowHelpForActiveView();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        private void ServerTree_NodeMenuEvent(BaseNode node, TreeNodeEvent tne)
        {
            // Every event acts on the node's instance; events not listed are ignored.
            string instance = node.GetInstanceName();
            switch (tne)
            {
                case TreeNodeEvent.ServerAnalyze:
                    AnalyzeServer(instance);
                    break;
                case TreeNodeEvent.ServerDiagnoseQueries:
                    DiagnoseQueries(instance);
                    break;
                case TreeNodeEvent.ServerGeneralSettings:
                    ShowSettingsDialog(instance, ServerSettingsDialog.Page.General);
                    break;
                case TreeNodeEvent.ServerBlockedRecommendations:
                    ShowSettingsDialog(instance, ServerSettingsDialog.Page.BlockedRecommendations);
                    break;
                case TreeNodeEvent.ServerBlockedDatabases:
                    ShowSettingsDialog(instance, ServerSettingsDialog.Page.BlockedDatabases);
                    break;
                case TreeNodeEvent.ServerRemove:
                    _serverTree.RemoveServer(instance);
                    break;
            }
        }

        /// <summary>Analyzes the server, showing its progress until it completes.</summary>
        public static void AnalyzeServer(string instance)
        {
            StartAnalysis(instance, null);
        }

        /// <summary>Analyzes the server, or the T-SQL batch given for it.</summary>
        private static void StartAnalysis(string instance, string batch)
        {
            // Nothing happens when no main window exists or the instance has no saved
            // configuration.
            ServerConfiguration server = CommonSettings.Default.FindServer(instance);
            if (Instance == null || server == null)
                return;
            server.ConnectionInfo.AllowAsynchronousCommands = true;
            var config = new AnalysisConfiguration(server.ConnectionInfo);
            config.BlockedRecommendationTypes = server.GetBlockedRecommendationTypes();
            config.BlockedDatabases = server.BlockedDatabases;
            config.Batch = batch;
            // Every application setting is passed to the engine by name as a string, so the engine
            // sees this client's current settings.
            foreach (System.Configuration.SettingsProperty property in Settings.Default.Properties)
                config.Settings[property.Name] = Convert.ToString(Settings.Default[property.Name]);
            // A refused start shows its message and opens no progress dialog.
            try
            {
                AnalysisEngineManager.StartAnalysis(config);
            }
            catch (ApplicationException ex)
            {
                ApplicationMessageBox.ShowError(Instance, ex.Message);
                return;
            }
            // The dialog is modeless and owned by the main window; it stays open until a final
            // status closes it in AnalysisEngineManager_StatusChanged.
            var dialog = new AnalysisProgressDialog(instance);
            Instance._progress[instance] = dialog;
            dialog.Show(Instance);
        }

        /// <summary>A scheduled analysis that the service completed joins the server's analyses.</summary>
        private void ScheduledAnalysisListener_ScheduledAnalysisComplete(ScheduledTaskType t, string instance, string file)
        {
            // A completion arriving after the window is disposed is dropped; one from another
            // thread is re-posted to the UI thread with the same arguments.
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke((ScheduledAnalysisListener.ScheduledAnalysisCompleteHandler)ScheduledAnalysisListener_ScheduledAnalysisComplete, t, instance, file);
                return;
            }
            // The result is added to the tree but not opened, unlike an analysis started from this
            // window.
            _serverTree.AddAnalysisResult(instance, file, AnalysisResults.LoadHeader(file));
        }

        private void AnalysisEngineManager_StatusChanged(string instance, AnalysisStatus status, object data, string file)
        {
            // When raised off the UI thread, the call is re-posted there with the same arguments
            // before any control is touched.
            if (InvokeRequired)
            {
                BeginInvoke((AnalysisEngineManager.StatusHandler)AnalysisEngineManager_StatusChanged, instance, status, data, file);
                return;
            }
            AnalysisProgressDialog dialog;
            _progress.TryGetValue(instance, out dialog);
            // Started and StateChanged only refresh the dialog; every other status ends the
            // analysis, so the dialog is removed from _progress and closed.
            if (status == AnalysisStatus.StateChanged || status == AnalysisStatus.Started)
            {
                if (dialog != null)
                    dialog.UpdateState();
                return;
            }
            _progress.Remove(instance);
            if (dialog != null)
                dialog.Close();
            if (status == AnalysisStatus.Error)
                ApplicationMessageBox.ShowError(this, "The analysis of " + instance + " failed.", data as Exception);
            // Only a completed analysis with a result file is added to the tree and opened; for
            // example, an Error status shows the failure with data as the exception and then stops
            // here.
            if (status != AnalysisStatus.Completed || string.IsNullOrEmpty(file))
                return;
            AnalysisResultsHeader header = AnalysisResults.LoadHeader(file);
            _serverTree.AddAnalysisResult(instance, file, header);
            ShowAnalysisResult(instance, file, header);
        }

        /// <summary>Analyzes the T-SQL that the user gives, for the server; the result opens in the list.</summary>
        public void DiagnoseQueries(string instance)
        {
            using (var dialog = new DiagnoseQueriesDialog(instance))
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                // A blank or whitespace-only batch is refused with a message, and no analysis
                // starts.
                if (string.IsNullOrWhiteSpace(dialog.Batch))
                {
                    ApplicationMessageBox.ShowInfo(this, "Enter the T-SQL to diagnose.");
                    return;
                }
                StartAnalysis(instance, dialog.Batch);
            }
        }

        /// <summary>Opens the server's settings.</summary>
        public static void ShowSettingsDialog(string instance)
        {
            ShowSettingsDialog(instance, ServerSettingsDialog.Page.General);
        }

        /// <summary>Opens the server's settings on a page; the views hear of a change.</summary>
        private static void ShowSettingsDialog(string instance, ServerSettingsDialog.Page page)
        {
            ServerConfiguration server = CommonSettings.Default.FindServer(instance);
            if (Instance == null || server == null)
                return;
            using (var dialog = new ServerSettingsDialog(server, page))
            {
                // Settings are saved only on OK, so only then is the tree told that the instance's
                // connection settings changed.
                if (dialog.ShowDialog(Instance) == DialogResult.OK)
                    Instance._serverTree.ConnectionSettingsChanged(instance);
            }
        }

        /// <summary>Selects the node of the server that shows the view.</summary>
        internal static void ShowInstanceView(InstanceView v, string instance, object data)
        {
            // Like the other static helpers, this does nothing before a main window exists.
            if (Instance != null)
                Instance._serverTree.ShowInstanceView(v, instance, data);
        }

        /// <summary>Opens an analysis of the server.</summary>
        public static void ShowAnalysisResult(string instance, string file, AnalysisResultsHeader header)
        {
            if (Instance != null)
                Instance._serverTree.ShowAnalysisResult(instance, file, header);
        }
    }
}
