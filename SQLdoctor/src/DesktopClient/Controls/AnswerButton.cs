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
	public class AnswerButton : UserControl
	{
		/// <summary>
		/// Creates a new instance of AnswerButton.
		/// </summary>
		public AnswerButton()
		{
			// UserPaint with AllPaintingInWmPaint and double buffering lets OnPaint draw the whole
			// control without the system painting a background first; SupportsTransparentBackColor
			// allows a transparent BackColor.
			this.SetStyle(
				ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor |
				ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer,
				true);
		}

        /// <summary>
        /// The text to display in the "button".
        /// </summary>
		[Category("Appearance")]
		public string AnswerText
		{
			get { return _answerText; }
			set
			{
				_answerText = value;
				// Invalidate(false) repaints this control but not its child controls.
				Invalidate(false);
			}
		}

		/// <summary>
		/// Called when the mouse enters the control.
		/// </summary>
		/// <param name="e">Arguments detailing the event.</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			// OnMouseEnter sets MouseOver even while a button is held; the move handler sets it
			// only from Normal, so a move during a press keeps the pressed look.
			_buttonState = ButtonState.MouseOver;
			Invalidate(false);
			base.OnMouseEnter (e);
		}

		/// <summary>
		/// Called when the mouse clicks on the control.
		/// </summary>
		/// <param name="e">Arguments detailing the event.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			_buttonState = ButtonState.Pressed;
			Invalidate(false);
			base.OnMouseDown (e);
		}

		/// <summary>
		/// Called when the mouse button is released on the control.
		/// </summary>
		/// <param name="e">Arguments detailing the event.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Releasing the button returns to Normal, not MouseOver, even though the pointer is
			// still over the control; the next mouse move brings back the hover look.
			_buttonState = ButtonState.Normal;
			Invalidate(false);
			base.OnMouseUp (e);
		}

		/// <summary>
		/// Called when the mouse moves on the control.
		/// </summary>
		/// <param name="e">Arguments detailing the event.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (_buttonState == ButtonState.Normal)
			{
				_buttonState = ButtonState.MouseOver;
				Invalidate(false);
			}
			base.OnMouseMove (e);
		}

		/// <summary>
		/// Called when the mouse leaves the control.
		/// </summary>
		/// <param name="e">Arguments detailing the event.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			_buttonState = ButtonState.Normal;
			Invalidate(false);
			base.OnMouseLeave (e);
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
        /// Called when the control is painted
        /// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (e.Graphics == null)
			{
				return;
			}

			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			DrawPointer(e.Graphics);
			DrawTextBackground(e.Graphics);
			DrawText(e.Graphics);
		}

		private void DrawPointer(
			Graphics graphics)
		{
			if (graphics == null)
			{
				return;
			}

			using (GraphicsPath gPath = new GraphicsPath())
			{
				// The three lines form a triangle pointing right. With position (0,5), height 13
				// and width 11 the corners are (0,5), (0,18) and (11,11), as 13 / 2 truncates to
				// 6.
				gPath.AddLine(_pointerPosition.X, _pointerPosition.Y, _pointerPosition.X, (_pointerPosition.Y + _pointerHeight));
				gPath.AddLine(_pointerPosition.X, _pointerPosition.Y, (_pointerPosition.X + _pointerWidth), (_pointerPosition.Y + _pointerHeight / 2));
				gPath.AddLine((_pointerPosition.X + _pointerWidth), (_pointerPosition.Y + _pointerHeight / 2), (_pointerPosition.X), (_pointerPosition.Y + _pointerHeight));

				gPath.CloseFigure();

				Color pointerColor;
				switch (_buttonState)
				{
					case ButtonState.MouseOver:
						pointerColor = _hoverColor;
						break;
					case ButtonState.Pressed:
						pointerColor = _pressedColor;
						break;
					default:
						pointerColor = _pointerDefaultColor;
						break;
				}

				using (var brush = new SolidBrush(pointerColor))
				{
					graphics.FillPath(brush, gPath);
				}

				using (Pen pathPen = new Pen(pointerColor))
				{
					graphics.DrawPath(pathPen, gPath);
				}
			}
		}

        /// <summary>
        /// Draws the background color for the control.
        /// </summary>
		private void DrawTextBackground(
			Graphics graphics)
		{
			if (graphics == null || _buttonState == ButtonState.Normal)
			{
				return;
			}

			using (GraphicsPath gPath = new GraphicsPath())
			{
				int cornerRadius = 2;
				Rectangle bounds = ClientRectangle;

				// The background starts 7 pixels right of the pointer tip, at x = 0 + 11 + 7 = 18
				// with the defaults. Width and Height lose 1 so the border stroke stays inside the
				// client area.
				bounds.X = _pointerPosition.X + _pointerWidth + 7;
				bounds.Width = bounds.Width - 1;
				bounds.Height = bounds.Height - 1;

				// Build the rounded rectangle
				gPath.AddLine(bounds.X + cornerRadius, 0, bounds.Width - (cornerRadius * 2), 0);
				gPath.AddArc(bounds.Width - (cornerRadius * 2), 0, cornerRadius * 2, (cornerRadius * 2), 270, 90);
				gPath.AddLine(bounds.Width, cornerRadius, bounds.Width, bounds.Height - (cornerRadius * 2));
				gPath.AddArc(bounds.Width - (cornerRadius * 2), bounds.Height - (cornerRadius * 2), (cornerRadius * 2), (cornerRadius * 2), 0, 90);
				gPath.AddLine(bounds.Width - (cornerRadius * 2), bounds.Height, bounds.X + cornerRadius, bounds.Height);
				gPath.AddArc(bounds.X, bounds.Height - (cornerRadius * 2), cornerRadius * 2, cornerRadius * 2, 90, 90);
				gPath.AddLine(bounds.X, bounds.Height - (cornerRadius * 2), bounds.X, cornerRadius);
				gPath.AddArc(bounds.X, 0, cornerRadius * 2, cornerRadius * 2, 180, 90);

				gPath.CloseFigure();

				// draw background
				using (SolidBrush brush = new SolidBrush(_buttonState == ButtonState.MouseOver ? _hoverColor : _pressedColor))
				{
					graphics.FillPath(brush, gPath);
				}

				// draw border
				using (Pen borderPen = new Pen(_buttonState == ButtonState.MouseOver ? _hoverColor : _pressedColor))
				{
					graphics.DrawPath(borderPen, gPath);
				}
			}
		}

        /// <summary>
        /// draws the answer text
        /// </summary>
  		private void DrawText(
			Graphics graphics)
		{
			if (graphics == null)
			{
				return;
			}

			using (SolidBrush textBrush = new SolidBrush(_buttonState == ButtonState.Normal ? Color.Black : Color.White))
			{
				Rectangle bounds = ClientRectangle;

				// The text starts 3 pixels inside the background, at x = 11 + 10 = 21, and 4
				// pixels down. Width is not reduced by that offset, so the layout rectangle
				// extends past the right edge and the ellipsis trimming applies only at the
				// clipped width.
				bounds.X = _pointerPosition.X + _pointerWidth + 10;
				bounds.Y = 4;
				bounds.Width = bounds.Width - 1;
				bounds.Height = bounds.Height - 1;

				using (StringFormat strFormat = new StringFormat())
				{
				strFormat.Trimming = StringTrimming.EllipsisWord;

				graphics.DrawString(_answerText, Font, textBrush, bounds, strFormat);
				}
			}
		}

		private enum ButtonState
		{
			Normal,
			MouseOver,
			Pressed
		}

		private ButtonState _buttonState;

		private Point _pointerPosition = new Point(0, 5);

		private int _pointerHeight = 13;
		private int _pointerWidth = 11;

		private Color _pointerDefaultColor = Color.FromArgb(26, 106, 150);
		private Color _hoverColor = Color.FromArgb(198, 64, 27);
		private Color _pressedColor = Color.FromArgb(170, 34, 12);

		/// <summary>
		/// This placeholder is shown until AnswerText is set.
		/// </summary>
		private string _answerText = "< Answer Text >";
	}
}
