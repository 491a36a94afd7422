/*
 * Shows a picture, a message and a link on a white background while no server exists. A click on
 * either the picture or the link becomes one AddServer event for the owner to handle; the message
 * label itself is not clickable.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Melretro.SQLdoctor.StandardClient.Properties;

namespace Melretro.SQLdoctor.StandardClient.Controls
{
    /// <summary>
    /// Shown in the server tree while no server is configured: invites the user to add one (AddServer).
    /// </summary>
    public class AddServerBanner : UserControl
    {
        public event EventHandler AddServer;

        public AddServerBanner()
        {
            // The hand cursor marks the picture as clickable, like the link below it.
            var picture = new PictureBox { Image = Resources.server_add_48, Size = new Size(48, 48), Location = new Point(12, 12), Cursor = Cursors.Hand };
            var text = new Label
            {
                Text = "No SQL Server instances have been added yet.",
                Location = new Point(12, 70),
                Size = new Size(200, 34),
            };
            var link = new LinkLabel { Text = "Add a SQL Server instance", AutoSize = true, Location = new Point(12, 108) };
            picture.Click += (s, e) => OnAddServer(e);
            link.LinkClicked += (s, e) => OnAddServer(e);
            BackColor = Color.White;
            Controls.Add(picture);
            Controls.Add(text);
            Controls.Add(link);
        }

        protected virtual void OnAddServer(EventArgs e)
        {
            // With no handler attached, the click does nothing.
            if (AddServer != null)
                AddServer(this, e);
        }
    }
}
