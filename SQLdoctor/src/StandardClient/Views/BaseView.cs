using System;
using System.Security;
using System.Windows.Forms;
using Melretro.SQLdoctor.CommonGUI.Controls.Panels;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient.Controls;
using Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes;
using Melretro.SQLdoctor.StandardClient.Renderers.ColorTables;
using Infragistics.Win.UltraWinGrid;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services;
using MRG.Controls.UI;


namespace Melretro.SQLdoctor.StandardClient.Views
{
	/// <summary>
	/// The base view to be displayed in the workspace panel
	/// </summary>
	public class BaseView : UserControl
	{
		#region Constants

		/// <summary>
		/// Pixel bounds for the headings; ResizeHeadings shrinks the font until the text fits
		/// within them.
		/// </summary>
		private const int HEADING_WIDTH = 520;
		private const int HEADING_HEIGHT = 25;
		private const int SUBHEADING_WIDTH = 735;
		private const int SUBHEADING_HEIGHT = 21;

		#endregion

		#region Types

		/// <summary>
		/// Values are powers of two so they can be combined, e.g. Refresh | Reload is 3.
		/// </summary>
		[Flags]
		public enum HeaderTools
		{
			None = 0,
			Refresh = 1,
			Reload = 2,
			AsOfDate = 4,
		}

		#endregion

		#region Members

		protected BaseNode _baseNode = null;
		LoadingControl _loading = null;
		ErrorHeader _errorHeader = null;

		private System.ComponentModel.IContainer components = null;
		private MultiGradientPanel HeaderGradient;
		private PictureBox HeaderImage;
		private Label Heading;
		private Label SubHeading;
		private ToolStrip HeaderToolStrip;
		private ToolStripButton HeaderButtonRefresh;
		private TableLayoutPanel HeaderTable;
		public Panel HeaderPanel;
		private ToolStripLabel HeaderLabelAsOfDate;
		private ToolStripButton HeaderButtonReload;
		private ToolStripLabel HeaderLabelLoading;
		private LoadingCircleToolStripMenuItem HeaderLoadingCircle;
		private ToolStripLabel HeaderLabelStartDate;

		#endregion

		#region Properties

		public string HeaderLabelAsOfDateText
		{
			get { return HeaderLabelAsOfDate.Text; }
			set { HeaderLabelAsOfDate.Text = value; }
		}

		public string HeadingText
		{
			get { return Heading.Text; }
			set
			{
				Heading.Text = value;
				UpdateHeader();
			}
		}

		public string SubHeadingText
		{
			get { return SubHeading.Text; }
			set
			{
				SubHeading.Text = value;
				UpdateHeader();
			}
		}

		public System.Drawing.Image HeadingImage
		{
			get { return HeaderImage.Image; }
			set
			{
				HeaderImage.Image = value;
				UpdateHeader();
			}
		}

		public System.Drawing.Font HeadingFont
		{
			get { return Heading.Font; }
			set
			{
				Heading.Font = value;
				UpdateHeader();
			}
		}

		public System.Drawing.Font SubHeadingFont
		{
			get { return SubHeading.Font; }
			set
			{
				SubHeading.Font = value;
				UpdateHeader();
			}
		}

		public System.Drawing.Point HeadingTableLocation
		{
			get { return HeaderTable.Location; }
			set
			{
				HeaderTable.Location = value;
				UpdateHeader();
			}
		}

		#endregion

		#region View visibility hooks

		/// <summary>
		/// Returning true lets the view change go ahead.
		/// </summary>
		public virtual bool ViewBeforeHide()
		{
			return true;
		}

		public virtual bool ViewBeforeShow()
		{
			return true;
		}

		public virtual bool ViewHide()
		{
			Visible = false;
			return true;
		}

		public virtual bool ViewShow()
		{
			Visible = true;
			return true;
		}

		#endregion

		#region Constructor

		public BaseView()
		{
			InitializeComponent();
			
			// This has to run after InitializeComponent, which creates the labels it resizes.
			UpdateHeader();

			UpdateHeaderAsOfDate();
			
			HeaderToolStrip.Renderer = new ToolStripProfessionalRenderer(new WhiteOutColorTable());
		}
		#endregion

