using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace Melretro.SQLdoctor.DesktopClient.Controls
{
    /// <summary>
    /// Custom UI control for the Advanced Filter dialog.
    /// </summary>
    [ToolboxItem(true)]
    public class FilterButton : UserControl
    {
        #region Fields

        private ButtonState _buttonState;

        private bool _isChecked;

        private String _filterText = "Text";

        /// <summary>
        /// These colours are used only while the button is checked; an unchecked button draws no
        /// background.
        /// </summary>
        private Color _checkedBackgroundColor = Color.FromArgb(109, 132, 180);
        private Color _checkedBorderColor = Color.FromArgb(67, 96, 157);

        #endregion
        #region Construction/Disposal

        /// <summary>
        /// Creates a new instance of FilterButton.
        /// </summary>
        public FilterButton()
        {
            // This is the unchecked text colour; checked text is always white.
            ForeColor = Color.FromArgb(59, 89, 152);

            this.SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer,
                true);

        }


        #endregion

        #region Properties

        /// <summary>
        /// The text to display on the button.
        /// </summary>
        [Category("Appearance")]
        public String FilterText
        {
            get { return _filterText; }
            set { _filterText = value; Invalidate(false); }
        }

        /// <summary>
        /// Whether or not this control is checked.
        /// </summary>
        [Category("Appearance")]
        public bool Checked
        {
#pragma warning disable 1591
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                Invalidate(false);
            }
#pragma warning restore 1591
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Called when the mouse enters the control.
        /// </summary>
        /// <param name="e">Arguments detailing the event.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            _buttonState = ButtonState.MouseOver;
            Invalidate(false);

            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Called when the control is clicked upon with the mouse.
        /// </summary>
        /// <param name="e">Arguments detailing the event.</param>
        protected override void OnClick(EventArgs e)
        {
            // A click only ever checks the button. Clicking a checked button returns early without
            // raising Click, so it cannot be unchecked by the mouse; only the Checked setter can
            // clear it.
            if (_isChecked == false)
            {
                _isChecked = true;
                Invalidate(false);
            }
            else
                return;
            base.OnClick(e);
        }

        /// <summary>
        /// Called when the mouse moves on the control.
        /// </summary>
        /// <param name="e">Arguments detailing the event.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_buttonState != ButtonState.MouseOver)
            {
                _buttonState = ButtonState.MouseOver;
                Invalidate(false);
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Called when the mouse leaves the control.
        /// </summary>
        /// <param name="e">Arguments detailing the event.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            _buttonState = ButtonState.Normal;
            Invalidate(false);
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Called when the control is resized.
        /// </summary>
        /// <param name="e">Arguments detailing the event.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        /// <summary>
        /// Called when the control is rendered.  Handles rendering the image on the control.
        /// </summary>
        /// <param name="e">Arguments detailing the event.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (e.Graphics == null)
            {
                return;
            }

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            DrawBackground(e.Graphics);
            DrawText(e.Graphics);
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Handles drawing the background on the control.
        /// </summary>
        /// <param name="graphics">The graphics object associated with the control's device context.</param>
        private void DrawBackground(Graphics graphics)
        {
            // An unchecked button has no background or border; only its text is drawn.
            if (graphics == null || _isChecked == false)
            {
                return;
            }

            using (GraphicsPath gPath = new GraphicsPath())
            {
                int cornerRadius = 2;
                Rectangle bounds = ClientRectangle;

                // Width and Height lose 1 so the right and bottom border strokes fall inside the
                // client area.
                bounds.Width = bounds.Width - 1;
                bounds.Height = bounds.Height - 1;

                // Build the rounded rectangle
                gPath.AddLine(bounds.X + cornerRadius, 0, bounds.Width - (cornerRadius * 2), 0);
                gPath.AddArc(bounds.Width - (cornerRadius * 2), 0, (cornerRadius * 2), (cornerRadius * 2), 270, 90);
                gPath.AddLine(bounds.Width, cornerRadius, bounds.Width, bounds.Height - (cornerRadius * 2));
                gPath.AddArc(bounds.Width - (cornerRadius * 2), bounds.Height - (cornerRadius * 2), (cornerRadius * 2), (cornerRadius * 2), 0, 90);
                gPath.AddLine(bounds.Width - (cornerRadius * 2), bounds.Height, bounds.X + cornerRadius, bounds.Height);
                gPath.AddArc(bounds.X, bounds.Height - (cornerRadius * 2), cornerRadius * 2, cornerRadius * 2, 90, 90);
                gPath.AddLine(bounds.X, bounds.Height - (cornerRadius * 2), bounds.X, cornerRadius);
                gPath.AddArc(bounds.X, 0, cornerRadius * 2, cornerRadius * 2, 180, 90);

                gPath.CloseFigure();

                // draw background
                using (SolidBrush brush = new SolidBrush(_checkedBackgroundColor))
                {
                    graphics.FillPath(brush, gPath);
                }

                // draw border
                using (Pen borderPen = new Pen(_checkedBorderColor))
                {
                    graphics.DrawPath(borderPen, gPath);
                }
            }
        }

        /// <summary>
        /// Handles drawing the text on the control.
        /// </summary>
        /// <param name="graphics">The graphics object associated with the control's device context.</param>
        private void DrawText(
            Graphics graphics)
        {
            if (graphics == null)
            {
                return;
            }

            using (SolidBrush textBrush = new SolidBrush((_isChecked == true) ? Color.White : ForeColor))
            {
                Rectangle bounds = ClientRectangle;

                // The text is drawn in a font built from the control's Font for this paint only;
                // only the style changes. Hover underlines the text only while the button is
                // unchecked, and both states are bold.
                using (StringFormat strFormat = new StringFormat())
                using (Font font = ((_buttonState == ButtonState.MouseOver) && (_isChecked == false)) ? new Font(Font, FontStyle.Bold | FontStyle.Underline) : new Font(Font, FontStyle.Bold))
                {
                strFormat.Alignment = StringAlignment.Center;
                strFormat.LineAlignment = StringAlignment.Center;
                strFormat.Trimming = StringTrimming.EllipsisWord;

                // The text is centred on both axes over the full client rectangle and trimmed at a
                // word with an ellipsis when it does not fit.
                graphics.DrawString(_filterText, font, textBrush, bounds, strFormat);
                }
            }
        }

        #endregion

        /// <summary>
        /// There is no pressed state here, unlike AnswerButton; being checked is held separately in
        /// _isChecked.
        /// </summary>
        private enum ButtonState
        {
            Normal,
            MouseOver,
        }
    }
}
