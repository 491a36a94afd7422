namespace Melretro.SQLdoctor.StandardClient.Controls.ServerView
{
    partial class PerformanceMetricsChecklist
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
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.panelNetwork = new CheckListItemPanel();
            this.panelBlocking = new CheckListItemPanel();
            this.panelMemory = new CheckListItemPanel();
            this.panelCPU = new CheckListItemPanel();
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
            this.multiGradientPanel1.Location = new System.Drawing.Point(0, 199);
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
            // panelNetwork
            // 
            this.panelNetwork.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelNetwork.Description = NetworkText;
            this.panelNetwork.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelNetwork.ItemName = "Network Retransmits";
            this.panelNetwork.Location = new System.Drawing.Point(0, 98);
            this.panelNetwork.Name = "panelNetwork";
            this.panelNetwork.Size = new System.Drawing.Size(700, 22);
            this.panelNetwork.TabIndex = 8;
            this.panelNetwork.ThresholdLinkClicked += new CheckListItemPanel.LinkClickedHandler(this.panelNetwork_ThresholdLinkClicked);
            // 
            // panelBlocking
            // 
            this.panelBlocking.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelBlocking.Description = BlockingText;
            this.panelBlocking.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBlocking.ItemName = "Blocking Processes";
            this.panelBlocking.Location = new System.Drawing.Point(0, 76);
            this.panelBlocking.Name = "panelBlocking";
            this.panelBlocking.Size = new System.Drawing.Size(700, 22);
            this.panelBlocking.TabIndex = 7;
            this.panelBlocking.ThresholdLinkClicked += new CheckListItemPanel.LinkClickedHandler(this.panelBlocking_ThresholdLinkClicked);
            // 
            // panelMemory
            // 
            this.panelMemory.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelMemory.Description = MemoryText;
            this.panelMemory.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMemory.ItemName = "Memory Available";
            this.panelMemory.Location = new System.Drawing.Point(0, 54);
            this.panelMemory.Name = "panelMemory";
            this.panelMemory.Size = new System.Drawing.Size(700, 22);
            this.panelMemory.TabIndex = 6;
            this.panelMemory.ThresholdLinkClicked += new CheckListItemPanel.LinkClickedHandler(this.panelMemory_ThresholdLinkClicked);
            // 
            // panelCPU
            // 
            this.panelCPU.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelCPU.Description = CPU_Usage_Text;
            this.panelCPU.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCPU.ItemName = "CPU Usage";
            this.panelCPU.Location = new System.Drawing.Point(0, 32);
            this.panelCPU.Name = "panelCPU";
            this.panelCPU.Size = new System.Drawing.Size(700, 22);
            this.panelCPU.TabIndex = 5;
            this.panelCPU.ThresholdLinkClicked += new CheckListItemPanel.LinkClickedHandler(this.panelCPU_ThresholdLinkClicked);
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
            this.serverViewHeader1.HeaderImage = Melretro.SQLdoctor.StandardClient.Properties.Resources.ProcessorPerformance_32;
            this.serverViewHeader1.HeaderImageScaleSize = new System.Drawing.Size(24, 24);
            this.serverViewHeader1.HeaderPadding = new System.Windows.Forms.Padding(2);
            this.serverViewHeader1.HeaderText = "Performance Metrics";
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
            // PerformanceMetricsChecklist
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panelNetwork);
            this.Controls.Add(this.multiGradientPanel1);
            this.Controls.Add(this.panelBlocking);
            this.Controls.Add(this.panelMemory);
            this.Controls.Add(this.panelCPU);
            this.Controls.Add(this.serverViewHeader1);
            this.Name = "PerformanceMetricsChecklist";
            this.Size = new System.Drawing.Size(700, 200);
            this.ResumeLayout(false);
        }

        #endregion

        private Melretro.SQLdoctor.CommonGUI.Controls.Panels.MultiGradientPanel multiGradientPanel1;
        private CheckListItemPanel panelCPU;
        private CheckListItemPanel panelMemory;
        private CheckListItemPanel panelBlocking;
        private CheckListItemPanel panelNetwork;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerViewHeader serverViewHeader1;
    }
}
