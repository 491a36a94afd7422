using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.State;


namespace Melretro.SQLdoctor.StandardClient.Controls
{
	/// <summary>
	/// Summary description for AnalysisStateList.
	/// </summary>
	public class AnalysisStateList : UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Container components = null;

        public AnalysisStateList()
		{
			InitializeComponent();
		}

        internal void UpdateState(AnalysisStateInfoCollection asic)
        {
            // A null collection leaves the existing rows untouched.
            if (asic == null)
            {
                return;
            }

            try
            {
                // Redrawing is stopped while rows are added and resized. The finally block always
                // unlocks, even if an update throws.
                LockWindowUpdate(Handle);

                // Adding and resizing rows can move the scroll position, so it is restored
                // afterwards.
                int originalScroll = VerticalScroll.Value;
                foreach (AnalysisStateInfo asi in asic)
                {
                    UpdateState(asi);
                }
                if (originalScroll != VerticalScroll.Value)
                {
                    VerticalScroll.Value = originalScroll;
                    // The value is assigned a second time because a single assignment can leave
                    // the scroll bar thumb out of step with the content.
                    VerticalScroll.Value = originalScroll;
                }
            }
            finally
            {
                LockWindowUpdate(IntPtr.Zero);
            }
        }

        /// <summary>
        /// This will update itself if an AnalysisStateDetails exists that corresponds to asi.
        /// or add a new AnalysisStateDetails to indicate the new state.
        /// </summary>
        /// <param name="asi"></param>
        private void UpdateState(AnalysisStateInfo asi)
        {
            AnalysisStateDetails asd = null;

            // Rows are keyed by AnalysisStateType, and the first row with the same type takes the
            // update.
            foreach (Control c in Controls)
            {
                asd = c as AnalysisStateDetails;
                if (asd != null)
                {
                    if (asi.AnalysisStateType == asd.AnalysisStateType)
                    {
                        asd.UpdateState(asi);
                        return;
                    }
                }
            }

            //If we make it here, we didn't find an asd, so it's a new state
            asd = new AnalysisStateDetails(asi);
            asd.Dock = DockStyle.Top;
            Controls.Add(asd);
            // Top-docked controls are laid out starting from the back of the z-order, so sending
            // the new row to the back puts the newest stage at the top.
            asd.SendToBack();
        }

        #region WindowsControls
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}
        #endregion

        #region Native Methods
        [DllImport("user32.dll")]
        public static extern bool LockWindowUpdate(IntPtr hWndLock);
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // AnalysisStateList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "AnalysisStateList";
            this.Size = new System.Drawing.Size(213, 169);
            this.ResumeLayout(false);
		}
		#endregion
    }
}
