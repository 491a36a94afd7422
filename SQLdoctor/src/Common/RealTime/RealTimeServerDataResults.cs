using System;
using System.Collections.Generic;

namespace Melretro.SQLdoctor.Common.RealTime
{
    /// <summary>
    /// What the real-time engine read for one category: its rows, or the exceptions that stopped it.
    /// </summary>
    public class RealTimeServerDataResults
    {
        public RealTimeServerDataResults()
        {
            Exceptions = new List<Exception>();
        }

        public object Data { get; set; }
        public List<Exception> Exceptions { get; private set; }
    }
}
