/*
 * Receives completion notices for scheduled analyses through a Windows mailslot and republishes
 * them as the ScheduledAnalysisComplete event. Initialize creates the mailslot once, guarded by
 * _lock, and queues GetMail on the thread pool. GetMail blocks while it reads one message at a
 * time, deserializes each into a task kind, an instance name and a results file, and raises the
 * event on that pool thread. The shared handle lives until process exit, when the ProcessExit
 * handler hooked by the static constructor closes it and so destroys the mailslot.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Recommendations;
using BBS.TracerX;
using System.IO;
using System.Threading;
using Wintellect.PowerCollections;
using Melretro.SQLdoctor.Common.Helpers;

namespace Melretro.SQLdoctor.StandardClient.Listeners
{
    internal static class ScheduledAnalysisListener
    {
        private static readonly Logger Log = Logger.GetLogger("ScheduledAnalysisListener");
        /// <summary>
        /// Null until Initialize creates the mailslot; once it is set, later Initialize calls
        /// return early. It is read and written only under _lock.
        /// </summary>
        private static SafeFileHandle _handle = null;
        private static object _lock = new object();

        /// <summary>
        /// The read timeout passed to CreateMailslot: with it, a read waits until a message arrives
        /// instead of timing out.
        /// </summary>
        private const int MAILSLOT_WAIT_FOREVER = -1;

        /// <summary>
        /// Handlers receive the mapped task kind, the instance name and the results file path taken
        /// from the message.
        /// </summary>
        public delegate void ScheduledAnalysisCompleteHandler( ScheduledTaskType t, string instance, string file );

        /// <summary>
        /// fires when a scheduled analysis has completed an analysis
        /// </summary>
        public static event ScheduledAnalysisCompleteHandler ScheduledAnalysisComplete;

        [ DllImport("kernel32.dll", SetLastError=true)]
        static extern IntPtr CreateMailslot(string lpName, int nMaxMessageSize,
            int lReadTimeout, IntPtr lpSecurityAttributes);
        
        [ DllImport("kernel32.dll")]
        static extern bool GetMailslotInfo(IntPtr hMailslot, IntPtr lpMaxMessageSize,
            IntPtr lpNextSize, IntPtr lpMessageCount, IntPtr lpReadTimeout);
        
        [ DllImport("kernel32.dll")]
        static extern bool SetMailslotInfo(IntPtr hMailslot, uint lReadTimeout);

        /// <summary>
        /// Hooking ProcessExit here puts the close handler in place before any Initialize call can
        /// create the handle.
        /// </summary>
        static ScheduledAnalysisListener()
        {
            AppDomain.CurrentDomain.ProcessExit += new EventHandler( CurrentDomain_ProcessExit );
        }

        internal static void Initialize()
        {
            using (Log.InfoCall("Initialize()"))
            {
                lock( _lock )
                {
                    if( _handle != null )
                        // Already initialized.
                        return;

                    try
                    {
                        // A maximum message size of 0 lets writers send messages of any size.
                        // SetLastError on the import lets GetLastWin32Error below report why
                        // creation failed.
                        IntPtr hMailSlotRaw = CreateMailslot( Constants.ScheduledAnalysisMailSlotName, 0, MAILSLOT_WAIT_FOREVER, IntPtr.Zero );
                        // The SafeFileHandle owns the raw handle, so closing it releases the
                        // mailslot.
                        _handle = new SafeFileHandle( hMailSlotRaw, true );
                        if( _handle.IsInvalid )
                            throw new System.ComponentModel.Win32Exception( Marshal.GetLastWin32Error() );
                    
                        // Reads block indefinitely, so they run on a pool thread rather than on
                        // the caller's thread.
                        ThreadPool.QueueUserWorkItem( GetMail );
                    }
                    catch( Exception e )
                    {
                        // Failures are only logged, so the caller gets no exception and no reader
                        // is started.
                        Log.Error( "Exception creating analysis service mailslot: ", e );
                    }
                }
            }
        }

        private static void CurrentDomain_ProcessExit( object sender, EventArgs e )
        {
            // Release the handle so the mailslot is destroyed.
            try
            {
                lock( _lock )
                {
                    // _handle will be null if Initialize was never called.
                    if( _handle != null )
                        _handle.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reading under the lock lets the pool thread see the handle that Initialize stored.
        /// </summary>
        private static SafeFileHandle GetHandle()
        {
            lock( _lock )
            {
                return _handle;
            }
        }

        private static void GetMail( Object arg )
        {
            using (Log.InfoCall("GetMail"))
            {
                try
                {
                    // Disposing this stream at the end of the using block also closes the mailslot
                    // handle.
                    FileStream fs = new FileStream(GetHandle(), FileAccess.Read, 4096, true);
                    using (fs)
                    {
                        // Each Read returns at most one message, so 4096 bytes is the largest
                        // message that one read can take.
                        byte[] buf = new byte[4096];
                        while (true)
                        {
                            int nBytesRead = fs.Read(buf, 0, buf.Length);
                            Log.DebugFormat("Received {0} byte mail message", nBytesRead);
                            // A message that arrives while nobody listens is dropped, and reading
                            // goes on.
                            if (nBytesRead > 0 && ScheduledAnalysisComplete == null)
                                continue;
                            if (nBytesRead > 0 && ScheduledAnalysisComplete != null)
                            {
                                try
                                {
                                    // The bytes are copied to an array of exactly the message
                                    // length, so deserialization sees only this message's bytes.
                                    byte[] data = new byte[nBytesRead];
                                    Array.Copy(buf, data, nBytesRead);
                                    // The message is a serialized triple of strings: the task
                                    // kind, the instance name and the results file.
                                    Triple<string, string, string> t = (Triple<string, string, string>) ApplicationHelper.Deserialize(data, true);

                                    Log.InfoFormat("Scheduled {0} completed for {1} with results in {2}.", t.First, t.Second, t.Third);
                                    ScheduledTaskType scheduledTaskType;
                                    // Matching is case-sensitive: "checkup" gives Checkup and
                                    // "benchmark" gives PerformanceBenchmark. Anything else, such
                                    // as "Checkup", gives Other.
                                    if (string.Equals("checkup", t.First, StringComparison.InvariantCulture))
                                    {
                                        scheduledTaskType = ScheduledTaskType.Checkup;
                                    }
                                    else
                                    {
                                        if (string.Equals("benchmark", t.First, StringComparison.InvariantCulture))
                                        {
                                            scheduledTaskType = ScheduledTaskType.PerformanceBenchmark;
                                        }
                                        else
                                        {
                                            scheduledTaskType = ScheduledTaskType.Other;
                                        }
                                    }//if
                                    // Handlers run on this pool thread. An exception from one is
                                    // logged below, and reading continues with the next message.
                                    ScheduledAnalysisComplete(scheduledTaskType, t.Second, t.Third);
                                }
                                catch (Exception e)
                                {
                                    Log.Error("Error processing analysis notification event: ", e);
                                }
                            }
                            else
                            {
                                // Only a zero-byte read reaches this point, because every positive
                                // read either continues above or is handled; it ends the loop.
                                break;
                            }//else
                        }//while
                        Log.Error("Read negative length from mailslot");
                    }//using
                }//try
                catch (Exception e)
                {
                    // Any exception that escapes the per-message handling ends listening for good.
                    // Initialize will not start another reader, because _handle is already set.
                    Log.Error(e);
                }//catch
            }//using
        }//GetMail
    }
}
