/*
 * Edits one ServerConfiguration in three tabs: login and server kind, blocked recommendations in a
 * grid, and blocked databases in a list. The constructor copies the configuration's values into
 * controls and working lists, and edits, including Unblock, change only those copies. Save, run
 * from OK, writes them all back into the configuration and persists CommonSettings.Default, so
 * Cancel leaves the configuration untouched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Resources;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.StandardClient.Controls.SettingsTabs;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// A server's settings: general (the login and what kind of server it is), the recommendations and the
    /// databases that its analyses leave out. OK saves them.
    /// </summary>
    public class ServerSettingsDialog : Form
    {
        /// <summary>
        /// The values are used as tab indexes, so their order must match the order of the AddPage
        /// calls in the constructor: General 0, BlockedRecommendations 1, BlockedDatabases 2.
        /// </summary>
        public enum Page
        {
            General,
            BlockedRecommendations,
            BlockedDatabases,
        }

        /// <summary>A blocked recommendation as a row of the grid.</summary>
        public class BlockedRecommendation
        {
            public string ID { get; set; }
            public string Description { get; set; }
        }

        private readonly ServerConfiguration _server;
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly TextBox _user = new TextBox { Width = 220 };
        private readonly TextBox _password = new TextBox { Width = 220, UseSystemPasswordChar = true };
        private readonly CheckBox _production = new CheckBox { Text = "Production Server", AutoSize = true };
        private readonly CheckBox _oltp = new CheckBox { Text = "Online Transaction Processing (OLTP)", AutoSize = true };
        private readonly UltraGrid _recommendations = new UltraGrid { Dock = DockStyle.Fill };
        private readonly ListBox _databases = new ListBox { Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false };
        /// <summary>
        /// Working copy bound to the grid; Unblock removes from it, and Save turns what is left
        /// back into IDs.
        /// </summary>
        private readonly List<BlockedRecommendation> _blocked;

        public ServerSettingsDialog(ServerConfiguration server, Page page)
        {
            _server = server;
            Text = "Settings - " + server.InstanceName;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(480, 360);

            _user.Text = server.ConnectionInfo.UserName;
            // With integrated security the login boxes cannot be edited, and Save leaves the
            // stored user name and password as they were.
            _user.Enabled = _password.Enabled = !server.ConnectionInfo.UseIntegratedSecurity;
            _password.Text = server.ConnectionInfo.Password;
            _production.Checked = server.IsProductionServer;
            _oltp.Checked = server.IsTransactionServer;
            var general = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10) };
            general.Controls.Add(new Label { Text = "Server: " + server.InstanceName, AutoSize = true }, 0, 0);
            general.SetColumnSpan(general.GetControlFromPosition(0, 0), 2);
            general.Controls.Add(new Label { Text = "User name:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            general.Controls.Add(_user, 1, 1);
            general.Controls.Add(new Label { Text = "Password:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
            general.Controls.Add(_password, 1, 2);
            general.Controls.Add(_production, 1, 3);
            general.Controls.Add(_oltp, 1, 4);
            AddPage("General", general);

            // Each blocked ID gets a row whose description is looked up from the resources.
            _blocked = server.BlockedRecommendations.Select(id => new BlockedRecommendation { ID = id, Description = SQLdoctorResources.GetDescription(id) }).ToList();
            _recommendations.DisplayLayout.Override.SelectTypeRow = SelectType.Extended;
            _recommendations.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            _recommendations.EndInit();
            _recommendations.DataSource = _blocked;
            // Bands exist only once a data source is bound, so the ID column, generated from the
            // ID property, can be configured only after the DataSource line.
            if (_recommendations.DisplayLayout.Bands.Count > 0)
            {
                UltraGridColumn id = _recommendations.DisplayLayout.Bands[0].Columns["ID"];
                id.SortComparer = new RecommendationIdSortComparer();
                id.SortIndicator = SortIndicator.Ascending;
            }
            // The handler given here becomes the Unblock button under the grid; the databases page
            // gets its own handler, and General gets none.
            AddPage("Blocked Recommendations", _recommendations, (s, e) => Unblock());

            _databases.Items.AddRange(server.BlockedDatabases.Cast<object>().ToArray());
            AddPage("Blocked Databases", _databases, (s, e) =>
            {
                // The selection is copied first because removing items changes SelectedItems
                // during the loop.
                foreach (object db in _databases.SelectedItems.Cast<object>().ToList())
                    _databases.Items.Remove(db);
            });
            _tabs.SelectedIndex = (int)page;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK" };
            // OK has no preset DialogResult, so Save runs before setting the result closes the
            // form.
            ok.Click += (s, e) => { Save(); DialogResult = DialogResult.OK; };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(_tabs);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void AddPage(string text, Control content, EventHandler unblock = null)
        {
            var page = new TabPage(text);
            page.Controls.Add(content);
            // Only pages given a handler get an Unblock button, docked below the content.
            if (unblock != null)
            {
                var button = new Button { Text = "Unblock", Dock = DockStyle.Bottom };
                button.Click += unblock;
                page.Controls.Add(button);
            }
            _tabs.TabPages.Add(page);
        }

        private void Unblock()
        {
            // The rows are copied before removal. row.ListObject is the same object held in
            // _blocked, and since BlockedRecommendation does not override Equals, List.Remove
            // matches it by reference.
            foreach (UltraGridRow row in _recommendations.Selected.Rows.ToList())
                _blocked.Remove((BlockedRecommendation)row.ListObject);
            // A plain List raises no change events, so the grid is rebound to a new list to show
            // the removals, while _blocked keeps the same objects.
            _recommendations.DataSource = new List<BlockedRecommendation>(_blocked);
        }

        private void Save()
        {
            if (!_server.ConnectionInfo.UseIntegratedSecurity)
            {
                _server.ConnectionInfo.UserName = _user.Text;
                _server.ConnectionInfo.Password = _password.Text;
            }
            _server.IsProductionServer = _production.Checked;
            _server.IsTransactionServer = _oltp.Checked;
            // The recommendations and databases are replaced as a whole by what remains in the
            // working copies.
            _server.BlockedRecommendations = _blocked.Select(b => b.ID).ToList();
            _server.BlockedDatabases = _databases.Items.Cast<string>().ToList();
            CommonSettings.Default.Save();
        }
    }
}