		#region Internal methods

		public void ShowHeader(bool show)
		{
			HeaderPanel.Visible = show;
			UpdateHeader();
		}
		
		public void ShowErrorHeader(ErrorHeader.ErrorHeaderType headerType, string headerText)
		{
            // The banner is created once and reused, so the click handler is only subscribed once.
            if (null == _errorHeader)
            {
                _errorHeader = new Melretro.SQLdoctor.StandardClient.Controls.ErrorHeader();
                _errorHeader.Dock = DockStyle.Top;
                _errorHeader.MessageClicked += new EventHandler(ErrorHeader_MessageClicked);
                Controls.Add(_errorHeader);
            }
            // Docked controls are laid out from the back of the z-order, so sending the banner to
            // the back keeps it at the top edge, above the docked header panel.
            _errorHeader.SendToBack();
            _errorHeader.HeaderText = headerText;
            _errorHeader.HeaderType = headerType;
            _errorHeader.Visible = true;
		}
        private void ErrorHeader_MessageClicked(object sender, EventArgs e)
        {
            this.OnHeaderMessageClicked(sender, e);
        }
		public void HideErrorHeader()
		{
			if (null != _errorHeader)
				_errorHeader.Visible = false;
		}

		/// <summary>
		/// Show Reload, Refresh, and/or Last Update tools on the main heading of the view
		/// </summary>
		public void ShowHeadingTools(HeaderTools t)
		{
			// With no tools requested the whole strip is hidden, not just its items.
			HeaderToolStrip.Visible = (HeaderTools.None != t);

			HeaderButtonReload.Visible = (HeaderTools.Reload == (t & HeaderTools.Reload));
			HeaderButtonRefresh.Visible = (HeaderTools.Refresh == (t & HeaderTools.Refresh));
            // The start-date label follows the Reload flag, not AsOfDate. UpdateHeaderAsOfDate
            // reads this label's visibility to choose the "to" prefix, so call ShowHeadingTools
            // before updating the date.
            HeaderLabelStartDate.Visible = (HeaderTools.Reload == (t & HeaderTools.Reload));  // Show "from" label if "date" label is supposed to be shown
            HeaderLabelAsOfDate.Visible = (HeaderTools.AsOfDate == (t & HeaderTools.AsOfDate));
            
			UpdateHeader();
		}

		/// <summary>
		/// Ensure the heading image is visibile, and make the heading smaller if it will not fit.
		/// </summary>
		private void UpdateHeader()
		{
			// Hiding the empty picture box lets the heading table shrink instead of reserving the
			// image cell.
			HeaderImage.Visible = (null != HeaderImage.Image);
            ResizeHeadings(Heading, HEADING_WIDTH, HEADING_HEIGHT);
            ResizeHeadings(SubHeading, SUBHEADING_WIDTH, SUBHEADING_HEIGHT);
		}

        /// <summary>
        /// Determines if the provided heading fits in the provided dimensions and resizes it if needed.
        /// </summary>
        /// <param name="heading">Heading to resize</param>
        /// <param name="width">Desired width of Heading</param>
        /// <param name="height">Desired height of Heading</param>
        private void ResizeHeadings(Label heading, int width, int height)
        {
            // turn visibililty of heading on or off based on whether or not its text property is empty
            heading.Visible = !String.IsNullOrEmpty(heading.Text);

            // AutoSize with a MaximumSize caps the label's Width at the given bounds. The measured
            // text is compared with that cap rather than with the label's Width, whose own
            // measurement differs from TextRenderer's on some platforms (Mono).
            heading.AutoSize = true;
            heading.MaximumSize = new System.Drawing.Size(width, height);

            // keep reducing the font size until the heading fits the available space
            while (width < TextRenderer.MeasureText(heading.Text, heading.Font).Width)
            {
                // Each pass drops the font by half a point until the text fits, e.g. a 15.75pt
                // heading tries 15.25, 14.75 and so on. Empty text measures zero wide, so the loop
                // never runs for a hidden heading.
                heading.Font = new System.Drawing.Font(heading.Font.FontFamily, heading.Font.Size - 0.5F,
                                                       heading.Font.Style);
            }
        }

