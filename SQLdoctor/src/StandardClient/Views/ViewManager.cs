/*
 * Switches which view fills this control. A tree node, or null for the welcome page, is turned
 * into its view. Every other visible view is asked to hide and can veto the switch. The target
 * view is added once as a fill-docked child, asked whether it may show, then shown and brought to
 * the front. The welcome view is created lazily, and its AddServer event is re-raised with this
 * control as sender. Help and refresh requests go to the visible view.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes;
using Melretro.SQLdoctor.StandardClient.Controls.Content;
using Melretro.SQLdoctor.StandardClient.Properties;

namespace Melretro.SQLdoctor.StandardClient.Views
{
    public class ViewManager : UserControl
    {
        public event EventHandler AddServer;

        private WelcomeView _welcomeView = null;

        public ViewManager()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null node shows the welcome view. Otherwise the node's view is shown and only then
        /// told its active node. If GetView returns null, all views are hidden and true is
        /// returned.
        /// </summary>
        internal bool ShowView(BaseNode n)
        {
            if (n == null)
            { return ShowWelcomeView(); }

            BaseView v = n.GetView(true);

            if (!ShowView(v))
            { return false; }

            if (v != null)
            { v.SetActiveNode(n); }

            return true;
        }

        /// <summary>
        /// Returns false at the first view that refuses to hide, or if the target refuses to show.
        /// Views hidden before a refusal stay hidden.
        /// </summary>
        private bool ShowView(BaseView v)
        {
            // Hide the other views first
            foreach (Control ctlView in Controls)
            {
                BaseView vview = ctlView as BaseView;

                if (vview != null && vview.Visible && vview != v)
                {
                    if (!vview.ViewBeforeHide())
                    { return false; }

                    vview.ViewHide();
                }
            }

            // If no view is being shown then were done already
            if (v == null)
            { return true; }

            // The view is added before ViewBeforeShow, so it stays a child even if it then refuses
            // to show.
            AddViewControl(v);

            // Show the view
            if (!v.ViewBeforeShow())
            { return false; }

            v.ViewShow();
            v.BringToFront();
            return true;
        }

        private bool ShowWelcomeView()
        {
            // Created once and kept, so the AddServer handler is attached only once.
            if (_welcomeView == null)
            {
                _welcomeView = new WelcomeView();
                AddViewControl(_welcomeView);

                _welcomeView.AddServer += new EventHandler(_welcomeView_AddServer);
            }

            return ShowView(_welcomeView);
        }

        private void _welcomeView_AddServer(object sender, EventArgs e)
        {
            // The null check avoids raising the event when nothing has subscribed.
            if (AddServer != null)
            { AddServer(this, e); }
        }

        private void AddViewControl(BaseView v)
        {
            if (v == null)
            { return; }

            // Without this check, showing a view again would add it to Controls a second time.
            if (Controls.Contains(v))
            { return; }

            Controls.Add(v);
            v.Dock = DockStyle.Fill;
        }

        internal void ShowHelpForActiveView()
        {
            // ShowHelp is called on every visible BaseView, not just the first one found.
            foreach (Control c in Controls)
            {
                BaseView v = c as BaseView;

                if (v != null && v.Visible)
                {
                    v.ShowHelp();
                }
            }
        }

        /// <summary>
        /// Returns the first visible view's RefreshView result, or false when no view is visible.
        /// </summary>
        internal bool RefreshActiveView()
        {
            foreach (Control c in Controls)
            {
                BaseView vView = c as BaseView;

                if (vView != null && vView.Visible)
                {
                    return vView.RefreshView();
                }
            }

            return false;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ViewManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "ViewManager";
            this.Size = new System.Drawing.Size(194, 149);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
