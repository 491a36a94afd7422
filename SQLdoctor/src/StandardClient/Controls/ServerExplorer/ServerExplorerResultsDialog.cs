/*
 * Puts one ServerExplorerResults grid in a 700 by 450 window centred on its owner. Its properties
 * pass straight through to the grid, so Title, RealTimeServerData and EngineProvider must be set
 * before the window is shown.
 */
using System.Drawing;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer
{
    /// <summary>
    /// A server explorer category in a window of its own, loaded when it opens.
    /// </summary>
    public class ServerExplorerResultsDialog : Form
    {
        /// <summary>
        /// The new-window button is hidden so the grid in this window does not offer another one.
        /// </summary>
        private readonly ServerExplorerResults _results = new ServerExplorerResults { Dock = DockStyle.Fill, ShowNewWindowButton = false };

        public ServerExplorerResultsDialog()
        {
            ClientSize = new Size(700, 450);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Controls.Add(_results);
            // Loading waits for Shown, so it starts only once the window is on screen and the
            // caller has set the pass-through properties.
            Shown += (s, e) => _results.LoadData();
        }

        public string Title
        {
            get { return Text; }
            // Sets both the window caption and the grid's title.
            set { Text = _results.Title = value; }
        }

        public RealTimeServerData RealTimeServerData
        {
            get { return _results.RealTimeServerData; }
            set { _results.RealTimeServerData = value; }
        }

        public IProvideRealTimeEngine EngineProvider
        {
            get { return _results.EngineProvider; }
            set { _results.EngineProvider = value; }
        }
    }
}
