/*
 * Fills in the base view's heading, sub-heading and image, turns the header on without tools, and
 * adds one link below the header panel; a click on that link raises AddServer for the host to
 * handle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Melretro.SQLdoctor.StandardClient.Properties;
using Melretro.SQLdoctor.StandardClient.Views;

namespace Melretro.SQLdoctor.StandardClient.Controls.Content
{
    /// <summary>
    /// The view shown while nothing is selected, before any server is added: what SQLdoctor does, and a link to
    /// add a server (AddServer).
    /// </summary>
    public class WelcomeView : BaseView
    {
        public event EventHandler AddServer;

        public WelcomeView()
        {
            HeadingText = "Welcome to SQL doctor";
            SubHeadingText = "Analyze your SQL Server instances and get prescriptive recommendations with scripts to fix them.";
            HeadingImage = Resources.SQLdoctorStandard_32;
            ShowHeader(true);
            ShowHeadingTools(HeaderTools.None);
            // HeaderPanel.Bottom is read once, here, so the link stays 20 pixels below where the
            // header ended at construction even if the header later changes size.
            var link = new LinkLabel
            {
                Text = "Add a SQL Server instance to get started",
                AutoSize = true,
                Font = new Font("Arial", 11.25F),
                Location = new Point(20, HeaderPanel.Bottom + 20),
            };
            link.LinkClicked += (s, e) => OnAddServer(e);
            Controls.Add(link);
        }

        protected virtual void OnAddServer(EventArgs e)
        {
            if (AddServer != null)
                AddServer(this, e);
        }
    }
}
