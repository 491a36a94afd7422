namespace Melretro.SQLdoctor.StandardClient.Controls.ServerView
{
    partial class SQLJobsChecklist
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.multiGradientPanel1 = new Melretro.SQLdoctor.CommonGUI.Controls.Panels.MultiGradientPanel();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.panelFailedJobs = new SQLdoctor.StandardClient.Controls.ServerView.CheckListItemPanel();
            this.panelLongJobs = new SQLdoctor.StandardClient.Controls.ServerView.CheckListItemPanel();
            this.serverViewHeader1 = new SQLdoctor.StandardClient.Controls.ServerExplorer.ServerViewHeader();
            this.SuspendLayout();
            // 
            // multiGradientPanel1
            // 
            this.multiGradientPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.multiGradientPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.multiGradientPanel1.GradientColors = new System.Drawing.Color[] {
        System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(226)))), ((int)(((byte)(236))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(226)))), ((int)(((byte)(236))))),
        System.Drawing.Color.White};
            this.multiGradientPanel1.Location = new System.Drawing.Point(0, 119);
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
            // panelFailedJobs
            // 
            this.panelFailedJobs.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFailedJobs.Description = "{0} jobs have failed in the past {1}";
            this.panelFailedJobs.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFailedJobs.ItemName = "Failed Jobs";
            this.panelFailedJobs.Location = new System.Drawing.Point(0, 54);
            this.panelFailedJobs.Name = "panelFailedJobs";
            this.panelFailedJobs.Size = new System.Drawing.Size(700, 22);
            this.panelFailedJobs.TabIndex = 4;
            this.panelFailedJobs.DataLinkClicked += new CheckListItemPanel.LinkClickedHandler(this.panelFailedJobs_DataLinkClicked);
            this.panelFailedJobs.ThresholdLinkClicked += new CheckListItemPanel.LinkClickedHandler(this.panelFailedJobs_ThresholdLinkClicked);
            // 
            // panelLongJobs
            // 
            this.panelLongJobs.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelLongJobs.Description = "{0} jobs have been running longer than {1}";
            this.panelLongJobs.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLongJobs.ItemName = "Long Running Jobs";
            this.panelLongJobs.Location = new System.Drawing.Point(0, 32);
            this.panelLongJobs.Name = "panelLongJobs";
            this.panelLongJobs.Size = new System.Drawing.Size(700, 22);
            this.panelLongJobs.TabIndex = 3;
            this.panelLongJobs.DataLinkClicked += new CheckListItemPanel.LinkClickedHandler(this._panelLongJobs_DataLinkClicked);
            // 
            // serverViewHeader1
            // 
            this.serverViewHeader1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.serverViewHeader1.Dock = System.Windows.Forms.DockStyle.Top;
            this.serverViewHeader1.Expandable = true;
            this.serverViewHeader1.Expanded = true;
            this.serverViewHeader1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.serverViewHeader1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(125)))), ((int)(((byte)(149)))));
            this.serverViewHeader1.HeaderDescriptionText = "";
            this.serverViewHeader1.HeaderImage = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.LongJob_32;
            this.serverViewHeader1.HeaderImageScaleSize = new System.Drawing.Size(24, 24);
            this.serverViewHeader1.HeaderPadding = new System.Windows.Forms.Padding(2);
            this.serverViewHeader1.HeaderText = "SQL Agent Jobs";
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
            // SQLJobsChecklist
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.multiGradientPanel1);
            this.Controls.Add(this.panelFailedJobs);
            this.Controls.Add(this.panelLongJobs);
            this.Controls.Add(this.serverViewHeader1);
            this.Name = "SQLJobsChecklist";
            this.Size = new System.Drawing.Size(700, 120);
            this.ResumeLayout(false);

        }

        #endregion

        private CheckListItemPanel panelLongJobs;
        private CheckListItemPanel panelFailedJobs;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private SQLdoctor.StandardClient.Controls.ServerExplorer.ServerViewHeader serverViewHeader1;
        private Melretro.SQLdoctor.CommonGUI.Controls.Panels.MultiGradientPanel multiGradientPanel1;
    }
}
