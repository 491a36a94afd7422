/*
 * Tree node for one saved analysis result file, labelled with its start time. It has seven filter
 * group children that slice the recommendations by application, category, database, user, problem,
 * priority and host. The header comes in at construction. The full results are read from the file
 * on the first GetAnalysisResults call and then cached, and the filter children reach that cache
 * through BaseNode's walk up to the parent. The view object is static and shared by every result
 * node.
 */
using System.Windows.Forms;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient.Dialogs;
using Melretro.SQLdoctor.StandardClient.Views;
using System;
using System.Data.SqlClient;
using System.Threading;
using Melretro.SQLdoctor.Common.Helpers;
using BBS.TracerX;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes
{
    internal class AnalysisResultNode : BaseNode
    {
        private AnalysisResultsHeader _header;
        private string _file;
        /// <summary>
        /// Null until GetAnalysisResults loads the file; if loading yields null it stays null, so
        /// the next call tries the load again.
        /// </summary>
        private AnalysisResults _ar;

        public string Filename
        {
            get { return _file; }
        }

        public DateTime AnalysisStartTime
        {
            get { return _header.AnalysisStartTime; }
        }

        /// <summary>
        /// A per-instance lock, unlike the static view lock, so loading one result file does not
        /// hold up other result nodes.
        /// </summary>
        private object _lockResults = new object();
        private static object _viewLock = new object();
        private static AnalysisResultView _view = null;

        public AnalysisResultNode(string file, AnalysisResultsHeader header)
        {
            _header = header;
            _file = file;

            HasAnalysisResults = true;
            AutoExpand = true;

            // Shows the abbreviated month, the day without a leading zero, the four-digit year,
            // two spaces, then 12-hour time with seconds and the AM/PM marker, formatted by the
            // current culture.
            Text = _header.AnalysisStartTime.ToString("MMM d, yyyy  h:mm:ss tt");
            SetNodeImage(this, "Recommendations");

            // Each child stores only its filter kind and pulls the results from this node on
            // demand; the order of these adds is the order shown under the node.
            Nodes.Add(new AnalysisResultsFilteredGroupNode(FilterAnalysisResults.Application));
            Nodes.Add(new AnalysisResultsFilteredGroupNode(FilterAnalysisResults.Category));
            Nodes.Add(new AnalysisResultsFilteredGroupNode(FilterAnalysisResults.Database));
            Nodes.Add(new AnalysisResultsFilteredGroupNode(FilterAnalysisResults.User));
            Nodes.Add(new AnalysisResultsFilteredGroupNode(FilterAnalysisResults.Problem));
            Nodes.Add(new AnalysisResultsFilteredGroupNode(FilterAnalysisResults.Priority));
            Nodes.Add(new AnalysisResultsFilteredGroupNode(FilterAnalysisResults.Host));
        }

        public override BaseView GetView(bool create)
        {
            try
            {
                Monitor.Enter(_viewLock);
                
                if (_view == null)
                {
                    if (create) _view = new AnalysisResultView();
                }
            }
            finally
            {
                Monitor.Exit(_viewLock);
            }
            return _view;
        }
        
        public override string GetAnalysisResultFilename()
        {
            return _file;
        }

        internal override AnalysisResultsHeader GetAnalysisResultHeader()
        {
            return _header;
        }


        internal override Common.Recommendations.AnalysisResults GetAnalysisResults()
        {
            try
            {
                // Concurrent callers, such as background work on several filter children, share
                // one load instead of each reading the file.
                Monitor.Enter(_lockResults);
                if (null == _ar)
                {
                    _ar = Common.Recommendations.AnalysisResults.LoadFile(_file);
                }
            }
            finally
            {
                Monitor.Exit(_lockResults);
            }
            return _ar;
        }

        internal override void AddContextMenuItems(ToolStripItemCollection items)
        {
            base.AddContextMenuItems(items);
        }

        void OnSaveAs(object sender, EventArgs e)
        {
            using (InputStringDialog dlg = new InputStringDialog())
            {
                if (DialogResult.OK == dlg.ShowDialog())
                {
                    var ars = GetAnalysisResults();
                    // Copies the fields of _ar, which the GetAnalysisResults call just above has
                    // loaded, under the name the user typed; results that could not be loaded
                    // leave nothing to save.
                    if (ars == null)
                        return;
                    ars = new Common.Recommendations.AnalysisResults(dlg.TextInput,
                                                     _ar.StartTime,
                                                     _ar.CompleteTime,
                                                     _ar.Recommendations,
                                                              _ar.Exceptions,
                                                     _ar.AnalysisValues);
                    ars.Save();
                }
            }
        }
    }
}
