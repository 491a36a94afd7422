/*
 * Draws a 24-pixel strip with an icon on the left and the message filling the rest. HeaderType
 * picks the background colour and the icon, and a click on either the icon or the text raises
 * MessageClicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Melretro.SQLdoctor.StandardClient.Properties;

namespace Melretro.SQLdoctor.StandardClient.Controls
{
    /// <summary>
    /// A banner across the top of a view with an error, warning or information message; clicking it raises
    /// MessageClicked.
    /// </summary>
    public class ErrorHeader : UserControl
    {
        public enum ErrorHeaderType
        {
            Error,
            Warning,
            Information,
        }

        private readonly PictureBox _picture = new PictureBox { Dock = DockStyle.Left, Width = 24, SizeMode = PictureBoxSizeMode.CenterImage };
        private readonly Label _text = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Cursor = Cursors.Hand };
        private ErrorHeaderType _headerType;

        public event EventHandler MessageClicked;

        public ErrorHeader()
        {
            Height = 24;
            // The Fill label is added before the Left-docked picture so docking gives the picture
            // its 24 pixels first and the text takes what remains.
            Controls.Add(_text);
            Controls.Add(_picture);
            _text.Click += (s, e) => OnMessageClicked(e);
            _picture.Click += (s, e) => OnMessageClicked(e);
            // Assigned through the property rather than the field, so the colour and icon are
            // applied from the start.
            HeaderType = ErrorHeaderType.Error;
        }

        public string HeaderText
        {
            get { return _text.Text; }
            set { _text.Text = value; }
        }

        public ErrorHeaderType HeaderType
        {
            get { return _headerType; }
            set
            {
                _headerType = value;
                // Pink for Error, pale yellow for Warning, pale blue for anything else.
                BackColor = value == ErrorHeaderType.Error ? Color.FromArgb(255, 225, 225)
                            : value == ErrorHeaderType.Warning ? Color.FromArgb(255, 244, 204) : Color.FromArgb(225, 236, 255);
                // Information shows no icon; both other types show the same one.
                _picture.Image = value == ErrorHeaderType.Information ? null : Resources.Error16;
            }
        }

        protected virtual void OnMessageClicked(EventArgs e)
        {
            if (MessageClicked != null)
                MessageClicked(this, e);
        }
    }
}
