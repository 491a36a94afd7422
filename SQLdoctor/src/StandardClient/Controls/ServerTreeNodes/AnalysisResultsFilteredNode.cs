/*
 * Leaf tree node for one filter value and its recommendation count, shown as "value (count)". It
 * takes its view from the parent and reports its key as the filter value that views read through
 * GetAnalysisResultFilterValue.
 */
using System.Windows.Forms;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient.Views;
using BBS.TracerX;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes
{
    public class AnalysisResultsFilteredNode : BaseNode
    {
        public string Key { get; private set; }

        public int Count { get; private set; }

        public AnalysisResultsFilteredNode(string key, int count)
        {
            Key = key;
            Count = count;
            IsBackgroundWorkNeeded = false;

            Text = string.Format("{0} ({1})", key, count);
            SetNodeImage(this, "Filter");
        }

        public override BaseView GetView(bool create)
        {
            return GetParentView(create);
        }

        internal override void ShowInstanceView(InstanceView v, string instance, object data)
        {
            base.ShowInstanceView(v, instance, data);
        }

        internal override string GetAnalysisResultFilterValue()
        {
            return Key;
        }

        /// <summary>
        /// Selects this node when the requested filter value matches the key, ignoring case; the
        /// parent group has already checked the filter kind.
        /// </summary>
        internal override void ShowAnalysisResult(string instance, string file, AnalysisResultsHeader header, FilterAnalysisResults filter, string filterValue)
        {
            if (0 == string.Compare(filterValue, Key, true))
            {
                TreeView.SelectedNode = this;
            }
        }
    }
}