		#endregion

		#region Protected methods

		/// <summary>
		/// Overloaded method to allow for older calling code to use simple application date time text.
		/// </summary>
		protected void UpdateHeaderAsOfDate(string text)
		{
			HeaderLabelAsOfDateText = text;
		}

		/// <summary>
		/// Overloaded method to allow for older calling code to use as of date of the current time of the client machine.
		/// </summary>
		protected void UpdateHeaderAsOfDate()
		{
			UpdateHeaderAsOfDate(DateTime.Now);
		}

		/// <summary>
		/// Update the "as of" date of the last data refresh for this view
		/// </summary>
		protected void UpdateHeaderAsOfDate(DateTime dt)
		{
            // A ToolStripItem reports Visible as false while its strip or header panel is hidden,
            // so during construction, with the header panel hidden, the text is written without
            // the "to" prefix.
            if (HeaderLabelStartDate.Visible)
            {
                // today is the end date
			    HeaderLabelAsOfDateText = String.Format("to {0} {1}", dt.ToShortDateString(), dt.ToShortTimeString());
            }
            else
            {
                // when no start date, show just the date label
                HeaderLabelAsOfDateText = String.Format("{0} {1}", dt.ToShortDateString(), dt.ToShortTimeString());
            }
		}

		/// <summary>
		/// Calculate the needed height of the header
		/// </summary>
		/// <returns>height</returns>
		private int GetNeededHeight()
		{
			// The 2 pixels keep the gradient off the table. With the designer layout the table
			// bottom is 40, giving 42, then plus the 2-pixel gradient gives 44.
			int h = HeaderTable.Bottom + 2;

			// assert header tall enough for toolstrip if there is one
			if (HeaderToolStrip.Visible && (HeaderToolStrip.Height > h))
			{
				h = HeaderToolStrip.Height;
			}

			return(h + HeaderGradient.Height);
		}

		/// <summary>
		/// Wrapper to update the active node if it has changed
		/// </summary>
		/// <param name="n">node</param>
		internal void SetActiveNode(BaseNode n)
		{
			// The comparison is by reference, so assigning the same node again does not raise
			// BaseNodeChanged.
			if (!ReferenceEquals(_baseNode, n))
			{
				_baseNode = n;
				BaseNodeChanged();
			}
		}

		/// <summary>
		/// Simple utility to add any needed tool strip button in the header
		/// </summary>
		/// <param name="tsb">tool strip button</param>
		protected void AddToolstripButton(ToolStripButton tsb)
		{
			HeaderToolStrip.Items.Add(tsb);
		}

		/// <summary>
		/// Create and adjust the loading control on this view and (hide/show) it
		/// </summary>
		/// <param name="show">show the control</param>
		protected void ShowLoading(bool show)
		{
			if (null == _loading)
			{
				_loading = new LoadingControl();
				// With no anchor the control keeps its relative position as the view resizes, so
				// centering it once at creation keeps it roughly centered.
				_loading.Anchor = AnchorStyles.None;
				Controls.Add(_loading);
				CenterControl(_loading);
			}
			
			_loading.Visible = show;
			_loading.Active = show;
			if (show)
				_loading.BringToFront();

			// Disabling the view blocks input to every child control while loading; the indicator
			// was brought to the front so it still shows.
			Enabled = !show;

			// The header spinner and label are only shown while both the header and its tool strip
			// are visible; they are always stopped and the strip enabled again when loading ends,
			// even in a view hidden meanwhile.
			if (!show || (HeaderPanel.Visible && HeaderToolStrip.Visible))
			{
                HeaderLoadingCircle.Visible = show;
                HeaderLoadingCircle.LoadingCircleControl.Active = show;
				HeaderLabelLoading.Visible = show;
				HeaderToolStrip.Enabled = !show;
			}
		}

