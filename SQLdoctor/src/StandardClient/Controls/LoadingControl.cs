/*
 * Shows a fixed 130 by 44 white box with a LoadingCircle spinner beside a bold "Loading..." label.
 * The owner places it over a view and switches the spinner on and off through Active.
 */
using System.Drawing;
using System.Windows.Forms;
using MRG.Controls.UI;

namespace Melretro.SQLdoctor.StandardClient.Controls
{
    /// <summary>
    /// A "Loading..." notice with a spinner, shown over a view while its data loads.
    /// </summary>
    public class LoadingControl : UserControl
    {
        private readonly LoadingCircle _circle;

        public LoadingControl()
        {
            _circle = new LoadingCircle { Location = new Point(6, 6), Size = new Size(30, 30), StylePreset = LoadingCircle.StylePresets.MacOSX };
            var label = new Label
            {
                Text = "Loading...",
                AutoSize = true,
                Location = new Point(40, 13),
                Font = new Font("Arial", 9.75F, FontStyle.Bold),
                ForeColor = Color.FromArgb(59, 89, 152),
            };
            BackColor = Color.White;
            BorderStyle = BorderStyle.FixedSingle;
            Size = new Size(130, 44);
            Controls.Add(_circle);
            Controls.Add(label);
        }

        /// <summary>Whether the spinner turns.</summary>
        public bool Active
        {
            // Passes straight to the spinner. Nothing here ties Active to Visible, so showing or
            // hiding the control leaves the spinner as it was.
            get { return _circle.Active; }
            set { _circle.Active = value; }
        }
    }
}
