using System;
using Melretro.SQLdoctor.StandardClient.Views;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes
{
    /// <summary>
    /// A server's live view (Sessions, Waits): one view for all servers, shown for the selected one; the node is
    /// selected by ShowInstanceView with its InstanceView.
    /// </summary>
    public class LiveViewNode<TView> : BaseNode where TView : BaseView, new()
    {
        private static readonly object ViewLock = new object();
        private static TView _view;
        private readonly InstanceView _instanceView;

        internal LiveViewNode(string text, string image, InstanceView instanceView)
        {
            _instanceView = instanceView;
            Text = text;
            SetNodeImage(this, image);
        }

        public override BaseView GetView(bool create)
        {
            lock (ViewLock)
            {
                if (_view == null && create)
                    _view = new TView();
                return _view;
            }
        }

        internal override void ShowInstanceView(InstanceView v, string instance, object data)
        {
            if (v == _instanceView && string.Equals(GetInstanceName(), instance, StringComparison.OrdinalIgnoreCase))
                TreeView.SelectedNode = this;
        }
    }
}
