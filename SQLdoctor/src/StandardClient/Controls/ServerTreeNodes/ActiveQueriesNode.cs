/*
 * Tree node that selects itself when asked to show the query plan statistics view. All instances
 * share one ActiveQueriesView, which is created only on the first GetView(true) call and guarded
 * by a static lock.
 */
using System.Threading;
using Melretro.SQLdoctor.StandardClient.Views;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes
{
    public class ActiveQueriesNode : BaseNode
    {
        /// <summary>
        /// Both fields are static, so every instance of this node hands out the same view object,
        /// and the lock keeps two callers from each building one.
        /// </summary>
        private static object _viewLock = new object();
        private static ActiveQueriesView _view = null;

        public ActiveQueriesNode()
        {
            Text = "Query Plan Stats";
            SetNodeImage(this, "ActiveQueries");
        }

        public override BaseView GetView(bool create)
        {
            try
            {
                Monitor.Enter(_viewLock);

                if (_view == null)
                {
                    if (create) _view = new ActiveQueriesView();
                }
            }
            finally
            {
                Monitor.Exit(_viewLock);
            }
            return _view;
        }
        
        internal override void ShowInstanceView(InstanceView v, string instance, object data)
        {
            if (v == InstanceView.QueryPlanStats)
            {
                TreeView.SelectedNode = this;
            }
        }
    }
}
