// Stand-in for the BBS.TracerX logging library: the members that SQLdoctor calls.
// It writes timestamped lines, with the logger's name and thread, to the file that FileLogging names.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml;

namespace BBS.TracerX
{
    public enum TraceLevel { Off, Fatal, Error, Info, Debug, Verbose }

    public class Logger
    {
        private static readonly object Sync = new object();
        private static TextWriter _writer;
        private static TraceLevel _maxLevel = TraceLevel.Verbose;

        private readonly string _name;

        private Logger(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Each call makes a new logger, and the one level from Configure applies to all of them;
        /// TracerX returns the same logger for a name and keeps levels per logger.
        /// </summary>
        public static Logger GetLogger(string name)
        {
            return new Logger(name);
        }

        /// <summary>Reads the configuration file: its LogLevel element's value attribute, when it has one.</summary>
        public static class Xml
        {
            public static bool Configure(string configFile)
            {
                if (string.IsNullOrEmpty(configFile) || !File.Exists(configFile))
                    return false;
                var doc = new XmlDocument();
                doc.Load(configFile);
                XmlElement level = doc.SelectSingleNode("//LogLevel") as XmlElement;
                if (level != null)
                    _maxLevel = (TraceLevel)Enum.Parse(typeof(TraceLevel), level.GetAttribute("value"), true);
                return true;
            }
        }

        public static class FileLogging
        {
            public static string Directory { get; set; }
            public static string Name { get; set; }

            public static string FullPath
            {
                get { return Path.Combine(Environment.ExpandEnvironmentVariables(Directory ?? "."), Name ?? "log.tx1"); }
            }

            /// <summary>Opens the log file for appending; false when it can't be opened.</summary>
            public static bool Open()
            {
                try
                {
                    lock (Sync)
                    {
                        string path = FullPath;
                        System.IO.Directory.CreateDirectory(Path.GetDirectoryName(path));
                        _writer = TextWriter.Synchronized(new StreamWriter(path, true) { AutoFlush = true });
                    }
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>Returned by the *Call methods; disposing it logs the end of the call.</summary>
        public class CallEnder : IDisposable
        {
            private readonly Logger _logger;
            private readonly TraceLevel _level;
            private readonly string _method;

            internal CallEnder(Logger logger, TraceLevel level, string method)
            {
                _logger = logger;
                _level = level;
                _method = method;
                _logger.Write(_level, "{" + _method);
            }

            public void Dispose()
            {
                _logger.Write(_level, "}" + _method);
            }
        }

        private void Write(TraceLevel level, string text)
        {
            if (level > _maxLevel)
                return;
            TextWriter writer = _writer;
            if (writer == null)
                return;
            Thread t = Thread.CurrentThread;
            // Lines are written as plain text, while TracerX writes its log file in a binary
            // format read with its viewer.
            writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} {1,-7} [{2}] {3}: {4}",
                DateTime.Now, level, t.Name ?? t.ManagedThreadId.ToString(), _name, text);
        }

        private void Write(TraceLevel level, object[] items)
        {
            if (level <= _maxLevel && _writer != null)
                Write(level, string.Concat(Array.ConvertAll(items ?? new object[] { null }, o => o is Exception ? o.ToString() : Convert.ToString(o))));
        }

        public CallEnder InfoCall([CallerMemberName] string method = null) { return new CallEnder(this, TraceLevel.Info, method); }
        public CallEnder DebugCall([CallerMemberName] string method = null) { return new CallEnder(this, TraceLevel.Debug, method); }
        public CallEnder VerboseCall([CallerMemberName] string method = null) { return new CallEnder(this, TraceLevel.Verbose, method); }

        public void Fatal(params object[] items) { Write(TraceLevel.Fatal, items); }
        public void Error(params object[] items) { Write(TraceLevel.Error, items); }
        public void Info(params object[] items) { Write(TraceLevel.Info, items); }
        public void Debug(params object[] items) { Write(TraceLevel.Debug, items); }

        public void ErrorFormat(string format, params object[] args) { Write(TraceLevel.Error, string.Format(format, args)); }
        public void InfoFormat(string format, params object[] args) { Write(TraceLevel.Info, string.Format(format, args)); }
        public void DebugFormat(string format, params object[] args) { Write(TraceLevel.Debug, string.Format(format, args)); }
    }
}
