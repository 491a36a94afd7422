/*
 * Shows on a dashboard card the start time, recommendation count and highest priority of one
 * server's newest analysis. Setting ServerConfiguration loads the newest stored result for its
 * instance. AddAnalysisResult and RemoveAnalysisResult then keep the displayed file and header
 * current as results arrive or are deleted, each one redrawing the text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Recommendations;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerGroup
{
    /// <summary>
    /// The summary of a server's most recent analysis on its dashboard card: when it ran, how many
    /// recommendations it made and their highest priority.
    /// </summary>
    public class AnalysisSummary : UserControl
    {
        private readonly Label _text = new Label { Dock = DockStyle.Fill, Font = new Font("Arial", 9F), Padding = new Padding(6) };
        private ServerConfiguration _serverConfiguration;
        private string _file;
        private AnalysisResultsHeader _header;

        public AnalysisSummary()
        {
            Controls.Add(_text);
            ShowSummary();
        }

        public ServerConfiguration ServerConfiguration
        {
            get { return _serverConfiguration; }
            set
            {
                _serverConfiguration = value;
                // With no configuration an empty pair is used, which leaves both file and header
                // null and the no-analysis text shown.
                Wintellect.PowerCollections.Pair<string, AnalysisResultsHeader> recent = value == null
                    ? new Wintellect.PowerCollections.Pair<string, AnalysisResultsHeader>()
                    : AnalysisResults.GetMostRecent(value.InstanceName);
                _file = recent.First;
                _header = recent.Second;
                ShowSummary();
            }
        }

        internal void AddAnalysisResult(string instance, string file, AnalysisResultsHeader header)
        {
            // Ignores a null header and any result that started earlier than the one shown. A
            // result with an equal start time replaces it.
            if (header == null || (_header != null && _header.AnalysisStartTime > header.AnalysisStartTime))
                return;
            _file = file;
            _header = header;
            ShowSummary();
        }

        internal void RemoveAnalysisResult(string instance, string file)
        {
            // Only removing the file on display has an effect, and the names are compared without
            // regard to case. Afterwards the card shows the no-analysis text until another result
            // is added.
            if (!string.Equals(file, _file, StringComparison.OrdinalIgnoreCase))
                return;
            _file = null;
            _header = null;
            ShowSummary();
        }

        private void ShowSummary()
        {
            // {0:g} prints the short date and time, and {2:0} rounds the priority, so 72.6 shows
            // as 73.
            _text.Text = _header == null
                             ? "No analysis has been performed on this server."
                             : string.Format("Most recent analysis: {0:g}\n\nRecommendations: {1}\nHighest priority: {2:0}",
                                             _header.AnalysisStartTime, _header.RecommendationCount, _header.HighestPriority);
        }
    }
}
