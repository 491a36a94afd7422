/*
 * Paints a priority bar into a given rectangle: a light grey back, a fill proportional to the
 * priority in a colour chosen by band, and a grey outline on top.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Melretro.SQLdoctor.StandardClient.Controls
{
    /// <summary>
    /// Draws a priority (0 to 100) as a bar: filled to the priority, green to red as it rises.
    /// </summary>
    public static class PriorityBar
    {
        public static void Draw(Graphics g, Rectangle bounds, float priority)
        {
            // Clamping keeps the fill inside the bounds, so 130 draws as 100 and -5 as 0.
            float p = Math.Max(0, Math.Min(100, priority));
            // Bands: 75 and up is Firebrick, 50 and up DarkOrange, 25 and up Gold, below that
            // ForestGreen.
            Color color = p >= 75 ? Color.Firebrick : p >= 50 ? Color.DarkOrange : p >= 25 ? Color.Gold : Color.ForestGreen;
            using (var back = new SolidBrush(Color.FromArgb(230, 230, 230)))
                g.FillRectangle(back, bounds);
            // For example, a width of 80 and a priority of 60 fill 48 pixels.
            var filled = new Rectangle(bounds.X, bounds.Y, (int)Math.Round(bounds.Width * p / 100), bounds.Height);
            // A zero width, as at priority 0, is skipped because a gradient brush needs a
            // non-empty rectangle.
            if (filled.Width > 0)
                using (var brush = new LinearGradientBrush(filled, ControlPaint.Light(color), color, LinearGradientMode.Vertical))
                    g.FillRectangle(brush, filled);
            g.DrawRectangle(Pens.Gray, bounds);
        }

        private static class ControlPaint
        {
            public static Color Light(Color c)
            {
                // Moves each channel halfway toward white, so Firebrick (178, 34, 34) becomes
                // (216, 144, 144) for the top of the fill's gradient.
                return Color.FromArgb(c.A, (c.R + 255) / 2, (c.G + 255) / 2, (c.B + 255) / 2);
            }
        }
    }
}
