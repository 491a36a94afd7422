/*
 * Builds a 32-pixel header row from docked child controls: an image on the left, then the title, a
 * right-aligned description, a spinner and an arrow at the right edge. A click on any child
 * toggles Expanded when Expandable is on and then raises HeaderClicked, so handlers see the new
 * state. Expanded starts true and Expandable false, so no arrow shows at first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MRG.Controls.UI;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer
{
    /// <summary>
    /// The header of a section of the server overview: image, title, a description (as "2 warnings"), a spinner
    /// while it loads, and, when Expandable, a click that expands or collapses the section (HeaderClicked).
    /// </summary>
    public class ServerViewHeader : UserControl
    {
        private readonly PictureBox _image = new PictureBox { Dock = DockStyle.Left, SizeMode = PictureBoxSizeMode.Zoom, Width = 28 };
        private readonly Label _text = new Label { Dock = DockStyle.Left, AutoSize = true, TextAlign = ContentAlignment.MiddleLeft };
        private readonly Label _description = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleRight, Font = new Font("Arial", 9F) };
        private readonly Label _expander = new Label { Dock = DockStyle.Right, Width = 20, TextAlign = ContentAlignment.MiddleCenter };
        private readonly LoadingCircle _loading = new LoadingCircle { Dock = DockStyle.Right, Width = 28, Visible = false, StylePreset = LoadingCircle.StylePresets.MacOSX };
        private bool _expanded = true;
        private bool _expandable;

        public event EventHandler HeaderClicked;

        public ServerViewHeader()
        {
            Height = 32;
            // The Fill description is added first so the Left and Right controls dock before it
            // and it fills the gap between them.
            Controls.Add(_description);
            Controls.Add(_text);
            Controls.Add(_image);
            Controls.Add(_loading);
            Controls.Add(_expander);
            // Only children already added get the handler, so a control added later, or a click on
            // the header's own background, raises nothing.
            foreach (Control c in Controls)
                c.Click += (s, e) => OnHeaderClicked(e);
            UpdateExpander();
        }

        public string HeaderText
        {
            get { return _text.Text; }
            set { _text.Text = value; }
        }

        public string HeaderDescriptionText
        {
            get { return _description.Text; }
            set { _description.Text = value; }
        }

        public Image HeaderImage
        {
            get { return _image.Image; }
            set { _image.Image = value; }
        }

        public Size HeaderImageScaleSize
        {
            get { return _image.Size; }
            // The picture box is docked left, so only the width is taken; its height follows the
            // header and Zoom scales the image to fit.
            set { _image.Width = value.Width; }
        }

        public Padding HeaderPadding
        {
            get { return Padding; }
            set { Padding = value; }
        }

        public bool ShowBorder
        {
            get { return BorderStyle != BorderStyle.None; }
            set { BorderStyle = value ? BorderStyle.FixedSingle : BorderStyle.None; }
        }

        public bool Expandable
        {
            get { return _expandable; }
            set
            {
                _expandable = value;
                UpdateExpander();
            }
        }

        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                _expanded = value;
                UpdateExpander();
            }
        }

        public bool Loading
        {
            get { return _loading.Visible; }
            // One flag both shows the spinner and starts it, so the spinner never turns while
            // hidden or sits still while shown.
            set { _loading.Visible = _loading.Active = value; }
        }

        private void UpdateExpander()
        {
            // Shows an up arrow when expanded, a down arrow when collapsed, and nothing when the
            // header is not expandable.
            _expander.Text = !_expandable ? string.Empty : _expanded ? "\u25B2" : "\u25BC";
        }

        protected virtual void OnHeaderClicked(EventArgs e)
        {
            // The toggle comes before the event, so a handler reading Expanded already sees the
            // new value. Without Expandable, the event still fires and Expanded stays unchanged.
            if (_expandable)
                Expanded = !Expanded;
            if (HeaderClicked != null)
                HeaderClicked(this, e);
        }
    }
}