		/// <summary>
		/// Simple utility to center a control on a view.  Useful for windows forms controls embedded that cannot just be set for docking.
		/// </summary>
		/// <param name="c">control</param>
		protected void CenterControl(Control c)
		{
			// Integer division rounds down, e.g. a 100x50 control in a 559x194 client area lands
			// at left 229, top 72.
			c.Left = (ClientSize.Width - c.Width) / 2;
			c.Top = (ClientSize.Height - c.Height) / 2;
		}

		/// <summary>
		/// Hook for derived classes to get instance changed notification
		/// </summary>
		protected virtual void BaseNodeChanged()
		{
		}

		#endregion

		#region Public methods

		#region Helper methods to get common node information

		public string GetInstanceName()
		{
			if(_baseNode != null)
				return _baseNode.GetInstanceName();

			// With no active node the name getters return an empty string; the object getters
			// return null.
			return string.Empty;
		}

		public string GetDatabaseName()
		{
			if (_baseNode != null)
				return _baseNode.GetDatabaseName();

			return string.Empty;
		}

		public string GetSchemaName()
		{
			if (_baseNode != null)
				return _baseNode.GetSchemaName();

			return string.Empty;
		}

		public string GetTableName()
		{
			if (_baseNode != null)
				return _baseNode.GetTableName();

			return string.Empty;
		}

		public string GetStoredProcedureName()
		{
			if (_baseNode != null)
				return _baseNode.GetStoredProcedureName();

			return string.Empty;
		}

		public SqlConnectionInfo GetConnectionInfo()
		{
			if (_baseNode != null)
				return _baseNode.GetConnectionInfo();

			return null;
		}

		public string GetAnalysisResultFilename()
		{
			if (_baseNode != null)
				return _baseNode.GetAnalysisResultFilename();

			return null;
		}

		public FilterAnalysisResults GetAnalysisResultFilter()
		{
			if (_baseNode != null)
				return _baseNode.GetAnalysisResultFilter();

			// With no active node results are not filtered.
			return FilterAnalysisResults.IgnoreFilter;
		}

		public string GetAnalysisResultFilterValue()
		{
			if (_baseNode != null)
				return _baseNode.GetAnalysisResultFilterValue();

			return null;
		}

		public IRealTimeEngine GetRealTimeEngine()
		{
			if (_baseNode != null)
				return _baseNode.GetRealTimeEngine();

			return null;
		}

		internal AnalysisResultsHeader GetAnalysisResultHeader()
		{
			if (_baseNode != null)
				return _baseNode.GetAnalysisResultHeader();

			return null;
		}

		#endregion

		#region Override to hook events in a derived class

		/// <summary>
		/// OnAddAnalysisResult is used to update any changed server/instance having analysis results added (or reloaded).
		/// </summary>
		/// <param name="instance">instance name of the server this analysis result is for</param>
		/// <param name="file">the full path to the file the results came from</param>
		/// <param name="header">Contents of the header</param>
		internal virtual void AddAnalysisResult(string instance, string file, AnalysisResultsHeader header)
		{
		}

		internal virtual void RemoveAnalysisResult(string instance, string file)
		{
		}
		
		internal virtual void OnHeaderMessageClicked(object sender, EventArgs e)
		{
		}
				
		/// <summary>
		/// OnRefreshClicked is the view basd the handler for "Refresh" button clicks
		/// </summary>
		internal virtual void OnRefreshClicked(object sender, EventArgs e)
		{
		}
		
