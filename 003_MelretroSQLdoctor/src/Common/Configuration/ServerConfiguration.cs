using System;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;

namespace Melretro.SQLdoctor.Common.Configuration
{
    /// <summary>
    /// A configured server: how to connect to it, and what kind of server it is.
    /// </summary>
    [Serializable]
    public class ServerConfiguration
    {
        public ServerConfiguration()
        {
        }

        public ServerConfiguration(SqlConnectionInfo connectionInfo)
        {
            ConnectionInfo = connectionInfo;
        }

        public SqlConnectionInfo ConnectionInfo { get; set; }

        public string InstanceName
        {
            get { return ConnectionInfo == null ? null : ConnectionInfo.InstanceName; }
        }

        public bool IsProductionServer { get; set; }
        public bool IsTransactionServer { get; set; }
        public bool IsCloudServer { get; set; }
        public bool IsAmazonServer { get; set; }
        public bool IsAzureServer { get; set; }
        public bool IsLinux { get; set; }
        public bool ISExtendedEventsEnable { get; set; }
        public bool EnableOleAutomation { get; set; }
    }
}
