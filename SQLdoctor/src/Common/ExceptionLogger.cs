using System;
using BBS.TracerX;

namespace Melretro.SQLdoctor.Common
{
    /// <summary>
    /// Writes exceptions, with their inner exceptions and stacks, to the log.
    /// </summary>
    public static class ExceptionLogger
    {
        private static readonly Logger ExceptionLog = Logger.GetLogger("ExceptionLogger");

        public static void Log(string message, Exception ex)
        {
            Log(ExceptionLog, message, ex);
        }

        public static void Log(Logger log, string message, Exception ex)
        {
            (log ?? ExceptionLog).Error(message, ex);
        }
    }
}
