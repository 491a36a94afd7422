using System.Drawing;
using System.Windows.Forms;

namespace Melretro.SQLdoctor.StandardClient.Controls
{
    partial class ServerHealthMetric
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private TableLayoutPanel tableLayoutPanel1;
        private Label lblBaseline;
        private Label lblMetricValue;
        private Label lblMetricName;
        private Label lblCategoryName;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private TextBox txbxBaselineLow;
        private TextBox txbxBaselineHigh;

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

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.lblBaseline = new Label();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.txbxBaselineLow = new TextBox();
            this.txbxBaselineHigh = new TextBox();
            this.lblMetricValue = new Label();
            this.lblMetricName = new Label();
            this.lblCategoryName = new Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblMetricValue, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblMetricName, 0, 0);
            this.tableLayoutPanel1.Location = new Point(20, 20);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new Size(460, 60);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.lblBaseline, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(325, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 44.44444F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 55.55556F));
            this.tableLayoutPanel2.Size = new Size(132, 54);
            this.tableLayoutPanel2.TabIndex = 3;
            // 
            // lblBaseline
            // 
            this.lblBaseline.AutoSize = true;
            this.lblBaseline.Dock = DockStyle.Fill;
            this.lblBaseline.Location = new Point(3, 0);
            this.lblBaseline.Name = "lblBaseline";
            this.lblBaseline.Size = new Size(126, 23);
            this.lblBaseline.TabIndex = 2;
            this.lblBaseline.Text = "Normal Range ({0})";
            this.lblBaseline.TextAlign = ContentAlignment.BottomCenter;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel3.Controls.Add(this.txbxBaselineLow, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.txbxBaselineHigh, 1, 0);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(3, 26);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel3.Size = new Size(126, 25);
            this.tableLayoutPanel3.TabIndex = 3;
            // 
            // txbxBaselineLow
            // 
            this.txbxBaselineLow.Location = new Point(3, 3);
            this.txbxBaselineLow.MaxLength = 5;
            this.txbxBaselineLow.Name = "txbxBaselineLow";
            this.txbxBaselineLow.Size = new Size(57, 20);
            this.txbxBaselineLow.TabIndex = 0;
            this.txbxBaselineLow.Text = "Low";
            this.txbxBaselineLow.TextAlign = HorizontalAlignment.Center;
            this.txbxBaselineLow.KeyDown += new KeyEventHandler(this.textBox_KeyDown);
            this.txbxBaselineLow.Leave += new System.EventHandler(this.txbxBaselineLow_Leave);
            this.txbxBaselineLow.KeyPress += new KeyPressEventHandler(this.textBox_KeyPress);
            this.txbxBaselineLow.Enter += new System.EventHandler(this.txbxBaselineLow_Enter);
            // 
            // txbxBaselineHigh
            // 
            this.txbxBaselineHigh.Location = new Point(66, 3);
            this.txbxBaselineHigh.MaxLength = 5;
            this.txbxBaselineHigh.Name = "txbxBaselineHigh";
            this.txbxBaselineHigh.Size = new Size(57, 20);
            this.txbxBaselineHigh.TabIndex = 1;
            this.txbxBaselineHigh.Text = "High";
            this.txbxBaselineHigh.TextAlign = HorizontalAlignment.Center;
            this.txbxBaselineHigh.KeyDown += new KeyEventHandler(this.textBox_KeyDown);
            this.txbxBaselineHigh.Leave += new System.EventHandler(this.txbxBaselineHigh_Leave);
            this.txbxBaselineHigh.KeyPress += new KeyPressEventHandler(this.textBox_KeyPress);
            this.txbxBaselineHigh.Enter += new System.EventHandler(this.txbxBaselineHigh_Enter);
            // 
            // lblMetricValue
            // 
            this.lblMetricValue.AutoSize = true;
            this.lblMetricValue.Dock = DockStyle.Left;
            this.lblMetricValue.Font = new Font("Microsoft Sans Serif", 20.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblMetricValue.Location = new Point(187, 0);
            this.lblMetricValue.Name = "lblMetricValue";
            this.lblMetricValue.Size = new Size(74, 60);
            this.lblMetricValue.TabIndex = 1;
            this.lblMetricValue.Text = "N / A";
            this.lblMetricValue.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblMetricName
            // 
            this.lblMetricName.AutoSize = true;
            this.lblMetricName.Dock = DockStyle.Right;
            this.lblMetricName.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblMetricName.ForeColor = Color.FromArgb(75, 108, 153);
            this.lblMetricName.Location = new Point(54, 0);
            this.lblMetricName.Name = "lblMetricName";
            this.lblMetricName.Size = new Size(127, 60);
            this.lblMetricName.TabIndex = 0;
            this.lblMetricName.Text = "MetricName";
            this.lblMetricName.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblCategoryName
            // 
            this.lblCategoryName.AutoSize = true;
            this.lblCategoryName.BackColor = Color.Transparent;
            this.lblCategoryName.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblCategoryName.ForeColor = Color.Black;
            this.lblCategoryName.Location = new Point(33, 4);
            this.lblCategoryName.Name = "lblCategoryName";
            this.lblCategoryName.Size = new Size(112, 16);
            this.lblCategoryName.TabIndex = 1;
            this.lblCategoryName.Text = "CategoryName";
            // 
            // ServerHealthMetric
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.border;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.Controls.Add(this.lblCategoryName);
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.Name = "ServerHealthMetric";
            this.Size = new Size(500, 100);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
