namespace Melretro.SQLdoctor.StandardClient.Controls.ServerGroup {
    public class ServerThumbnail : IndexCardPanel {
        private System.ComponentModel.IContainer components = null;

        private Melretro.SQLdoctor.Common.Configuration.ServerConfiguration _sc;
        public Melretro.SQLdoctor.Common.Configuration.ServerConfiguration ServerConfiguration {
            get { return _sc; }
            set {
                _sc = value;
                ServerChanged();
            }
        }

        private void ServerChanged() {
            analysisSummary.ServerConfiguration = _sc;
            Title = _sc != null ? _sc.InstanceName : string.Empty;
            lblInstance.Text = Title;
           
            if (_sc != null && _sc.IsCloudServer)
                picServerOverview.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.DBaaSserver_32; 
            else
                picServerOverview.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.server_32;
        }

        public ServerThumbnail()
        {
            InitializeComponent();
        }

        private void lblInstance_Click(object sender, System.EventArgs e) {
            if ( _sc != null ) { MainForm.ShowInstanceView( InstanceView.Overview, _sc.InstanceName, null ); }
        }

        private void picServerOverview_Click(object sender, System.EventArgs e) {
            if ( _sc != null ) { MainForm.ShowInstanceView( InstanceView.Overview, _sc.InstanceName, null ); }
        }

        private void picAnalysisResults_Click(object sender, System.EventArgs e) {
            if ( _sc != null ) { MainForm.ShowInstanceView( InstanceView.AnalysisResults, _sc.InstanceName, null ); }
        }

        private void picSessions_Click(object sender, System.EventArgs e) {
            if ( _sc != null ) { MainForm.ShowInstanceView( InstanceView.Sessions, _sc.InstanceName, null ); }
        }

        private void picWaits_Click(object sender, System.EventArgs e) {
            if ( _sc != null ) { MainForm.ShowInstanceView( InstanceView.Waits, _sc.InstanceName, null ); }
        }

        private void picQueryPlanStats_Click(object sender, System.EventArgs e) {
            if ( _sc != null ) { MainForm.ShowInstanceView( InstanceView.QueryPlanStats, _sc.InstanceName, null ); }
        }

        private void analysisSummary_Load(object sender, System.EventArgs e) {

        }

        private void picAnalyzeServer_Click(object sender, System.EventArgs e) {
            if ( _sc != null ) { MainForm.AnalyzeServer( _sc.InstanceName ); }
        }

        private void picDiagnoseQueries_Click(object sender, System.EventArgs e) {
            if ( _sc != null && MainForm.Instance != null ) {
                MainForm.Instance.DiagnoseQueries( _sc.InstanceName );
            }
        }

        private void picEditSettings_Click(object sender, System.EventArgs e) {
            if ( _sc != null ) { MainForm.ShowSettingsDialog( _sc.InstanceName ); }
        }

        internal void RemoveAnalysisResult(string instance, string file) {
            analysisSummary.RemoveAnalysisResult(instance, file);
        }

