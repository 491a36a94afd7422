using System;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;

namespace Melretro.SQLdoctor.Common.Configuration
{
    /// <summary>The stages of an optimization; COMPLETED is reported for each recommendation, with its status.</summary>
    public enum OptimizationStatus
    {
        STARTED,
        COMPLETED,
        CANCELING,
        CANCELED,
        FINISHED,
    }

    public delegate void OptimizationStatusHandler(Guid requestId, OptimizationStatus status, object data);

    /// <summary>
    /// An optimization: the server to run the scripts on, and whether they are the undo scripts.
    /// </summary>
    public class OptimizationConfiguration
    {
        private readonly Guid _requestId = Guid.NewGuid();

        public OptimizationConfiguration(SqlConnectionInfo connectionInfo, bool undo)
        {
            ConnectionInfo = connectionInfo;
            Undo = undo;
        }

        public event OptimizationStatusHandler OptimizationStatusChanged;

        public SqlConnectionInfo ConnectionInfo { get; private set; }
        public bool Undo { get; private set; }

        public string InstanceName
        {
            get { return ConnectionInfo.InstanceName; }
        }

        public Guid GetRequestId()
        {
            return _requestId;
        }

        internal void FireOptimizationStatusChanged(OptimizationStatus status, object data)
        {
            OptimizationStatusHandler handler = OptimizationStatusChanged;
            if (handler != null)
                handler(_requestId, status, data);
        }
    }
}
