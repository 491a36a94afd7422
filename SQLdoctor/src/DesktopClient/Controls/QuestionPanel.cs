/*
 * Draws a speech-bubble shape as the panel's background: a rounded rectangle filled with one
 * color, optionally outlined, with a triangular pointer rising from its top edge. The appearance
 * properties store values in fields, reject negatives and invalidate the control, and OnResize
 * invalidates too. OnPaintBackground then rebuilds the whole outline from the current fields and
 * client size on each paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Melretro.SQLdoctor.DesktopClient.Controls
{
    /// <summary>
    /// Shows the standard Panel icon for this control in the designer toolbox.
    /// </summary>
    [ToolboxBitmap(typeof (Panel))]
    public class QuestionPanel : Panel 
    {
        #region fields

        private Color _bubbleBackColor = Color.White;
        private Color _bubbleBorderColor = Color.FromArgb(150, 166, 197);
        private bool _showBubbleBorder = true;
        private int _bubbleBorderWidth = 1;
        private int _bubbleCornerRadius = 5;
        /// <summary>
        /// The pointer fills the band from y=0 down to this height, and the bubble body starts at
        /// this y, so the body is that many pixels shorter than the client area.
        /// </summary>
        private int _pointerHeight = 16;
        private int _pointerWidth = 27;
        /// <summary>
        /// X of the pointer's left base corner, measured from the client area's left edge rather
        /// than from the rounded corner.
        /// </summary>
        private int _pointerPositionX = 35;

        #endregion

        public QuestionPanel()
        {
            // These three styles together make the background and foreground paint in one
            // off-screen pass, so repainting the whole bubble does not flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer, true);
        }

        #region properties

        [Category("Appearance")]
        public Color BubbleBackColor
        {
            get { return _bubbleBackColor; }
            // Each appearance setter calls Invalidate so the new value shows on the next paint. No
            // setter checks the value against the control's size.
            set 
            { 
                _bubbleBackColor = value;
                Invalidate();
            }
        }

        [DefaultValue(true)]
        [Category("Appearance")]
        public bool ShowBubbleBorder
        {
            get { return _showBubbleBorder; }
            set 
            { 
                _showBubbleBorder = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        public Color BubbleBorderColor
        {
            get { return _bubbleBorderColor; }
            set 
            {
                _bubbleBorderColor = value;
                Invalidate();
            }
        }

        [DefaultValue(1)]
        [Category("Appearance")]
        public int BubbleBorderWidth
        {
            get { return _bubbleBorderWidth; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("The border width must be greater than or equal to zero.");
                }
                
                _bubbleBorderWidth = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        public int BubbleCornerRadius
        {
            get { return _bubbleCornerRadius;}
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("The border corner radius must be greater than or equal to zero.");
                }
                _bubbleCornerRadius = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        public int PointerHeight
        {
            get { return _pointerHeight; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("The pointer height must be greater than or equal to zero.");
                }
                _pointerHeight = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        public int PointerWidth
        {
            get { return _pointerWidth; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("The pointer width must be greater than or equal to zero.");
                }
                _pointerWidth = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        public int PointerPositionX
        {
            get { return _pointerPositionX; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("The pointer's X position must be greater than or equal to zero.");
                }
                _pointerPositionX = value; 
                Invalidate();
            }
        }

        #endregion

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The outline depends on ClientRectangle, and ResizeRedraw is not set. Without this
            // call, only newly exposed areas would repaint after a resize, leaving stale edges.
            Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (e.Graphics == null)
                return;
            
            // Antialiasing smooths the arcs and the slanted pointer sides. The base call fills the
            // whole client area with BackColor, which stays visible beside the pointer and outside
            // the rounded corners.
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            base.OnPaintBackground(e);

            using (GraphicsPath path = new GraphicsPath())
            {
                Rectangle rc = ClientRectangle;

                // Shrinking by one keeps the right and bottom edges on the last visible pixel. A
                // 200-wide panel draws its right side at x=199 instead of just outside the
                // control.
                rc.Width -= 1;
                rc.Height -= 1;
                // Top edge, running from the top-left corner to the pointer's left base.
                path.AddLine(_bubbleCornerRadius, _pointerHeight, _pointerPositionX, _pointerHeight);
                // Left side of the pointer, up to its apex at y=0. With the defaults, 35 + 27/2 =
                // 48 by integer division, so the apex sits at x=48.
                path.AddLine(_pointerPositionX, _pointerHeight, _pointerPositionX + (_pointerWidth / 2), 0);
                // No segment is added for the pointer's right side. GraphicsPath joins the apex to
                // this line's start, (62,16) by default, with a connecting line.
                path.AddLine(_pointerPositionX + _pointerWidth, _pointerHeight, rc.Width - (_bubbleCornerRadius * 2), _pointerHeight);
                // Each corner arc uses a square of side 2 × radius, and the angles pick the
                // quarter of it. Here 270 with a sweep of 90 is the top-right corner. With the
                // default radius of 5 that square is 10 by 10.
                // A radius of 0 adds no arcs, since GDI+ refuses an arc of zero size; the lines
                // then meet in square corners.
                if (_bubbleCornerRadius > 0)
                path.AddArc(rc.Width - (_bubbleCornerRadius * 2), _pointerHeight, _bubbleCornerRadius * 2,
                                   _bubbleCornerRadius * 2, 270, 90);
                path.AddLine(rc.Width, _bubbleCornerRadius + _pointerHeight, rc.Width, rc.Height - (_bubbleCornerRadius * 2));
                if (_bubbleCornerRadius > 0)
                path.AddArc(rc.Width - (_bubbleCornerRadius * 2), rc.Height - (_bubbleCornerRadius * 2), _bubbleCornerRadius * 2,
                                   _bubbleCornerRadius * 2, 0, 90);
                path.AddLine(rc.Width - (_bubbleCornerRadius * 2), rc.Height, _bubbleCornerRadius, rc.Height);
                if (_bubbleCornerRadius > 0)
                path.AddArc(0, rc.Height - (_bubbleCornerRadius * 2), (_bubbleCornerRadius * 2), (_bubbleCornerRadius * 2), 90, 90);
                path.AddLine(0, rc.Height - (_bubbleCornerRadius * 2), 0, _bubbleCornerRadius + _pointerHeight);
                if (_bubbleCornerRadius > 0)
                path.AddArc(0, _pointerHeight, (_bubbleCornerRadius * 2), (_bubbleCornerRadius * 2), 180, 90);
                // Joins the last arc back to the start of the top edge, so FillPath and DrawPath
                // both get a closed shape.
                path.CloseFigure();

                // The fill is drawn before the border so the pen stroke lies on top. The stroke is
                // centered on the path, so half of a wide border falls outside the fill.
                using (SolidBrush brush = new SolidBrush(_bubbleBackColor))
                {
                    e.Graphics.FillPath(brush, path);
                }

                if (_showBubbleBorder)
                {
                    // A width of zero still draws a line, because GDI+ renders a zero-width pen at
                    // its thinnest visible width.
                    using (Pen p = new Pen(_bubbleBorderColor, _bubbleBorderWidth))
                    {
                        e.Graphics.DrawPath(p, path);
                    }
                }
            }
        }
    }
}
