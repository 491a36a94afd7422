/*
 * Stacks a ServerViewHeader over a ServerExplorerResults grid and keeps the control's height, the
 * grid's visibility and its loading in step with the header's Expanded state. UpdateExpanded is
 * the single place that applies that state. Every setter that can change it calls UpdateExpanded,
 * and a header click calls it after the header has already toggled itself. The grid loads only
 * once an EngineProvider is set, so a tab can be built and expanded before its data source exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer
{
    /// <summary>
    /// A section of the server explorer: a header that expands it to the ServerExplorerResults grid of its category,
    /// which loads when the section is first shown.
    /// </summary>
    public class ServerExplorerTab : UserControl
    {
        private readonly ServerViewHeader _header = new ServerViewHeader { Dock = DockStyle.Top };
        private readonly ServerExplorerResults _results = new ServerExplorerResults { Dock = DockStyle.Fill };
        /// <summary>
        /// Height while expanded; when collapsed, the tab is only as tall as its header.
        /// </summary>
        private int _expandedHeight = 280;

        public ServerExplorerTab()
        {
            // The Fill grid is added before the Top header so the header docks first and the grid
            // takes the rest.
            Controls.Add(_results);
            Controls.Add(_header);
            _header.HeaderClicked += (s, e) => UpdateExpanded();
            // The header starts expanded, so a new tab is 280 pixels tall with its grid shown, but
            // nothing loads until an EngineProvider exists.
            UpdateExpanded();
        }

        public IProvideRealTimeEngine EngineProvider
        {
            get { return _results.EngineProvider; }
            set
            {
                _results.EngineProvider = value;
                // Setting the provider while the tab is expanded starts the load at once.
                UpdateExpanded();
            }
        }

        public RealTimeServerData RealTimeServerData
        {
            get { return _results.RealTimeServerData; }
            set { _results.RealTimeServerData = value; }
        }

        public string HeaderText
        {
            get { return _header.HeaderText; }
            // The same text names the section and titles the grid.
            set { _header.HeaderText = _results.Title = value; }
        }

        public Image HeaderImage
        {
            get { return _header.HeaderImage; }
            set { _header.HeaderImage = value; }
        }

        public Size HeaderImageScaleSize
        {
            get { return _header.HeaderImageScaleSize; }
            set { _header.HeaderImageScaleSize = value; }
        }

        public Padding HeaderPadding
        {
            get { return _header.HeaderPadding; }
            set { _header.HeaderPadding = value; }
        }

        public int HeaderHeight
        {
            get { return _header.Height; }
            set
            {
                _header.Height = value;
                UpdateExpanded();
            }
        }

        public int ExpandedHeight
        {
            get { return _expandedHeight; }
            set
            {
                _expandedHeight = value;
                UpdateExpanded();
            }
        }

        public bool ShowBorder
        {
            get { return _header.ShowBorder; }
            set { _header.ShowBorder = value; }
        }

        public bool Expandable
        {
            get { return _header.Expandable; }
            set { _header.Expandable = value; }
        }

        public bool Expanded
        {
            get { return _header.Expanded; }
            set
            {
                _header.Expanded = value;
                UpdateExpanded();
            }
        }

        private void UpdateExpanded()
        {
            _results.Visible = Expanded;
            Height = Expanded ? _expandedHeight : _header.Height;
            // Runs on every call while expanded with a provider, so re-expanding or changing
            // HeaderHeight or ExpandedHeight calls LoadData again.
            if (Expanded && EngineProvider != null)
                _results.LoadData();
        }
    }
}
