/*
 * Groups analysis results in the server tree by time. A node covers either a single day of the
 * current week or a whole calendar month, chosen from the date passed to the constructor. Results
 * are added as AnalysisResultNode children, kept newest first and with no duplicate file names.
 * Add, show and remove requests go to those children or to the parent's view, since this node has
 * no view of its own. CompareTo orders sibling groups so that day nodes come before month nodes,
 * each newest first.
 */
using System;
namespace Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes
{
    using Melretro.SQLdoctor.Common.Recommendations;
    using Melretro.SQLdoctor.StandardClient.Views;
    using System.Windows.Forms;
    using System.Collections.Generic;

    /// <summary>
	/// Summary description for AnalysisResultsGroupRangeNode.
	/// </summary>
	public class AnalysisResultsGroupRangeNode : BaseNode,IComparable
    {
        #region fields

        /// <summary>
        /// Set only by SetDayRange; it decides both the sort order in CompareTo and which dates
        /// IsWithinRange accepts.
        /// </summary>
        private bool _dayRange = false;

        internal bool IsDayRange
        {
            get
            {
                return this._dayRange;
            }
        }

        private DateTime _from = DateTime.MinValue;
        private DateTime _to = DateTime.MaxValue;

        private static object _viewLock = new object();

        #endregion

        #region constructors


        public AnalysisResultsGroupRangeNode(DateTime dateTime)
            : base()
        {
            this.HasAnalysisResults = true;
            this.SetDateRange(dateTime);
            this.IsBackgroundWorkNeeded = false;
            this.Text = this.GetLabelText();

            BaseNode.SetNodeImage(this, "FolderClosed");
        }

        #endregion

        #region methods(static)

        /// <summary>
        /// True when the date is today or an earlier day of the current week back to Sunday, since
        /// DayOfWeek counts Sunday as zero. On a Wednesday (3) the loop checks Tuesday, Monday and
        /// Sunday; on a Sunday only today matches. Time of day is ignored.
        /// </summary>
        internal static bool IsInDayRange(DateTime dateTime)
        {
            DateTime now = DateTime.Now;
            if (dateTime.Date == now.Date) return true;

            int n = (int)now.DayOfWeek;
            while (n-- > 0)
            {
                now = now.AddDays(-1);
                if (dateTime.Date == now.Date)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region methods(private)

        private void SetDateRange(DateTime dateTime)
        {
            if (IsInDayRange(dateTime))
            {
                this.SetDayRange(dateTime);
            }
            else
            {
                // Dates outside the current week get a whole calendar month: 15 March gives 1
                // March 00:00:00.000 to 31 March 23:59:59.999, the month end found by adding a
                // month and stepping back one millisecond.
                this._from = new DateTime(dateTime.Year, dateTime.Month, 1, 0, 0, 0, 0);
                this._to = this._from.AddMonths(1).AddMilliseconds(-1);
            }
        }

        private void SetDayRange(DateTime dt)
        {
            this._dayRange = true;
            this._from = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, 0);
            this._to = new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59, 999);
        }

        #endregion

        #region methods(public)

        public override BaseView GetView(bool create)
        {
            BaseNode parent = this.Parent as BaseNode;
            if (parent != null)
            {
                return parent.GetView(create);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The label is worked out once, from the constructor, against the clock at that moment. A
        /// day range for today reads Today, an earlier day reads its weekday name, and anything
        /// else reads as month and year.
        /// </summary>
        private string GetLabelText()
        {
            DateTime now = DateTime.Now;
            if (this._from.Date == now.Date && this._to.Date == now.Date)
            {
                return "Today";
            }

            int n = (int)now.DayOfWeek;
            while (n-- >= 0)
            {
                now = now.AddDays(-1);
                if (this._from.Date == now.Date && this._to.Date == now.Date)
                {
                    return now.ToString("dddd");
                }
            }

            return this._from.ToString("MMMM yyyy");
        }


        public bool IsWithinRange(DateTime dt)
        {
            // A date in the current week only matches day nodes. So on a Wednesday a Monday result
            // never lands in the month node, even though that month covers Monday.
            if (this.IsDayRange != IsInDayRange(dt))
            {
                return false;
            }
            else
            {
                return dt >= this._from && dt <= this._to;
            }
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Day nodes sort before month nodes; within the same kind the later start comes first
        /// because the comparison is negated. Anything that is not a range node sorts after this
        /// one.
        /// </summary>
        public int CompareTo(object obj)
        {
            AnalysisResultsGroupRangeNode other = obj as AnalysisResultsGroupRangeNode;
            if (other == null) return -1;

            if (other._dayRange && !this._dayRange) return 1;
            if (!other._dayRange && this._dayRange) return -1;

            return _from.CompareTo(other._from) * -1;
        }

        #endregion
 
        #region Node methods
        internal override void AddAnalysisResult(string instance, string file, AnalysisResultsHeader header)
        {
            // GetView(false) never creates a view. If the parent's view already exists it is told
            // about the result, even when the tree already holds that file.
            BaseView view = this.GetView(false);
            if (view != null)
            {
                view.AddAnalysisResult(instance, file, header);
            }

            AnalysisResultNode resultNode;
            int index =-1;
            // One pass both rejects a file already present, compared case-insensitively, and finds
            // the first child with an earlier start time. Inserting there keeps children newest
            // first: with children starting at 10:00 and 08:00, a new 09:00 result goes in at
            // index 1, and with no earlier child it goes at the end.
            for (int i = 0; i < this.Nodes.Count; i++)
            {
                resultNode = this.Nodes[i] as AnalysisResultNode;
                if (resultNode != null)
                {
                    if (String.Compare(resultNode.Filename, file, true) == 0)
                    {
                        return;
                    }

                    if (index < 0 && header.AnalysisStartTime > resultNode.AnalysisStartTime)
                    {
                        index = i;
                    }
                }
            }

            this.Nodes.Insert((index>=0)?index:this.Nodes.Count, new AnalysisResultNode(file, header));
        }
        internal override void ShowAnalysisResult(string instance, string file, AnalysisResultsHeader header, FilterAnalysisResults filter, string filterValue)
        {
            foreach (System.Windows.Forms.TreeNode n in this.Nodes)
            {
                AnalysisResultNode resultNode = n as AnalysisResultNode;
                if (resultNode != null && String.Compare(resultNode.Filename, file, true) == 0)
                {
                    // Without a filter the matching child is selected, with this node expanded
                    // first so the child is visible; with a filter the matching child handles the
                    // request itself.
                    if (filter == FilterAnalysisResults.None)
                    {
                        if (!this.IsExpanded) this.Expand();
                        resultNode.TreeView.SelectedNode = n;
                        break;
                    }
                    else
                    {
                        resultNode.ShowAnalysisResult(instance, file, header, filter, filterValue);
                    }
                }
            }
        }

        internal override void RemoveAnalysisResult(string instance, string file)
        {
            foreach (System.Windows.Forms.TreeNode n in this.Nodes)
            {
                AnalysisResultNode resultNode = n as AnalysisResultNode;
                if (resultNode != null && String.Compare(resultNode.Filename, file, true) == 0)
                {
                    // The removal is followed at once by break, so the foreach does not keep
                    // enumerating the changed collection.
                    this.Nodes.Remove(n);
                    break;
                }
            }
            base.RemoveAnalysisResult(instance, file);
        }

        internal override bool IsChildInstanceView(InstanceView v, string instance, object data)
        {
            // Only the filtered results view counts as belonging to this node.
            return InstanceView.FilteredResults == v;
        }

        #endregion
    }
}
