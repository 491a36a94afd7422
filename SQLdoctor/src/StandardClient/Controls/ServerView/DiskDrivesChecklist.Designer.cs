namespace Melretro.SQLdoctor.StandardClient.Controls.ServerView
{
    partial class DiskDrivesChecklist
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.multiGradientPanel1 = new Melretro.SQLdoctor.CommonGUI.Controls.Panels.MultiGradientPanel();
            this.panelLogSpace = new CheckListItemPanel();
            this.panelDatabaseSpace = new CheckListItemPanel();
            this.panelDiskSpace = new CheckListItemPanel();
            this.serverViewHeader1 = new Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerViewHeader();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // multiGradientPanel1
            // 
            this.multiGradientPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.multiGradientPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.multiGradientPanel1.GradientColors = new System.Drawing.Color[] {
                System.Drawing.Color.FromArgb(221, 226, 236),
                System.Drawing.Color.FromArgb(221, 226, 236),
                System.Drawing.Color.White};
            this.multiGradientPanel1.Location = new System.Drawing.Point(0, 159);
            this.multiGradientPanel1.Name = "multiGradientPanel1";
            this.multiGradientPanel1.Rotation = 0F;
            this.multiGradientPanel1.Size = new System.Drawing.Size(700, 1);
            this.multiGradientPanel1.TabIndex = 26;
            // 
            // panelLogSpace
            // 
            this.panelLogSpace.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelLogSpace.Description = "{0} databases are running low on log space";
            this.panelLogSpace.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLogSpace.ItemName = "Database Log Size";
            this.panelLogSpace.Location = new System.Drawing.Point(0, 76);
            this.panelLogSpace.Name = "panelLogSpace";
            this.panelLogSpace.Size = new System.Drawing.Size(700, 22);
            this.panelLogSpace.TabIndex = 6;
            this.panelLogSpace.Visible = false;
            this.panelLogSpace.DataLinkClicked += new CheckListItemPanel.LinkClickedHandler(this.panelLogSpace_DataLinkClicked);
            this.panelLogSpace.ThresholdLinkClicked += new CheckListItemPanel.LinkClickedHandler(this.panelLogSpace_ThresholdLinkClicked);
            // 
            // panelDatabaseSpace
            // 
            this.panelDatabaseSpace.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelDatabaseSpace.Description = "{0} databases are running low on space";
            this.panelDatabaseSpace.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDatabaseSpace.ItemName = "Database Size";
            this.panelDatabaseSpace.Location = new System.Drawing.Point(0, 54);
            this.panelDatabaseSpace.Name = "panelDatabaseSpace";
            this.panelDatabaseSpace.Size = new System.Drawing.Size(700, 22);
            this.panelDatabaseSpace.TabIndex = 5;
            this.panelDatabaseSpace.Visible = false;
            this.panelDatabaseSpace.DataLinkClicked += new CheckListItemPanel.LinkClickedHandler(this.panelDatabaseSpace_DataLinkClicked);
            this.panelDatabaseSpace.ThresholdLinkClicked += new CheckListItemPanel.LinkClickedHandler(this.panelDatabaseSpace_ThresholdLinkClicked);
            // 
            // panelDiskSpace
            // 
            this.panelDiskSpace.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelDiskSpace.Description = "{0} disks drives are running low on space";
            this.panelDiskSpace.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDiskSpace.ItemName = "Disk Space";
            this.panelDiskSpace.Location = new System.Drawing.Point(0, 32);
            this.panelDiskSpace.Name = "panelDiskSpace";
            this.panelDiskSpace.Size = new System.Drawing.Size(700, 22);
            this.panelDiskSpace.TabIndex = 4;
            this.panelDiskSpace.DataLinkClicked += new CheckListItemPanel.LinkClickedHandler(this.panelDiskSpace_DataLinkClicked);
            this.panelDiskSpace.ThresholdLinkClicked += new CheckListItemPanel.LinkClickedHandler(this.panelDiskSpace_ThresholdLinkClicked);
            // 
            // serverViewHeader1
            // 
            this.serverViewHeader1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.serverViewHeader1.Dock = System.Windows.Forms.DockStyle.Top;
            this.serverViewHeader1.Expandable = true;
            this.serverViewHeader1.Expanded = true;
            this.serverViewHeader1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.serverViewHeader1.ForeColor = System.Drawing.Color.FromArgb(111, 125, 149);
            this.serverViewHeader1.HeaderDescriptionText = "";
            this.serverViewHeader1.HeaderImage = Melretro.SQLdoctor.StandardClient.Properties.Resources.HardDrivePerformance_32;
            this.serverViewHeader1.HeaderImageScaleSize = new System.Drawing.Size(24, 24);
            this.serverViewHeader1.HeaderPadding = new System.Windows.Forms.Padding(2);
            this.serverViewHeader1.HeaderText = "Drives / Storage";
            this.serverViewHeader1.Loading = false;
            this.serverViewHeader1.Location = new System.Drawing.Point(0, 0);
            this.serverViewHeader1.Margin = new System.Windows.Forms.Padding(0);
            this.serverViewHeader1.MinimumSize = new System.Drawing.Size(48, 0);
            this.serverViewHeader1.Name = "serverViewHeader1";
            this.serverViewHeader1.ShowBorder = false;
            this.serverViewHeader1.Size = new System.Drawing.Size(700, 32);
            this.serverViewHeader1.TabIndex = 27;
            this.serverViewHeader1.HeaderClicked += new System.EventHandler(this.serverViewHeader1_HeaderClicked);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // DiskDrivesChecklist
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.multiGradientPanel1);
            this.Controls.Add(this.panelLogSpace);
            this.Controls.Add(this.panelDatabaseSpace);
            this.Controls.Add(this.panelDiskSpace);
            this.Controls.Add(this.serverViewHeader1);
            this.Name = "DiskDrivesChecklist";
            this.Size = new System.Drawing.Size(700, 160);
            this.ResumeLayout(false);

        }

        #endregion

        private Melretro.SQLdoctor.CommonGUI.Controls.Panels.MultiGradientPanel multiGradientPanel1;
        private CheckListItemPanel panelDiskSpace;
        private CheckListItemPanel panelDatabaseSpace;
        private CheckListItemPanel panelLogSpace;
        private Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerViewHeader serverViewHeader1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
    }
}
