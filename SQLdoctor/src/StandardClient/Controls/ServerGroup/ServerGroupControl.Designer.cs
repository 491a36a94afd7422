namespace Melretro.SQLdoctor.StandardClient.Controls.ServerGroup
{
    partial class ServerGroupControl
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowlayout = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flowlayout
            // 
            this.flowlayout.AutoScroll = true;
            this.flowlayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowlayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowlayout.Location = new System.Drawing.Point(0, 0);
            this.flowlayout.Name = "flowlayout";
            this.flowlayout.Size = new System.Drawing.Size(150, 150);
            this.flowlayout.TabIndex = 0;
            // 
            // ServerGroupControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flowlayout);
            this.Name = "ServerGroupControl";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowlayout;
    }
}
