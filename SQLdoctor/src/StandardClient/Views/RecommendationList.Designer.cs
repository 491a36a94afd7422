namespace Melretro.SQLdoctor.StandardClient.Views
{
    partial class RecommendationList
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Flagged", -1, 276968329);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("State", -1, 4415827);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Finding");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Priority", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Descending, false);
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueList valueList1 = new Infragistics.Win.ValueList(805615918);
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueList valueList2 = new Infragistics.Win.ValueList(276968329);
            Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueList valueList3 = new Infragistics.Win.ValueList(1560433853);
            Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem10 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem11 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueList valueList4 = new Infragistics.Win.ValueList(1560566189);
            Infragistics.Win.ValueListItem valueListItem12 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem13 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueList valueList5 = new Infragistics.Win.ValueList(4415827);
            Infragistics.Win.ValueListItem valueListItem14 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem15 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem16 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecommendationList));
            this.worker = new System.ComponentModel.BackgroundWorker();
            this._recommendationsGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.splitView = new System.Windows.Forms.SplitContainer();
            this.recommendationDetails = new Melretro.SQLdoctor.StandardClient.Controls.RecommendationDetails();
            this.tsActions = new System.Windows.Forms.ToolStrip();
            this.tbToggleFlag = new System.Windows.Forms.ToolStripSplitButton();
            this.tbFlag = new System.Windows.Forms.ToolStripMenuItem();
            this.tbClearFlag = new System.Windows.Forms.ToolStripMenuItem();
            this.tbBlock = new System.Windows.Forms.ToolStripButton();
            this.tbCopy = new System.Windows.Forms.ToolStripButton();
            this.tbEmail = new System.Windows.Forms.ToolStripButton();
            this.tbExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbShowProblem = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbOptimize = new System.Windows.Forms.ToolStripButton();
            this.tbUndoScript = new System.Windows.Forms.ToolStripButton();
            this.tbError = new System.Windows.Forms.ToolStripButton();
            this.MessagePanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._recommendationsGrid)).BeginInit();
            this.splitView.Panel1.SuspendLayout();
            this.splitView.Panel2.SuspendLayout();
            this.splitView.SuspendLayout();
            this.tsActions.SuspendLayout();
            this.MessagePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // worker
            // 
            this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.worker_DoWork);
            this.worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
            // 
            // _recommendationsGrid
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.ControlDark;
            this._recommendationsGrid.DisplayLayout.Appearance = appearance1;
            this._recommendationsGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.FlagEnabled16;
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Left;
            ultraGridColumn1.Header.Appearance = appearance2;
            ultraGridColumn1.Header.Caption = "";
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.MaxWidth = 34;
            ultraGridColumn1.MinWidth = 34;
            ultraGridColumn1.Width = 34;
            ultraGridColumn2.Header.Caption = "";
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.MaxWidth = 34;
            ultraGridColumn2.MinWidth = 34;
            ultraGridColumn2.Width = 34;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn3.Width = 732;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn4.MaxWidth = 88;
            ultraGridColumn4.MinWidth = 88;
            ultraGridColumn4.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Image;
            ultraGridColumn4.Width = 88;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4});
            this._recommendationsGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this._recommendationsGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this._recommendationsGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance3.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance3.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.BorderColor = System.Drawing.SystemColors.Window;
            this._recommendationsGrid.DisplayLayout.GroupByBox.Appearance = appearance3;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this._recommendationsGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance4;
            this._recommendationsGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this._recommendationsGrid.DisplayLayout.GroupByBox.Hidden = true;
            appearance5.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance5.BackColor2 = System.Drawing.SystemColors.Control;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance5.ForeColor = System.Drawing.SystemColors.GrayText;
            this._recommendationsGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance5;
            this._recommendationsGrid.DisplayLayout.MaxColScrollRegions = 1;
            this._recommendationsGrid.DisplayLayout.MaxRowScrollRegions = 1;
            this._recommendationsGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this._recommendationsGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this._recommendationsGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this._recommendationsGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this._recommendationsGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this._recommendationsGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this._recommendationsGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            appearance6.BackColor = System.Drawing.SystemColors.Window;
            this._recommendationsGrid.DisplayLayout.Override.CardAreaAppearance = appearance6;
            appearance7.BorderColor = System.Drawing.Color.Silver;
            appearance7.TextTrimming = Infragistics.Win.TextTrimming.Word;
            this._recommendationsGrid.DisplayLayout.Override.CellAppearance = appearance7;
            this._recommendationsGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this._recommendationsGrid.DisplayLayout.Override.CellMultiLine = Infragistics.Win.DefaultableBoolean.False;
            this._recommendationsGrid.DisplayLayout.Override.CellPadding = 0;
            this._recommendationsGrid.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            this._recommendationsGrid.DisplayLayout.Override.ColumnHeaderTextOrientation = new Infragistics.Win.TextOrientationInfo(0, Infragistics.Win.TextFlowDirection.Horizontal);
            this._recommendationsGrid.DisplayLayout.Override.GroupByColumnsHidden = Infragistics.Win.DefaultableBoolean.False;
            appearance8.BackColor = System.Drawing.SystemColors.Control;
            appearance8.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance8.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance8.BorderColor = System.Drawing.SystemColors.Window;
            this._recommendationsGrid.DisplayLayout.Override.GroupByRowAppearance = appearance8;
            this._recommendationsGrid.DisplayLayout.Override.GroupByRowDescriptionMask = "[value] ([count] [count,items,item,items])";
            appearance9.TextHAlignAsString = "Left";
            this._recommendationsGrid.DisplayLayout.Override.HeaderAppearance = appearance9;
            this._recommendationsGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this._recommendationsGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance10.BackColor = System.Drawing.SystemColors.Window;
            appearance10.BorderColor = System.Drawing.Color.Silver;
            this._recommendationsGrid.DisplayLayout.Override.RowAppearance = appearance10;
            this._recommendationsGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this._recommendationsGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this._recommendationsGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this._recommendationsGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this._recommendationsGrid.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.BottomFixed;
            appearance11.BackColor = System.Drawing.SystemColors.ControlLight;
            this._recommendationsGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance11;
            this._recommendationsGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this._recommendationsGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            valueList1.Key = "ServerHealthValueList";
            appearance12.BackColor = System.Drawing.Color.Red;
            appearance12.ForeColor = System.Drawing.Color.White;
            valueListItem1.Appearance = appearance12;
            valueListItem1.DataValue = 4;
            valueListItem1.DisplayText = "Critical";
            appearance13.BackColor = System.Drawing.Color.DarkOrange;
            appearance13.ForeColor = System.Drawing.Color.White;
            valueListItem2.Appearance = appearance13;
            valueListItem2.DataValue = 3;
            valueListItem2.DisplayText = "Severe";
            appearance14.BackColor = System.Drawing.Color.Blue;
            appearance14.ForeColor = System.Drawing.Color.White;
            valueListItem3.Appearance = appearance14;
            valueListItem3.DataValue = 2;
            valueListItem3.DisplayText = "Fair";
            appearance15.BackColor = System.Drawing.Color.Green;
            appearance15.ForeColor = System.Drawing.Color.White;
            valueListItem4.Appearance = appearance15;
            valueListItem4.DataValue = 1;
            valueListItem4.DisplayText = "Good";
            appearance16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(27)))), ((int)(((byte)(126)))));
            appearance16.ForeColor = System.Drawing.Color.White;
            valueListItem5.Appearance = appearance16;
            valueListItem5.DataValue = 0;
            valueListItem5.DisplayText = "Undetermined";
            appearance17.BackColor = System.Drawing.Color.White;
            appearance17.ForeColor = System.Drawing.Color.Black;
            valueListItem6.Appearance = appearance17;
            valueListItem6.DataValue = 5;
            valueListItem6.DisplayText = "Not Applicable";
            valueList1.ValueListItems.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3,
            valueListItem4,
            valueListItem5,
            valueListItem6});
            valueList2.DisplayStyle = Infragistics.Win.ValueListDisplayStyle.Picture;
            valueList2.Key = "Checkboxes";
            appearance18.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.FlagClear16;
            appearance18.ImageHAlign = Infragistics.Win.HAlign.Center;
            valueListItem7.Appearance = appearance18;
            valueListItem7.DataValue = false;
            valueListItem7.DisplayText = "False";
            appearance19.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.FlagEnabled16;
            appearance19.ImageHAlign = Infragistics.Win.HAlign.Center;
            valueListItem8.Appearance = appearance19;
            valueListItem8.DataValue = true;
            valueListItem8.DisplayText = "True";
            valueList2.ValueListItems.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem7,
            valueListItem8});
            valueList3.DisplayStyle = Infragistics.Win.ValueListDisplayStyle.DisplayTextAndPicture;
            valueList3.Key = "TaskTypeList";
            valueListItem9.DataValue = 0;
            valueListItem9.DisplayText = "Analysis";
            valueListItem10.DataValue = 1;
            valueListItem10.DisplayText = "Checkup";
            valueListItem11.DataValue = 2;
            valueListItem11.DisplayText = "Benchmark";
            valueList3.ValueListItems.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem9,
            valueListItem10,
            valueListItem11});
            valueList4.DisplayStyle = Infragistics.Win.ValueListDisplayStyle.DisplayTextAndPicture;
            valueList4.Key = "ScheduledList";
            valueListItem12.DataValue = false;
            valueListItem12.DisplayText = "User";
            valueListItem13.DataValue = true;
            valueListItem13.DisplayText = "Scheduler";
            valueList4.ValueListItems.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem12,
            valueListItem13});
            valueList5.DisplayStyle = Infragistics.Win.ValueListDisplayStyle.Picture;
            valueList5.Key = "RecommendationState";
            appearance20.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.OK16;
            appearance20.ImageHAlign = Infragistics.Win.HAlign.Center;
            valueListItem14.Appearance = appearance20;
            valueListItem14.DataValue = 1;
            valueListItem14.DisplayText = "Optimized";
            appearance21.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.reverted_16;
            appearance21.ImageHAlign = Infragistics.Win.HAlign.Center;
            valueListItem15.Appearance = appearance21;
            valueListItem15.DataValue = 2;
            valueListItem15.DisplayText = "Reverted";
            appearance22.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.Error16;
            appearance22.ImageHAlign = Infragistics.Win.HAlign.Center;
            valueListItem16.Appearance = appearance22;
            valueListItem16.DataValue = 3;
            valueListItem16.DisplayText = "Error";
            valueList5.ValueListItems.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem14,
            valueListItem15,
            valueListItem16});
            this._recommendationsGrid.DisplayLayout.ValueLists.AddRange(new Infragistics.Win.ValueList[] {
            valueList1,
            valueList2,
            valueList3,
            valueList4,
            valueList5});
            this._recommendationsGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this._recommendationsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._recommendationsGrid.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._recommendationsGrid.Location = new System.Drawing.Point(0, 0);
            this._recommendationsGrid.Name = "_recommendationsGrid";
            this._recommendationsGrid.Size = new System.Drawing.Size(890, 246);
            this._recommendationsGrid.TabIndex = 26;
            this._recommendationsGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._recommendationsGrid_MouseDoubleClick);
            this._recommendationsGrid.MouseClick += new System.Windows.Forms.MouseEventHandler(this._recommendationsGrid_MouseClick);
            this._recommendationsGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._recommendationsGrid_KeyPress);
            this._recommendationsGrid.AfterRowActivate += new System.EventHandler(this._recommendationsGrid_AfterRowActivate);
            this._recommendationsGrid.Resize += new System.EventHandler(this._recommendationsGrid_Resize);
            this._recommendationsGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this._recommendationsGrid_AfterSelectChange);
            // 
            // splitView
            // 
            this.splitView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitView.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitView.Location = new System.Drawing.Point(0, 25);
            this.splitView.Name = "splitView";
            this.splitView.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitView.Panel1
            // 
            this.splitView.Panel1.Controls.Add(this.MessagePanel);
            this.splitView.Panel1.Controls.Add(this._recommendationsGrid);
            // 
            // splitView.Panel2
            // 
            this.splitView.Panel2.Controls.Add(this.recommendationDetails);
            this.splitView.Size = new System.Drawing.Size(890, 473);
            this.splitView.SplitterDistance = 246;
            this.splitView.TabIndex = 27;
            // 
            // recommendationDetails
            // 
            this.recommendationDetails.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.recommendationDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recommendationDetails.Instance = null;
            this.recommendationDetails.Location = new System.Drawing.Point(0, 0);
            this.recommendationDetails.Name = "recommendationDetails";
            this.recommendationDetails.Recommendation = null;
            this.recommendationDetails.Size = new System.Drawing.Size(890, 223);
            this.recommendationDetails.TabIndex = 0;
            // 
            // tsActions
            // 
            this.tsActions.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbToggleFlag,
            this.tbBlock,
            this.tbCopy,
            this.tbEmail,
            this.tbExport,
            this.toolStripSeparator2,
            this.tbShowProblem,
            this.toolStripSeparator1,
            this.tbOptimize,
            this.tbUndoScript,
            this.tbError});
            this.tsActions.Location = new System.Drawing.Point(0, 0);
            this.tsActions.Name = "tsActions";
            this.tsActions.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.tsActions.Size = new System.Drawing.Size(890, 25);
            this.tsActions.TabIndex = 28;
            this.tsActions.Text = "toolStrip1";
            // 
            // tbToggleFlag
            // 
            this.tbToggleFlag.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbToggleFlag.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbFlag,
            this.tbClearFlag});
            this.tbToggleFlag.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.FlagEnabled16;
            this.tbToggleFlag.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbToggleFlag.Name = "tbToggleFlag";
            this.tbToggleFlag.Size = new System.Drawing.Size(32, 22);
            this.tbToggleFlag.Text = "Toggle Flag";
            this.tbToggleFlag.ToolTipText = "Toggle Flag";
            this.tbToggleFlag.ButtonClick += new System.EventHandler(this.tbToggleFlag_ButtonClick);
            // 
            // tbFlag
            // 
            this.tbFlag.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.FlagEnabled16;
            this.tbFlag.Name = "tbFlag";
            this.tbFlag.Size = new System.Drawing.Size(126, 22);
            this.tbFlag.Text = "Flag";
            this.tbFlag.Click += new System.EventHandler(this.tbFlag_Click);
            // 
            // tbClearFlag
            // 
            this.tbClearFlag.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.FlagClear16;
            this.tbClearFlag.Name = "tbClearFlag";
            this.tbClearFlag.Size = new System.Drawing.Size(126, 22);
            this.tbClearFlag.Text = "Clear Flag";
            this.tbClearFlag.Click += new System.EventHandler(this.tbClearFlag_Click);
            // 
            // tbBlock
            // 
            this.tbBlock.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.Block16;
            this.tbBlock.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbBlock.Name = "tbBlock";
            this.tbBlock.Size = new System.Drawing.Size(56, 22);
            this.tbBlock.Text = "Block";
            this.tbBlock.Click += new System.EventHandler(this.tbBlock_Click);
            // 
            // tbCopy
            // 
            this.tbCopy.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.Copy16;
            this.tbCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbCopy.Name = "tbCopy";
            this.tbCopy.Size = new System.Drawing.Size(55, 22);
            this.tbCopy.Text = "Copy";
            this.tbCopy.Click += new System.EventHandler(this.tbCopy_Click);
            // 
            // tbEmail
            // 
            this.tbEmail.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.Email16;
            this.tbEmail.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbEmail.Name = "tbEmail";
            this.tbEmail.Size = new System.Drawing.Size(56, 22);
            this.tbEmail.Text = "Email";
            this.tbEmail.Click += new System.EventHandler(this.tbEmail_Click);
            // 
            // tbExport
            // 
            this.tbExport.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.export_16;
            this.tbExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbExport.Name = "tbExport";
            this.tbExport.Size = new System.Drawing.Size(60, 22);
            this.tbExport.Text = "Export";
            this.tbExport.Click += new System.EventHandler(this.tbExport_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tbShowProblem
            // 
            this.tbShowProblem.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.script_show_16;
            this.tbShowProblem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbShowProblem.Name = "tbShowProblem";
            this.tbShowProblem.Size = new System.Drawing.Size(144, 22);
            this.tbShowProblem.Text = "Show me the problem";
            this.tbShowProblem.Click += new System.EventHandler(this.tbShowProblem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tbOptimize
            // 
            this.tbOptimize.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.OptimizeNow16;
            this.tbOptimize.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOptimize.Name = "tbOptimize";
            this.tbOptimize.Size = new System.Drawing.Size(108, 22);
            this.tbOptimize.Text = "Optimize Script";
            this.tbOptimize.Click += new System.EventHandler(this.tbOptimize_Click);
            // 
            // tbUndoScript
            // 
            this.tbUndoScript.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.Script_undo_16;
            this.tbUndoScript.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbUndoScript.Name = "tbUndoScript";
            this.tbUndoScript.Size = new System.Drawing.Size(89, 22);
            this.tbUndoScript.Text = "Undo Script";
            this.tbUndoScript.Click += new System.EventHandler(this.tbUndoScript_Click);
            // 
            // tbError
            // 
            this.tbError.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.Error16;
            this.tbError.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbError.Name = "tbError";
            this.tbError.Size = new System.Drawing.Size(52, 22);
            this.tbError.Text = "Error";
            this.tbError.Visible = false;
            this.tbError.Click += new System.EventHandler(this.tbError_Click);
            // 
            // MessagePanel
            // 
            this.MessagePanel.BackColor = System.Drawing.Color.Transparent;
            this.MessagePanel.Controls.Add(this.label1);
            this.MessagePanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(109)))), ((int)(((byte)(126)))));
            this.MessagePanel.Location = new System.Drawing.Point(12, 30);
            this.MessagePanel.Name = "MessagePanel";
            this.MessagePanel.Size = new System.Drawing.Size(865, 100);
            this.MessagePanel.TabIndex = 28;
            this.MessagePanel.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(109)))), ((int)(((byte)(126)))));
            this.label1.Location = new System.Drawing.Point(3, 10);
            this.label1.MaximumSize = new System.Drawing.Size(850, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(818, 64);
            this.label1.TabIndex = 0;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // RecommendationList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.splitView);
            this.Controls.Add(this.tsActions);
            this.Name = "RecommendationList";
            this.Size = new System.Drawing.Size(890, 498);
            ((System.ComponentModel.ISupportInitialize)(this._recommendationsGrid)).EndInit();
            this.splitView.Panel1.ResumeLayout(false);
            this.splitView.Panel2.ResumeLayout(false);
            this.splitView.ResumeLayout(false);
            this.tsActions.ResumeLayout(false);
            this.tsActions.PerformLayout();
            this.MessagePanel.ResumeLayout(false);
            this.MessagePanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.BackgroundWorker worker;
        private Infragistics.Win.UltraWinGrid.UltraGrid _recommendationsGrid;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.SplitContainer splitView;
        private Controls.RecommendationDetails recommendationDetails;
        private System.Windows.Forms.ToolStrip tsActions;
        private System.Windows.Forms.ToolStripSplitButton tbToggleFlag;
        private System.Windows.Forms.ToolStripMenuItem tbFlag;
        private System.Windows.Forms.ToolStripMenuItem tbClearFlag;
        private System.Windows.Forms.ToolStripButton tbBlock;
        private System.Windows.Forms.ToolStripButton tbCopy;
        private System.Windows.Forms.ToolStripButton tbEmail;
        private System.Windows.Forms.ToolStripButton tbExport;
        private System.Windows.Forms.ToolStripButton tbOptimize;
        private System.Windows.Forms.ToolStripButton tbUndoScript;
        private System.Windows.Forms.ToolStripButton tbError;
        private System.Windows.Forms.ToolStripButton tbShowProblem;
        private System.Windows.Forms.Panel MessagePanel;
        private System.Windows.Forms.Label label1;
    }
}