		/// <summary>
		/// OnReloadClicked is the view based handler for "Reload" button clicks
		/// </summary>
		internal virtual void OnReloadClicked(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Call the views RefreshView to reload it with new data.
		/// </summary>
		/// <returns>true if view was actually refreshed</returns>
		internal virtual bool RefreshView()
		{
			// False tells the caller that nothing was refreshed.
			return false;
		}
		
		/// <summary>
		/// Call the views InitializeView to reload it with a clean load of data.
		/// </summary>
		/// <returns>true if view was actually initialized</returns>
		internal virtual bool InitializeView()
		{
			// False tells the caller that nothing was initialized.
			return false;
		}

		/// <summary>
		/// Get the help topic for this view
		/// </summary>
		/// <returns>topic</returns>
		internal virtual string GetHelpTopic()
		{
			return string.Empty;
		}
		
		/// <summary>
		/// Get this views help topic and show it.
		/// </summary>
		internal void ShowHelp()
		{
			string topic = GetHelpTopic();
			// Views that do not override GetHelpTopic return an empty topic, so no help is opened.
			if (!String.IsNullOrEmpty(topic))
			{
				HelpTopics.ShowHelpTopic(topic);
			}
		}

		internal virtual void ServerAdded(Melretro.SQLdoctor.Common.Configuration.ServerConfiguration sc)
		{
		}

		internal virtual void RemovedServers()
		{
		}

		#endregion

		#endregion

		#region Event Handlers

		private void HeaderButtonRefresh_Click(object sender, EventArgs e)
		{
			OnRefreshClicked(sender, e);
		}

		private void HeaderButtonReload_Click(object sender, EventArgs e)
		{
			OnReloadClicked(sender, e);
		}

		protected void InitialLoad()
		{
            DateTime dt = DateTime.Now;
            // This is the "From" half of the range; the as-of label supplies the "to" half when
            // Reload is shown.
            HeaderLabelStartDate.Text = String.Format("From {0} {1}", dt.ToShortDateString(), dt.ToShortTimeString());
		}
		
		/// <summary>
		/// Since UltraGrid's do not refresh after they are sorted re-sort the grid and it will refresh
		/// </summary>
		/// <param name="g">UltraGrid</param>
		protected void RefreshSort(UltraGrid g)
		{
			try
			{
				// Only the first band is re-sorted. Any exception, such as a grid with no bands
				// yet, is logged and swallowed so the view keeps working.
				g.DisplayLayout.Bands[0].SortedColumns.RefreshSort(true);
			}
			catch (Exception ex)
			{
				ExceptionLogger.Log("RefreshSort(UltraGrid g) Exception:", ex);
			}
		}

		#endregion

		#region Hooks from Observer

		internal virtual void ConnectionSettingsChanged(string instance)
		{
		}

		internal virtual void RetentionChanged()
		{
		}

		#endregion

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			// The child controls are disposed by the base class through the Controls collection.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.HeaderPanel = new System.Windows.Forms.Panel();
			this.HeaderTable = new System.Windows.Forms.TableLayoutPanel();
			this.Heading = new System.Windows.Forms.Label();
			this.SubHeading = new System.Windows.Forms.Label();
			this.HeaderImage = new System.Windows.Forms.PictureBox();
			this.HeaderToolStrip = new System.Windows.Forms.ToolStrip();
			this.HeaderLabelAsOfDate = new System.Windows.Forms.ToolStripLabel();
			this.HeaderButtonReload = new System.Windows.Forms.ToolStripButton();
			this.HeaderLabelStartDate = new System.Windows.Forms.ToolStripLabel();
			this.HeaderButtonRefresh = new System.Windows.Forms.ToolStripButton();
			this.HeaderLabelLoading = new System.Windows.Forms.ToolStripLabel();
			this.HeaderLoadingCircle = new MRG.Controls.UI.LoadingCircleToolStripMenuItem();
			this.HeaderGradient = new Melretro.SQLdoctor.CommonGUI.Controls.Panels.MultiGradientPanel();
			this.HeaderPanel.SuspendLayout();
			this.HeaderTable.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.HeaderImage)).BeginInit();
			this.HeaderToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// HeaderPanel
			// 
			this.HeaderPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.HeaderPanel.Controls.Add(this.HeaderTable);
			this.HeaderPanel.Controls.Add(this.SubHeading);
			this.HeaderPanel.Controls.Add(this.HeaderToolStrip);
			this.HeaderPanel.Controls.Add(this.HeaderGradient);
			this.HeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.HeaderPanel.Location = new System.Drawing.Point(0, 0);
			this.HeaderPanel.Name = "HeaderPanel";
			this.HeaderPanel.Size = new System.Drawing.Size(559, 58);
			this.HeaderPanel.TabIndex = 0;
			this.HeaderPanel.Visible = false;
			// 
			// HeaderTable
			// 
			this.HeaderTable.AutoSize = true;
			this.HeaderTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.HeaderTable.ColumnCount = 2;
			this.HeaderTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.HeaderTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.HeaderTable.Controls.Add(this.HeaderImage, 0, 0);
			this.HeaderTable.Controls.Add(this.Heading, 1, 0);
			this.HeaderTable.Location = new System.Drawing.Point(9, 8);
			this.HeaderTable.Name = "HeaderTable";
			this.HeaderTable.RowCount = 1;
			this.HeaderTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.HeaderTable.Size = new System.Drawing.Size(130, 32);
			this.HeaderTable.TabIndex = 28;
			// 
			// Heading
			// 
			this.Heading.AutoSize = true;
			this.Heading.BackColor = System.Drawing.Color.Transparent;
			this.Heading.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Heading.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(109)))), ((int)(((byte)(126)))));
			this.Heading.Location = new System.Drawing.Point(35, 0);
			this.Heading.Name = "Heading";
			this.Heading.Size = new System.Drawing.Size(92, 24);
			this.Heading.TabIndex = 25;
			this.Heading.Text = "Heading";
			this.Heading.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// SubHeading
			// 
			this.SubHeading.AutoSize = true;
			this.SubHeading.BackColor = System.Drawing.Color.Transparent;
			this.SubHeading.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SubHeading.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(109)))), ((int)(((byte)(126)))));
			this.SubHeading.Location = new System.Drawing.Point(44, 37);
			this.SubHeading.Name = "SubHeading";
			this.SubHeading.Size = new System.Drawing.Size(76, 16);
			this.SubHeading.TabIndex = 27;
			this.SubHeading.Text = "Subheading";
			// 
			// HeaderImage
			// 
			this.HeaderImage.Location = new System.Drawing.Point(0, 0);
			this.HeaderImage.Margin = new System.Windows.Forms.Padding(0);
			this.HeaderImage.Name = "HeaderImage";
			this.HeaderImage.Size = new System.Drawing.Size(32, 32);
			this.HeaderImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.HeaderImage.TabIndex = 26;
			this.HeaderImage.TabStop = false;
			// 
			// HeaderToolStrip
			// 
			this.HeaderToolStrip.AutoSize = false;
			this.HeaderToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.HeaderToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HeaderLabelAsOfDate,
            this.HeaderButtonReload,
            this.HeaderLabelStartDate,
            this.HeaderButtonRefresh,
            this.HeaderLabelLoading,
            this.HeaderLoadingCircle});
			this.HeaderToolStrip.Location = new System.Drawing.Point(0, 0);
			this.HeaderToolStrip.Name = "HeaderToolStrip";
			this.HeaderToolStrip.Size = new System.Drawing.Size(559, 25);
			this.HeaderToolStrip.TabIndex = 1;
			this.HeaderToolStrip.Text = "toolStrip1";
			// 
			// HeaderLabelAsOfDate
			// 
			this.HeaderLabelAsOfDate.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.HeaderLabelAsOfDate.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
			this.HeaderLabelAsOfDate.Name = "HeaderLabelAsOfDate";
			this.HeaderLabelAsOfDate.Size = new System.Drawing.Size(31, 22);
			this.HeaderLabelAsOfDate.Text = "Date";
			this.HeaderLabelAsOfDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// HeaderButtonReload
			// 
			this.HeaderButtonReload.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.HeaderButtonReload.Image = Melretro.SQLdoctor.StandardClient.Properties.Resources.redo_16;
			this.HeaderButtonReload.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.HeaderButtonReload.Name = "HeaderButtonReload";
			this.HeaderButtonReload.Size = new System.Drawing.Size(55, 22);
			this.HeaderButtonReload.Text = "Reset";
			this.HeaderButtonReload.Click += new System.EventHandler(this.HeaderButtonReload_Click);
			// 
			// HeaderLabelStartDate
			// 
			this.HeaderLabelStartDate.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.HeaderLabelStartDate.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
			this.HeaderLabelStartDate.Name = "HeaderLabelStartDate";
			this.HeaderLabelStartDate.Size = new System.Drawing.Size(31, 22);
			this.HeaderLabelStartDate.Text = "Date";
			this.HeaderLabelStartDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// HeaderButtonRefresh
			// 
			this.HeaderButtonRefresh.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.HeaderButtonRefresh.Image = Melretro.SQLdoctor.StandardClient.Properties.Resources.refresh_16;
			this.HeaderButtonRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.HeaderButtonRefresh.Margin = new System.Windows.Forms.Padding(0, 1, 12, 2);
			this.HeaderButtonRefresh.Name = "HeaderButtonRefresh";
			this.HeaderButtonRefresh.Size = new System.Drawing.Size(66, 22);
			this.HeaderButtonRefresh.Text = "Refresh";
			this.HeaderButtonRefresh.Click += new System.EventHandler(this.HeaderButtonRefresh_Click);
			// 
			// HeaderLabelLoading
			// 
			this.HeaderLabelLoading.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.HeaderLabelLoading.Name = "HeaderLabelLoading";
			this.HeaderLabelLoading.Size = new System.Drawing.Size(59, 22);
			this.HeaderLabelLoading.Text = "Loading...";
			this.HeaderLabelLoading.Visible = false;
			// 
			// HeaderLoadingCircle
			// 
			this.HeaderLoadingCircle.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.HeaderLoadingCircle.LoadingCircleControl.AccessibleName = "HeaderLoadingCircle";
			this.HeaderLoadingCircle.LoadingCircleControl.Active = false;
			this.HeaderLoadingCircle.LoadingCircleControl.Color = System.Drawing.Color.DarkGray;
			this.HeaderLoadingCircle.LoadingCircleControl.InnerCircleRadius = 5;
			this.HeaderLoadingCircle.LoadingCircleControl.Location = new System.Drawing.Point(335, 1);
			this.HeaderLoadingCircle.LoadingCircleControl.Name = "HeaderLoadingCircle";
			this.HeaderLoadingCircle.LoadingCircleControl.NumberSpoke = 12;
			this.HeaderLoadingCircle.LoadingCircleControl.OuterCircleRadius = 11;
			this.HeaderLoadingCircle.LoadingCircleControl.RotationSpeed = 100;
			this.HeaderLoadingCircle.LoadingCircleControl.Size = new System.Drawing.Size(26, 22);
			this.HeaderLoadingCircle.LoadingCircleControl.SpokeThickness = 2;
			this.HeaderLoadingCircle.LoadingCircleControl.StylePreset = MRG.Controls.UI.LoadingCircle.StylePresets.MacOSX;
			this.HeaderLoadingCircle.LoadingCircleControl.TabIndex = 1;
			this.HeaderLoadingCircle.LoadingCircleControl.Text = "loadingCircleToolStripMenuItem1";
			this.HeaderLoadingCircle.LoadingCircleControl.Visible = false;
			this.HeaderLoadingCircle.Name = "HeaderLoadingCircle";
			this.HeaderLoadingCircle.Size = new System.Drawing.Size(26, 22);
			this.HeaderLoadingCircle.Text = "loadingCircleToolStripMenuItem1";
			this.HeaderLoadingCircle.Visible = false;
			// 
			// HeaderGradient
			// 
			this.HeaderGradient.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.HeaderGradient.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.HeaderGradient.GradientColors = new System.Drawing.Color[] {
            System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(226)))), ((int)(((byte)(236))))),
            System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(226)))), ((int)(((byte)(236))))),
            System.Drawing.Color.White};
			this.HeaderGradient.Location = new System.Drawing.Point(0, 56);
			this.HeaderGradient.Name = "HeaderGradient";
			this.HeaderGradient.Rotation = 0F;
			this.HeaderGradient.Size = new System.Drawing.Size(559, 2);
			this.HeaderGradient.TabIndex = 24;
			// 
			// BaseView
			// 
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.HeaderPanel);
			this.Name = "BaseView";
			this.Size = new System.Drawing.Size(559, 194);
			this.HeaderPanel.ResumeLayout(false);
			this.HeaderPanel.PerformLayout();
			this.HeaderTable.ResumeLayout(false);
			this.HeaderTable.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.HeaderImage)).EndInit();
			this.HeaderToolStrip.ResumeLayout(false);
			this.HeaderToolStrip.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
