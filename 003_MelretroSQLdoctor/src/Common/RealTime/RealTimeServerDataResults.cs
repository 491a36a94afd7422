using System;
using System.Collections.Generic;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services;

namespace Melretro.SQLdoctor.Common.RealTime
{
    /// <summary>
    /// What the real-time engine read for one category: its rows, or the exceptions that stopped it.
    /// </summary>
    public class RealTimeServerDataResults
    {
        public RealTimeServerDataResults(RealTimeServerData category)
        {
            Category = category;
            Exceptions = new List<Exception>();
        }

        public RealTimeServerData Category { get; private set; }
        public object Data { get; set; }
        public List<Exception> Exceptions { get; private set; }
    }
}
