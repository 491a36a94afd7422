using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.State;

namespace Melretro.SQLdoctor.StandardClient.Controls
{
	/// <summary>
	/// Paints the status history of an analysis state.
	/// </summary>
	public class AnalysisStateHistory : UserControl
	{
        #region Variables
        private List<AnalysisStateInfoHistory> _history;
        private int _columnWidth;
        #endregion

        #region Designer Variables
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Container components = null;
        #endregion

        public AnalysisStateHistory()
        {
            // All painting happens in OnPaint into a double buffer, and ResizeRedraw repaints the
            // whole control on resize, so rows do not flicker during frequent updates.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
		}

        protected override void OnPaint(PaintEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            if (e.Graphics == null)
            {
                return;
            }

            //Clear ourselves
            using (Brush b = new SolidBrush(BackColor))
            {
                e.Graphics.FillRectangle(b, ClientRectangle);
            }

            if (_history == null)
            {
                return;
            }

            // Each entry takes one row, Font.Height apart, and the status column starts at
            // _columnWidth, just right of the widest timestamp.
            int y = 0;
            using (Brush br = new SolidBrush(ForeColor))
            {
                foreach (AnalysisStateInfoHistory entry in _history)
                {
                    e.Graphics.DrawString(entry.Time.ToString(), Font, br, 0, y);
                    e.Graphics.DrawString(entry.Status, Font, br, _columnWidth, y);
                    y += Font.Height;
                }
            }
        }

        internal void UpdateHistory(List<AnalysisStateInfoHistory> h)
        {
            // This keeps the caller's list rather than a copy; AnalysisStateDetails passes a fresh
            // reversed copy each time.
            _history = h;
            RecalcClient();
        }

        /// <summary>
        /// This recalcs the entry rect, called whenever the history is updated.
        /// </summary>
        private void RecalcClient()
        {
            //Width for the Date/Time = text.width + padding
            _columnWidth = 0;
            // Example: timestamps measuring 110 and 118 pixels give a column width of 122 after
            // the 4-pixel gap.
            if (_history != null)
            {
                foreach (AnalysisStateInfoHistory entry in _history)
                {
                    _columnWidth = Math.Max(_columnWidth, TextRenderer.MeasureText(entry.Time.ToString(), Font).Width);
                }
            }

            //Increase the size of the column by 4
            _columnWidth += 4;

            //Calculate the new height and snag the entire client
            int lines = 0;
            if (_history != null)
            {
                lines = _history.Count;
            }

            // An empty or null history still keeps one line of height, so the control never
            // shrinks to zero.
            if (lines < 1)
            {
                lines = 1;
            }

            int h = Font.Height * lines;
            if (ClientSize.Height != h)
            {
                // Only the height changes here; AnalysisStateDetails sizes itself from this
                // control's Bottom.
                ClientSize = new Size(ClientSize.Width, h);
            }
        }

        #region Designer

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // AnalysisStateHistory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "AnalysisStateHistory";
            this.Size = new System.Drawing.Size(117, 59);
            this.ResumeLayout(false);

		}
		#endregion
        #endregion
    }
}
