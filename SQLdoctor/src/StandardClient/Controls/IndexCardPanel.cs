/*
 * Paints a card by hand. When ShowHeader is on, it draws a 24-pixel band split into two 12-pixel
 * vertical gradients with the title over it, then a one-pixel border around the whole control. The
 * four header colours stay Color.Empty until the owner sets them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Melretro.SQLdoctor.StandardClient.Controls
{
    /// <summary>
    /// A panel drawn as an index card: a border, and optionally a header band with the title over a two-part
    /// gradient.
    /// </summary>
    public class IndexCardPanel : UserControl
    {
        private const int HeaderHeight = 24;

        public IndexCardPanel()
        {
            // ResizeRedraw repaints the whole card on every resize so the gradients and border
            // stretch with it; double buffering keeps those repaints from flickering.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            CardBorderColor = Color.Gray;
            ShowHeader = true;
            Margin = new Padding(8);
        }

        public string Title { get; set; }
        public Color CardBorderColor { get; set; }
        public bool ShowHeader { get; set; }
        public Color HeaderTopGradientBegin { get; set; }
        public Color HeaderTopGradientEnd { get; set; }
        public Color HeaderBottomGradientBegin { get; set; }
        public Color HeaderBottomGradientEnd { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The header is skipped on a control two pixels wide or less.
            if (ShowHeader && Width > 2)
            {
                var top = new Rectangle(0, 0, Width, HeaderHeight / 2);
                var bottom = new Rectangle(0, HeaderHeight / 2, Width, HeaderHeight / 2);
                using (var brush = new LinearGradientBrush(top, HeaderTopGradientBegin, HeaderTopGradientEnd, LinearGradientMode.Vertical))
                    e.Graphics.FillRectangle(brush, top);
                using (var brush = new LinearGradientBrush(bottom, HeaderBottomGradientBegin, HeaderBottomGradientEnd, LinearGradientMode.Vertical))
                    e.Graphics.FillRectangle(brush, bottom);
                // The title sits 6 pixels in from each side, centred vertically in the band, and
                // is cut with an ellipsis when too long.
                TextRenderer.DrawText(e.Graphics, Title, Font, new Rectangle(6, 0, Width - 12, HeaderHeight), ForeColor,
                                      TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            // The outline uses Width - 1 and Height - 1 because a pen outline reaches one pixel
            // past the rectangle's size, which would fall outside the control.
            using (var pen = new Pen(CardBorderColor))
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }
    }
}
