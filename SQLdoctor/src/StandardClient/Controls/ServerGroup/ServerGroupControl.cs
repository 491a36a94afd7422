using System.Collections.Generic;
using System.Windows.Forms;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient.Properties;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerGroup
{
    public partial class ServerGroupControl : UserControl
    {
        /// <summary>
        /// The collection of thumbnails present in this control
        /// </summary>
        private Dictionary<string, ServerThumbnail> _thumbnails = new Dictionary<string, ServerThumbnail>();

        /// <summary>
        /// Default constructor
        /// </summary>
        public ServerGroupControl()
        {
            InitializeComponent();
            if(!DesignMode) // Not running in the designer
            {
                RefreshThumbnails();
            }
        }

        /// <summary>
        /// Rebuilds the thumbnail collection
        /// </summary>
        public void RefreshThumbnails()
        {
            SuspendLayout();
            if (CommonSettings.Default.Servers != null)
            {
                foreach (ServerConfiguration sc in CommonSettings.Default.Servers)
                {
                    AddServer(sc);
                }
            }
            // Passing false applies the batched additions without forcing an immediate layout
            // pass.
            ResumeLayout(false);
        }


        /// <summary>
        /// Gets an instance thumbnail if that instance name is being tracked
        /// </summary>
        /// <param name="instance">The instance name to check</param>
        /// <returns>A matching thumbnail or null</returns>
        private ServerThumbnail GetThumbnail(string instance)
        {
            ServerThumbnail result = null;    // Prepare the return value
            // Leaves result null when the instance is not tracked.
            _thumbnails.TryGetValue(instance, out result);
            return result;                          // Return the value
        }


        /// <summary>
        /// Adds a server configuration to the control
        /// </summary>
        /// <param name="sc">The server configuration to add</param>
        /// <returns>The thumbnail added (or an existing thumbnail if it already existed)</returns>
        private ServerThumbnail AddServer(ServerConfiguration sc)
        {
            // A null InstanceName makes the dictionary lookup throw.
            ServerThumbnail result = GetThumbnail(sc.InstanceName);
            if(result == null)  // Add a new thumbnail if it doesn't exist
            {
                result = new ServerThumbnail();
                flowlayout.Controls.Add(result);
                _thumbnails.Add(sc.InstanceName, result);
            }
            // Set even on an existing thumbnail, so when two configurations share an instance
            // name, one thumbnail shows the later configuration.
            result.ServerConfiguration = sc;
            return result;
        }


        private void ClearAndRefresh()
        {
            // Both the panel and the dictionary must be emptied; if only the panel were cleared,
            // AddServer would find the old entries and reuse thumbnails no longer shown. The
            // removed thumbnails are disposed.
            flowlayout.Controls.Clear();
            foreach (ServerThumbnail thumbnail in _thumbnails.Values)
                thumbnail.Dispose();
            _thumbnails.Clear();
            RefreshThumbnails();
        }


        internal void ServerAdded(ServerConfiguration sc)
        {
           // The thumbnails are rebuilt from the settings, so the new server must already be in
           // CommonSettings.Default.Servers.
           ClearAndRefresh();
        }

        internal void RemovedServers()
        {
            ClearAndRefresh();
        }


        internal void RemoveAnalysisResult(string instance, string file)
        {
            ServerThumbnail thumbnail = GetThumbnail(instance);
            // Results for an instance with no thumbnail are dropped.
            if (thumbnail == null)
                return;
            thumbnail.RemoveAnalysisResult(instance, file);
        }

        internal void AddAnalysisResult(string instance, string file, AnalysisResultsHeader header)
        {
            ServerThumbnail thumbnail = GetThumbnail(instance);
            if (thumbnail == null)
                return;
            thumbnail.AddAnalysisResult(instance, file, header);
        }
    }
}
