using System.ComponentModel;
using System.Windows.Forms;
using Melretro.SQLdoctor.StandardClient.Properties;

namespace Melretro.SQLdoctor.StandardClient.Controls
{
    partial class ServerTree
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerTree));
            this.treeServers = new System.Windows.Forms.TreeView();
            this.menuTreeNodes = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuRemoveServer = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.worker = new System.ComponentModel.BackgroundWorker();
            this.workerBackgroundNodes = new System.ComponentModel.BackgroundWorker();
            this.addServerBanner = new Melretro.SQLdoctor.StandardClient.Controls.AddServerBanner();
            this.timerMinutes = new System.Windows.Forms.Timer(this.components);
            this.menuTreeNodes.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeServers
            // 
            this.treeServers.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeServers.ContextMenuStrip = this.menuTreeNodes;
            this.treeServers.HideSelection = false;
            this.treeServers.ImageIndex = 0;
            this.treeServers.ImageList = this.imageList;
            this.treeServers.Location = new System.Drawing.Point(0, 73);
            this.treeServers.Name = "treeServers";
            this.treeServers.SelectedImageIndex = 0;
            this.treeServers.Size = new System.Drawing.Size(150, 77);
            this.treeServers.TabIndex = 0;
            this.treeServers.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeServers_BeforeExpand);
            this.treeServers.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeServers_BeforeSelect);
            this.treeServers.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeServers_NodeMouseClick);
            // 
            // menuTreeNodes
            // 
            this.menuTreeNodes.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuRemoveServer});
            this.menuTreeNodes.Name = "menuServerNode";
            this.menuTreeNodes.Size = new System.Drawing.Size(153, 26);
            this.menuTreeNodes.Opening += new System.ComponentModel.CancelEventHandler(this.menuTreeNodes_Opening);
            // 
            // mnuRemoveServer
            // 
            this.mnuRemoveServer.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.server_delete_32;
            this.mnuRemoveServer.Name = "mnuRemoveServer";
            this.mnuRemoveServer.Size = new System.Drawing.Size(152, 22);
            this.mnuRemoveServer.Text = "Remove Server";
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.Add("DBaaSserver", global::Melretro.SQLdoctor.StandardClient.Properties.Resources.DBaaSserver);
            this.imageList.Images.SetKeyName(0, "Blank");
            this.imageList.Images.SetKeyName(1, "Server");
            this.imageList.Images.SetKeyName(2, "Recommendations");
            this.imageList.Images.SetKeyName(3, "BlockedObjects");
            this.imageList.Images.SetKeyName(4, "BlockedRecommendations");
            this.imageList.Images.SetKeyName(5, "GeneralSettings");
            this.imageList.Images.SetKeyName(6, "Filter");
            this.imageList.Images.SetKeyName(7, "Schedule");
            this.imageList.Images.SetKeyName(8, "Template");
            this.imageList.Images.SetKeyName(9, "History");
            this.imageList.Images.SetKeyName(10, "SQLdoctorStandard");
            this.imageList.Images.SetKeyName(11, "FolderClosed");
            this.imageList.Images.SetKeyName(12, "Sessions");
            this.imageList.Images.SetKeyName(13, "ActiveQueries");
            this.imageList.Images.SetKeyName(14, "Waits");
            this.imageList.Images.SetKeyName(15, "Database");
            this.imageList.Images.SetKeyName(16, "Table");
            this.imageList.Images.SetKeyName(17, "View");
            this.imageList.Images.SetKeyName(18, "StoredProcedure");
            this.imageList.Images.SetKeyName(19, "SQLDoctor");
            // 
            // worker
            // 
            this.worker.WorkerSupportsCancellation = true;
            this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.worker_DoWork);
            this.worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
            // 
            // workerBackgroundNodes
            // 
            this.workerBackgroundNodes.DoWork += new System.ComponentModel.DoWorkEventHandler(this.workerBackgroundNodes_DoWork);
            this.workerBackgroundNodes.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.workerBackgroundNodes_RunWorkerCompleted);
            // 
            // addServerBanner
            // 
            this.addServerBanner.BackColor = System.Drawing.Color.White;
            this.addServerBanner.Location = new System.Drawing.Point(3, 0);
            this.addServerBanner.Name = "addServerBanner";
            this.addServerBanner.Size = new System.Drawing.Size(226, 318);
            this.addServerBanner.TabIndex = 2;
            this.addServerBanner.AddServer += new System.EventHandler(this.addServerBanner_AddServer);
            // 
            // timerMinutes
            // 
            this.timerMinutes.Enabled = true;
            this.timerMinutes.Interval = 60000;
            this.timerMinutes.Tick += new System.EventHandler(this.timerMinutes_Tick);
            // 
            // ServerTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.addServerBanner);
            this.Controls.Add(this.treeServers);
            this.Name = "ServerTree";
            this.Size = new System.Drawing.Size(242, 457);
            this.Load += new System.EventHandler(this.ServerTree_Load);
            this.menuTreeNodes.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region designer generated variables
        private System.Windows.Forms.TreeView treeServers;
        private ImageList imageList;
        private BackgroundWorker worker;
        private BackgroundWorker workerBackgroundNodes;
        private AddServerBanner addServerBanner;
        private ContextMenuStrip menuTreeNodes;
        private ToolStripMenuItem mnuRemoveServer;

        #endregion
        private Timer timerMinutes;
		

    }
}
