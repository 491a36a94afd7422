namespace Melretro.SQLdoctor.StandardClient.Controls.ServerView
{
    partial class DisasterRecoveryChecklist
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

        private void InitializeComponent()
        {
            this.multiGradientPanel1 = new Melretro.SQLdoctor.CommonGUI.Controls.Panels.MultiGradientPanel();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.panelSuspectPagesCheckList = new Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemPanel();
            this.panelLogBackupCheckList = new Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemPanel();
            this.panelFullBackupCheckList = new Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemPanel();
            this.serverViewHeader1 = new Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerViewHeader();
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
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // panelSuspectPagesCheckList
            // 
            this.panelSuspectPagesCheckList.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelSuspectPagesCheckList.Description = "{0} databases contain suspect pages";
            this.panelSuspectPagesCheckList.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSuspectPagesCheckList.ItemName = "Suspect Pages";
            this.panelSuspectPagesCheckList.Location = new System.Drawing.Point(0, 76);
            this.panelSuspectPagesCheckList.Name = "panelSuspectPagesCheckList";
            this.panelSuspectPagesCheckList.Size = new System.Drawing.Size(700, 22);
            this.panelSuspectPagesCheckList.TabIndex = 6;
            this.panelSuspectPagesCheckList.DataLinkClicked += new Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemPanel.LinkClickedHandler(this.panelSuspectPagesCheckList_DataLinkClicked);
            // 
            // panelLogBackupCheckList
            // 
            this.panelLogBackupCheckList.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelLogBackupCheckList.Description = "{0} databases have not had a log backup in  {1}";
            this.panelLogBackupCheckList.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLogBackupCheckList.ItemName = "Recent Log Backups";
            this.panelLogBackupCheckList.Location = new System.Drawing.Point(0, 54);
            this.panelLogBackupCheckList.Name = "panelLogBackupCheckList";
            this.panelLogBackupCheckList.Size = new System.Drawing.Size(700, 22);
            this.panelLogBackupCheckList.TabIndex = 5;
            this.panelLogBackupCheckList.DataLinkClicked += new Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemPanel.LinkClickedHandler(this.panelLogBackupCheckList_DataLinkClicked);
            this.panelLogBackupCheckList.ThresholdLinkClicked += new Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemPanel.LinkClickedHandler(this.panelLogBackupCheckList_ThresholdLinkClicked);
            // 
            // panelFullBackupCheckList
            // 
            this.panelFullBackupCheckList.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFullBackupCheckList.Description = "{0} databases have not had a full backup in {1}";
            this.panelFullBackupCheckList.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFullBackupCheckList.ItemName = "Recent Full Backups";
            this.panelFullBackupCheckList.Location = new System.Drawing.Point(0, 32);
            this.panelFullBackupCheckList.Name = "panelFullBackupCheckList";
            this.panelFullBackupCheckList.Size = new System.Drawing.Size(700, 22);
            this.panelFullBackupCheckList.TabIndex = 4;
            this.panelFullBackupCheckList.DataLinkClicked += new Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemPanel.LinkClickedHandler(this.panelFullBackupCheckList_DataLinkClicked);
            this.panelFullBackupCheckList.ThresholdLinkClicked += new Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemPanel.LinkClickedHandler(this.panelFullBackupCheckList_ThresholdLinkClicked);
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
            this.serverViewHeader1.HeaderImage = Melretro.SQLdoctor.StandardClient.Properties.Resources.DatabaseCheckOut_32;
            this.serverViewHeader1.HeaderImageScaleSize = new System.Drawing.Size(24, 24);
            this.serverViewHeader1.HeaderPadding = new System.Windows.Forms.Padding(2);
            this.serverViewHeader1.HeaderText = "Disaster Recovery";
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
            // DisasterRecoveryChecklist
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.multiGradientPanel1);
            this.Controls.Add(this.panelSuspectPagesCheckList);
            this.Controls.Add(this.panelLogBackupCheckList);
            this.Controls.Add(this.panelFullBackupCheckList);
            this.Controls.Add(this.serverViewHeader1);
            this.Name = "DisasterRecoveryChecklist";
            this.Size = new System.Drawing.Size(700, 160);
            this.ResumeLayout(false);
        }

        private Melretro.SQLdoctor.CommonGUI.Controls.Panels.MultiGradientPanel multiGradientPanel1;
        private Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemPanel panelFullBackupCheckList;
        private Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemPanel panelLogBackupCheckList;
        private Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemPanel panelSuspectPagesCheckList;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerViewHeader serverViewHeader1;
    }
}
