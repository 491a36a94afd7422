/*
 * Fills a panel's client area with a two-colour linear gradient instead of the plain background,
 * and repaints the whole area on every resize because the gradient is stretched to the current
 * size.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Melretro.SQLdoctor.CommonGUI.Controls.Panels
{
    /// <summary>
    /// A borderless panel filled from BackColor to GradientColor at the angle Rotation.
    /// </summary>
    public class GradientPanelWithoutBorder : Panel
    {
        public GradientPanelWithoutBorder()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            GradientColor = Color.White;
        }

        public Color GradientColor { get; set; }

        public float Rotation { get; set; }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // A zero-width or zero-height rectangle cannot define a gradient, so such a panel
            // paints nothing.
            if (Width <= 0 || Height <= 0)
                return;
            using (var brush = new LinearGradientBrush(ClientRectangle, BackColor, GradientColor, Rotation))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }
    }
}
