/*
 * Offers SQL Server instance names from two sources. Local instances are read synchronously while
 * the constructor runs. Network instances are enumerated on a background thread the first time
 * their tab becomes selected. SelectedInstance reads the selection from whichever list sits on the
 * current tab, and either OK or a double-click closes the dialog with OK.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Sql;
using System.Drawing;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// Lists SQL Server instances to pick from: those installed on this computer, and, on their tab, those that
    /// answer on the network.
    /// </summary>
    public class SqlServerBrowserDialog : Form
    {
        private readonly ListBox _local = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly ListBox _network = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        /// <summary>
        /// Set as soon as a network search starts, so the network is searched at most once per
        /// dialog, even if that search fails.
        /// </summary>
        private bool _networkLoaded;

        /// <param name="showLocal">whether the local instances' tab is shown</param>
        public SqlServerBrowserDialog(bool showLocal)
        {
            Text = "Browse for Servers";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(340, 320);

            var localPage = new TabPage("Local Servers");
            localPage.Controls.Add(_local);
            var networkPage = new TabPage("Network Servers");
            networkPage.Controls.Add(_network);
            if (showLocal)
                _tabs.TabPages.Add(localPage);
            _tabs.TabPages.Add(networkPage);
            _tabs.SelectedIndexChanged += (s, e) => LoadSelectedTab();

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(_tabs);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            _local.DoubleClick += (s, e) => { DialogResult = DialogResult.OK; };
            _network.DoubleClick += (s, e) => { DialogResult = DialogResult.OK; };

            foreach (string instance in SQLHelper.GetLocalServerInstances())
                _local.Items.Add(instance);
            // When showLocal is false the network tab is the first and only tab, so
            // SelectedIndexChanged never fires for it; loading on Shown covers that case.
            Shown += (s, e) => LoadSelectedTab();
        }

        /// <summary>The instance picked on the shown tab.</summary>
        public string SelectedInstance
        {
            get
            {
                // Any tab other than the network one, or no tab at all, reads from the local list;
                // null comes back when nothing is selected.
                ListBox list = _tabs.SelectedTab != null && _tabs.SelectedTab.Controls.Contains(_network) ? _network : _local;
                return list.SelectedItem as string;
            }
        }

        /// <summary>The network is searched once, when its tab is first shown.</summary>
        private void LoadSelectedTab()
        {
            if (_networkLoaded || _tabs.SelectedTab == null || !_tabs.SelectedTab.Controls.Contains(_network))
                return;
            _networkLoaded = true;
            _network.Items.Add("Searching the network...");
            var worker = new BackgroundWorker();
            // GetDataSources runs on the worker thread because enumerating the network can take a
            // while, and the UI stays responsive meanwhile.
            worker.DoWork += (s, e) => e.Result = SqlDataSourceEnumerator.Instance.GetDataSources();
            worker.RunWorkerCompleted += (s, e) =>
            {
                // The completion runs on the UI thread, but the dialog may already have been
                // closed by then.
                if (IsDisposed)
                    return;
                _network.Items.Clear();
                if (e.Error != null)
                {
                    _network.Items.Add("The network could not be searched: " + e.Error.Message);
                    return;
                }
                foreach (DataRow row in ((DataTable)e.Result).Rows)
                {
                    string instance = Convert.ToString(row["InstanceName"]);
                    // A default instance has an empty InstanceName and is shown by server name
                    // alone; otherwise both are joined, so ServerName DB1 with InstanceName SALES
                    // becomes DB1\SALES.
                    _network.Items.Add(string.IsNullOrEmpty(instance) ? Convert.ToString(row["ServerName"]) : row["ServerName"] + "\\" + instance);
                }
            };
            worker.RunWorkerAsync();
        }
    }
}