        internal void AddAnalysisResult(string instance, string file, Melretro.SQLdoctor.Common.Recommendations.AnalysisResultsHeader header) {
            analysisSummary.AddAnalysisResult(instance, file, header);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if( disposing && (components != null) ) { components.Dispose(); }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.picServerOverview = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.picEditSettings = new System.Windows.Forms.PictureBox();
            this.picDiagnoseQueries = new System.Windows.Forms.PictureBox();
            this.picAnalyzeServer = new System.Windows.Forms.PictureBox();
            this.picQueryPlanStats = new System.Windows.Forms.PictureBox();
            this.picWaits = new System.Windows.Forms.PictureBox();
            this.picSessions = new System.Windows.Forms.PictureBox();
            this.picAnalysisResults = new System.Windows.Forms.PictureBox();
            this.lblEtched = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblInstance = new System.Windows.Forms.Label();
            this.multiGradientPanel1 = new Melretro.SQLdoctor.CommonGUI.Controls.Panels.MultiGradientPanel();
            this.multiGradientPanel2 = new Melretro.SQLdoctor.CommonGUI.Controls.Panels.MultiGradientPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.analysisSummary = new AnalysisSummary();
            ((System.ComponentModel.ISupportInitialize)(this.picServerOverview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEditSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDiagnoseQueries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAnalyzeServer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picQueryPlanStats)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWaits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSessions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAnalysisResults)).BeginInit();
            this.multiGradientPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // picServerOverview
            // 
            this.picServerOverview.BackColor = System.Drawing.Color.Transparent;
            this.picServerOverview.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picServerOverview.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.server_32;
            this.picServerOverview.Location = new System.Drawing.Point(53, 15);
            this.picServerOverview.Name = "picServerOverview";
            this.picServerOverview.Size = new System.Drawing.Size(28, 28);
            this.picServerOverview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picServerOverview.TabIndex = 1;
            this.picServerOverview.TabStop = false;
            this.toolTip1.SetToolTip(this.picServerOverview, "Server Overview");
            this.picServerOverview.Click += new System.EventHandler(this.picServerOverview_Click);
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(5, 214);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(28, 2);
            this.label1.TabIndex = 9;
            // 
            // picEditSettings
            // 
            this.picEditSettings.BackColor = System.Drawing.Color.Transparent;
            this.picEditSettings.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picEditSettings.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.GeneralSettings_32;
            this.picEditSettings.Location = new System.Drawing.Point(5, 222);
            this.picEditSettings.Name = "picEditSettings";
            this.picEditSettings.Size = new System.Drawing.Size(28, 28);
            this.picEditSettings.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picEditSettings.TabIndex = 8;
            this.picEditSettings.TabStop = false;
            this.toolTip1.SetToolTip(this.picEditSettings, "Settings");
            this.picEditSettings.Click += new System.EventHandler(this.picEditSettings_Click);
            // 
            // picDiagnoseQueries
            // 
            this.picDiagnoseQueries.BackColor = System.Drawing.Color.Transparent;
            this.picDiagnoseQueries.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picDiagnoseQueries.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.analyze_batch_code_32;
            this.picDiagnoseQueries.Location = new System.Drawing.Point(5, 181);
            this.picDiagnoseQueries.Name = "picDiagnoseQueries";
            this.picDiagnoseQueries.Size = new System.Drawing.Size(28, 28);
            this.picDiagnoseQueries.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picDiagnoseQueries.TabIndex = 7;
            this.picDiagnoseQueries.TabStop = false;
            this.toolTip1.SetToolTip(this.picDiagnoseQueries, "Diagnose Queries");
            this.picDiagnoseQueries.Click += new System.EventHandler(this.picDiagnoseQueries_Click);
            // 
            // picAnalyzeServer
            // 
            this.picAnalyzeServer.BackColor = System.Drawing.Color.Transparent;
            this.picAnalyzeServer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picAnalyzeServer.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.analyze_server_32;
            this.picAnalyzeServer.Location = new System.Drawing.Point(5, 147);
            this.picAnalyzeServer.Name = "picAnalyzeServer";
            this.picAnalyzeServer.Size = new System.Drawing.Size(28, 28);
            this.picAnalyzeServer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picAnalyzeServer.TabIndex = 6;
            this.picAnalyzeServer.TabStop = false;
            this.toolTip1.SetToolTip(this.picAnalyzeServer, "Analyze Server");
            this.picAnalyzeServer.Click += new System.EventHandler(this.picAnalyzeServer_Click);
            // 
            // picQueryPlanStats
            // 
            this.picQueryPlanStats.BackColor = System.Drawing.Color.Transparent;
            this.picQueryPlanStats.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picQueryPlanStats.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.active_queries_32;
            this.picQueryPlanStats.Location = new System.Drawing.Point(5, 107);
            this.picQueryPlanStats.Name = "picQueryPlanStats";
            this.picQueryPlanStats.Size = new System.Drawing.Size(28, 28);
            this.picQueryPlanStats.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picQueryPlanStats.TabIndex = 5;
            this.picQueryPlanStats.TabStop = false;
            this.toolTip1.SetToolTip(this.picQueryPlanStats, "Query Plan Stats");
            this.picQueryPlanStats.Click += new System.EventHandler(this.picQueryPlanStats_Click);
            // 
            // picWaits
            // 
            this.picWaits.BackColor = System.Drawing.Color.Transparent;
            this.picWaits.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picWaits.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.clock_32;
            this.picWaits.Location = new System.Drawing.Point(5, 73);
            this.picWaits.Name = "picWaits";
            this.picWaits.Size = new System.Drawing.Size(28, 28);
            this.picWaits.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picWaits.TabIndex = 4;
            this.picWaits.TabStop = false;
            this.toolTip1.SetToolTip(this.picWaits, "Waits");
            this.picWaits.Click += new System.EventHandler(this.picWaits_Click);
            // 
            // picSessions
            // 
            this.picSessions.BackColor = System.Drawing.Color.Transparent;
            this.picSessions.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSessions.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.sessions_32;
            this.picSessions.Location = new System.Drawing.Point(5, 39);
            this.picSessions.Name = "picSessions";
            this.picSessions.Size = new System.Drawing.Size(28, 28);
            this.picSessions.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picSessions.TabIndex = 3;
            this.picSessions.TabStop = false;
            this.toolTip1.SetToolTip(this.picSessions, "Sessions");
            this.picSessions.Click += new System.EventHandler(this.picSessions_Click);
            // 
            // picAnalysisResults
            // 
            this.picAnalysisResults.BackColor = System.Drawing.Color.Transparent;
            this.picAnalysisResults.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picAnalysisResults.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.Recommendations_32;
            this.picAnalysisResults.Location = new System.Drawing.Point(5, 5);
            this.picAnalysisResults.Name = "picAnalysisResults";
            this.picAnalysisResults.Size = new System.Drawing.Size(28, 28);
            this.picAnalysisResults.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picAnalysisResults.TabIndex = 2;
            this.picAnalysisResults.TabStop = false;
            this.toolTip1.SetToolTip(this.picAnalysisResults, "Analysis Results");
            this.picAnalysisResults.Click += new System.EventHandler(this.picAnalysisResults_Click);
            // 
            // lblEtched
            // 
            this.lblEtched.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblEtched.Location = new System.Drawing.Point(5, 140);
            this.lblEtched.Name = "lblEtched";
            this.lblEtched.Size = new System.Drawing.Size(28, 2);
            this.lblEtched.TabIndex = 3;
            // 
            // lblInstance
            // 
            this.lblInstance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.lblInstance.AutoEllipsis = true;
            this.lblInstance.BackColor = System.Drawing.Color.Transparent;
            this.lblInstance.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblInstance.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.lblInstance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(125)))), ((int)(((byte)(149)))));
            this.lblInstance.Location = new System.Drawing.Point(83, 21);
            this.lblInstance.Margin = new System.Windows.Forms.Padding(0);
            this.lblInstance.Name = "lblInstance";
            this.lblInstance.Size = new System.Drawing.Size(224, 23);
            this.lblInstance.TabIndex = 20;
            this.lblInstance.Text = "Loading...";
            this.lblInstance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblInstance.Click += new System.EventHandler(this.lblInstance_Click);
            // 
            // multiGradientPanel1
            // 
            this.multiGradientPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.multiGradientPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.multiGradientPanel1.GradientColors = new System.Drawing.Color[] {
        System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(226)))), ((int)(((byte)(236))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(226)))), ((int)(((byte)(236))))),
        System.Drawing.Color.White};
            this.multiGradientPanel1.Location = new System.Drawing.Point(53, 47);
            this.multiGradientPanel1.Name = "multiGradientPanel1";
            this.multiGradientPanel1.Rotation = 0F;
            this.multiGradientPanel1.Size = new System.Drawing.Size(262, 2);
            this.multiGradientPanel1.TabIndex = 25;
            // 
            // multiGradientPanel2
            // 
            this.multiGradientPanel2.Controls.Add(this.label2);
            this.multiGradientPanel2.Controls.Add(this.picEditSettings);
            this.multiGradientPanel2.Controls.Add(this.label1);
            this.multiGradientPanel2.Controls.Add(this.picAnalysisResults);
            this.multiGradientPanel2.Controls.Add(this.picSessions);
            this.multiGradientPanel2.Controls.Add(this.picDiagnoseQueries);
            this.multiGradientPanel2.Controls.Add(this.picWaits);
            this.multiGradientPanel2.Controls.Add(this.picAnalyzeServer);
            this.multiGradientPanel2.Controls.Add(this.lblEtched);
            this.multiGradientPanel2.Controls.Add(this.picQueryPlanStats);
            this.multiGradientPanel2.GradientColors = new System.Drawing.Color[] {
        System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(210)))), ((int)(((byte)(226))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(210)))), ((int)(((byte)(226))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(210)))), ((int)(((byte)(226))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(226)))), ((int)(((byte)(236)))))};
            this.multiGradientPanel2.Location = new System.Drawing.Point(11, 11);
            this.multiGradientPanel2.Name = "multiGradientPanel2";
            this.multiGradientPanel2.Rotation = 0F;
            this.multiGradientPanel2.Size = new System.Drawing.Size(39, 256);
            this.multiGradientPanel2.TabIndex = 26;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(109)))), ((int)(((byte)(126)))));
            this.label2.Dock = System.Windows.Forms.DockStyle.Right;
            this.label2.Location = new System.Drawing.Point(38, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(1, 256);
            this.label2.TabIndex = 27;
            this.label2.Text = "label2";
            // 
            // analysisSummary
            // 
            this.analysisSummary.BackColor = System.Drawing.Color.White;
            this.analysisSummary.Location = new System.Drawing.Point(52, 55);
            this.analysisSummary.MaximumSize = new System.Drawing.Size(267, 212);
            this.analysisSummary.MinimumSize = new System.Drawing.Size(267, 212);
            this.analysisSummary.Name = "analysisSummary";
            this.analysisSummary.ServerConfiguration = null;
            this.analysisSummary.Size = new System.Drawing.Size(267, 212);
            this.analysisSummary.TabIndex = 27;
            this.analysisSummary.Load += new System.EventHandler(this.analysisSummary_Load);
            // 
            // ServerThumbnail
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CardBorderColor = System.Drawing.Color.FromArgb(99, 109, 126);
            this.Controls.Add(this.analysisSummary);
            this.Controls.Add(this.multiGradientPanel2);
            this.Controls.Add(this.multiGradientPanel1);
            this.Controls.Add(this.lblInstance);
            this.Controls.Add(this.picServerOverview);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.HeaderBottomGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(210)))), ((int)(((byte)(226)))));
            this.HeaderBottomGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(210)))), ((int)(((byte)(226)))));
            this.HeaderTopGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(226)))), ((int)(((byte)(236)))));
            this.HeaderTopGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(210)))), ((int)(((byte)(226)))));
            this.Name = "ServerThumbnail";
            this.ShowHeader = false;
            this.Size = new System.Drawing.Size(332, 278);
            ((System.ComponentModel.ISupportInitialize)(this.picServerOverview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEditSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDiagnoseQueries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAnalyzeServer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picQueryPlanStats)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWaits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSessions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAnalysisResults)).EndInit();
            this.multiGradientPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }



        #endregion

        private System.Windows.Forms.PictureBox picServerOverview;
        private System.Windows.Forms.PictureBox picAnalysisResults;
        private System.Windows.Forms.PictureBox picQueryPlanStats;
        private System.Windows.Forms.PictureBox picWaits;
        private System.Windows.Forms.PictureBox picSessions;
        private System.Windows.Forms.PictureBox picDiagnoseQueries;
        private System.Windows.Forms.PictureBox picAnalyzeServer;
        private System.Windows.Forms.Label lblEtched;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox picEditSettings;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblInstance;
        private Melretro.SQLdoctor.CommonGUI.Controls.Panels.MultiGradientPanel multiGradientPanel1;
        private Melretro.SQLdoctor.CommonGUI.Controls.Panels.MultiGradientPanel multiGradientPanel2;
        private System.Windows.Forms.Label label2;
        private AnalysisSummary analysisSummary;
    }
}
