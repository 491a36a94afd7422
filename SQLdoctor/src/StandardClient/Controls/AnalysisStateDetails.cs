/*
 * A user control that shows one analysis state: a bold type caption, a status line, a progress
 * bar, a completion or error icon, and a history panel that a link toggles open or closed. Each
 * UpdateState call copies the values from the current AnalysisStateInfo onto these child controls
 * and then calls UpdateSize. UpdateSize reads the _expanded flag to set the control's height, and
 * it feeds the history panel only while that panel is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Melretro.SQLdoctor.Common.Helpers;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common;
using Wintellect.PowerCollections;

using Melretro.SQLdoctor.Common;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.State;

namespace Melretro.SQLdoctor.StandardClient.Controls
{
    /// <summary>
    /// Class (user control) that contains details about a particular AnalysisStateInfo object.
    /// </summary>
    ///  
    public class AnalysisStateDetails : UserControl
    {
#region Variables
        private const int PADDING = 6;
    
        /// <summary>
        /// Starts false, so a new control shows collapsed with the history panel hidden.
        /// </summary>
        private bool _expanded;
#endregion

#region Properties
        public AnalysisStateType AnalysisStateType { get { return AnalysisStateInfo.AnalysisStateType; } }
        public AnalysisStateInfo AnalysisStateInfo { get; private set; }
#endregion

#region ControlHacking
        private IContainer components;
        private Label label1;
		private Label lblStateType;
		private ProgressBar progress;
        private Label lblCurrentStatus;
        private PictureBox pictureState;
#endregion
        private LinkLabel lnkMoreDetails;
        private AnalysisStateHistory history;

        private List<Pair<Control, Control>> _rows = new List<Pair<Control, Control>>();

        private AnalysisStateDetails()
		{
			InitializeComponent();
		}

        /// <summary>
        /// public constructor that takes an AnalysisStateInfo object.
        /// </summary>
        /// <param name="asi"></param>
        public AnalysisStateDetails(AnalysisStateInfo asi)
            : this()
        {
            AnalysisStateInfo = asi;
            UpdateState();
        }

        // Update ourselves to reflect changes to the AnalysisStateInfo object.

        internal void UpdateState(AnalysisStateInfo asi)
        {
            AnalysisStateInfo = asi;
            UpdateState();
        }

		private void UpdateState()
		{
		    try
		    {
		        lblStateType.Text = ApplicationHelper.GetEnumDescription(AnalysisStateInfo.AnalysisStateType);

		        // The Value is lowered before Maximum changes, so that Value never sits above the
		        // new Maximum.
		        if (progress.Value > AnalysisStateInfo.Max)
		        {
		            progress.Value = AnalysisStateInfo.Max;
		        }

		        progress.Maximum = AnalysisStateInfo.Max;
		        // A ProgressBar throws when Value falls outside Minimum..Maximum. Such errors land
		        // in the catch below, and UpdateSize still runs after it.
		        progress.Value = AnalysisStateInfo.Current;


		        lblCurrentStatus.Text = AnalysisStateInfo.Status;

		        // The icon shows OK only at completion, for example 5 of 5. Cancellation forces it
		        // visible with the error image, whatever the progress.
		        pictureState.Visible = AnalysisStateInfo.Max == AnalysisStateInfo.Current;
		        if (AnalysisStateInfo.Cancelled)
		        {
		            pictureState.Visible = true;
		            pictureState.Image = Properties.Resources.Error16;
		        }
		    }
		    catch (Exception e)
		    {
		        ExceptionLogger.Log("AnalysisStateDetails.UpdateState() Exception: ", e);
		    }
		    UpdateSize();
		}

	    private void UpdateHistory()
	    {
	        // The hidden panel is skipped, so UpdateSize must make it visible before it calls this
	        // method.
	        if (!history.Visible)
	        {
	            return;
	        }

	        // A reversed copy is passed on, so the order of the stored History list is left as it
	        // was.
	        var hCopy = new List<AnalysisStateInfoHistory>(AnalysisStateInfo.History);
	        hCopy.Reverse();
	        history.UpdateHistory(hCopy);
	    }

		private void lnkMoreDetails_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			_expanded = !_expanded;

			if (_expanded)
			{
				lnkMoreDetails.Text = "Hide Details";
			}
			else
			{
				lnkMoreDetails.Text = "Show Details";
			}

			UpdateSize();
		}

		private void UpdateSize()
		{
		    if (_expanded)
		    {
		        if (!history.Visible)
		        {
		            history.Visible = true;
		        }

		        // The panel is filled before Bottom is read, because filling it resizes it to one
		        // line per entry. With the 77 pixel top and three 13 pixel lines, the control's
		        // height becomes 77 + 39 + 6 = 122.
		        UpdateHistory();

		        if (Height != history.Bottom + PADDING)
		        {
		            Height = history.Bottom + PADDING;
		        }
		    }
		    else
		    {
		        // Collapsing cuts the control off at the history panel's top edge. The link above
		        // it stays visible.
		        if (Height != history.Top)
		        {
		            Height = history.Top;
		        }
		        if (history.Visible)
		        {
		            history.Visible = false;
		        }
		    }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        #region ControlDevelopersCode
        private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.lblStateType = new System.Windows.Forms.Label();
            this.progress = new System.Windows.Forms.ProgressBar();
            this.lblCurrentStatus = new System.Windows.Forms.Label();
            this.pictureState = new System.Windows.Forms.PictureBox();
            this.lnkMoreDetails = new System.Windows.Forms.LinkLabel();
            this.history = new Melretro.SQLdoctor.StandardClient.Controls.AnalysisStateHistory();
            ((System.ComponentModel.ISupportInitialize)(this.pictureState)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label1.Location = new System.Drawing.Point(0, 104);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(398, 1);
            this.label1.TabIndex = 1;
            // 
            // lblStateType
            // 
            this.lblStateType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)); 
            this.lblStateType.AutoEllipsis = true;
            this.lblStateType.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.lblStateType.ForeColor = System.Drawing.Color.FromArgb(59, 89, 152);
            this.lblStateType.Location = new System.Drawing.Point(28, 6);
            this.lblStateType.Name = "lblStateType";
            this.lblStateType.Size = new System.Drawing.Size(360, 18);
            this.lblStateType.TabIndex = 9;
            this.lblStateType.Text = "< State Type >";
            // 
            // progress
            // 
            this.progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); 
            this.progress.Location = new System.Drawing.Point(31, 45);
            this.progress.Name = "progress";
            this.progress.Size = new System.Drawing.Size(357, 12);
            this.progress.TabIndex = 10;
            // 
            // lblCurrentStatus
            // 
            this.lblCurrentStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); 
            this.lblCurrentStatus.AutoEllipsis = true;
            this.lblCurrentStatus.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblCurrentStatus.ForeColor = System.Drawing.Color.FromArgb(100, 100, 100);
            this.lblCurrentStatus.Location = new System.Drawing.Point(28, 24);
            this.lblCurrentStatus.Name = "lblCurrentStatus";
            this.lblCurrentStatus.Size = new System.Drawing.Size(360, 18);
            this.lblCurrentStatus.TabIndex = 11;
            this.lblCurrentStatus.Text = "< Details >";
            // 
            // pictureState
            // 
            this.pictureState.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.OK16;
            this.pictureState.Location = new System.Drawing.Point(5, 3);
            this.pictureState.Name = "pictureState";
            this.pictureState.Size = new System.Drawing.Size(16, 16);
            this.pictureState.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureState.TabIndex = 12;
            this.pictureState.TabStop = false;
            this.pictureState.Visible = false;
            // 
            // lnkMoreDetails
            // 
            this.lnkMoreDetails.AutoSize = true;
            this.lnkMoreDetails.Location = new System.Drawing.Point(2, 60);
            this.lnkMoreDetails.Name = "lnkMoreDetails";
            this.lnkMoreDetails.Size = new System.Drawing.Size(69, 13);
            this.lnkMoreDetails.TabIndex = 13;
            this.lnkMoreDetails.TabStop = true;
            this.lnkMoreDetails.Text = "Show Details";
            this.lnkMoreDetails.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMoreDetails_LinkClicked);
            // 
            // history
            // 
            this.history.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); 
            this.history.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.history.BackColor = System.Drawing.Color.White;
            this.history.Font = new System.Drawing.Font("Arial", 8.25F);
            this.history.Location = new System.Drawing.Point(5, 77);
            this.history.Name = "history";
            this.history.Size = new System.Drawing.Size(383, 18);
            this.history.TabIndex = 15;
            // 
            // AnalysisStateDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.history);
            this.Controls.Add(this.lnkMoreDetails);
            this.Controls.Add(this.pictureState);
            this.Controls.Add(this.lblCurrentStatus);
            this.Controls.Add(this.progress);
            this.Controls.Add(this.lblStateType);
            this.Controls.Add(this.label1);
            this.Name = "AnalysisStateDetails";
            this.Size = new System.Drawing.Size(398, 105);
            ((System.ComponentModel.ISupportInitialize)(this.pictureState)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}

        #endregion
    }
}
