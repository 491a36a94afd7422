using System;

namespace Melretro.SQLdoctor.Common.Exceptions
{
    /// <summary>
    /// WMI on a monitored server's host could not be reached or read.
    /// </summary>
    public class WmiAccessException : Exception
    {
        public WmiAccessException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
