/*
 * Paints a panel's background as an evenly spaced linear gradient through any number of colours.
 * When the panel has no area or fewer than two colours are set, it falls back to the normal
 * background fill.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Melretro.SQLdoctor.CommonGUI.Controls.Panels
{
    /// <summary>
    /// A panel whose background is a gradient through GradientColors, at the angle Rotation.
    /// </summary>
    public class MultiGradientPanel : Panel
    {
        public MultiGradientPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            GradientColors = new[] { Color.White, Color.White };
        }

        public Color[] GradientColors { get; set; }

        public float Rotation { get; set; }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (Width <= 0 || Height <= 0 || GradientColors == null || GradientColors.Length < 2)
            {
                base.OnPaintBackground(e);
                return;
            }
            // The constructor needs the two end colours, but the interpolation blend set below
            // replaces them.
            using (var brush = new LinearGradientBrush(ClientRectangle, GradientColors[0], GradientColors[GradientColors.Length - 1], Rotation))
            {
                var blend = new ColorBlend(GradientColors.Length) { Colors = GradientColors, Positions = new float[GradientColors.Length] };
                for (int i = 0; i < GradientColors.Length; i++)
                    blend.Positions[i] = (float)i / (GradientColors.Length - 1);
                brush.InterpolationColors = blend;
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }
    }
}
