using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Melretro.SQLdoctor.Tests
{
    /// <summary>
    /// Runs the tests' Windows Forms work on one GUI thread, and answers the modal dialogs that the program opens.
    /// </summary>
    internal static class Gui
    {
        private static readonly Control Invoker;
        /// <summary>What to do with a dialog that matches.</summary>
        public class Handler
        {
            public Func<Form, bool> Matches;
            public Action<Form> Act;
        }

        private static readonly List<Handler> Handlers = new List<Handler>();

        static Gui()
        {
            var ready = new ManualResetEvent(false);
            Control invoker = null;
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    invoker = new Control();
                    invoker.CreateControl();
                }
                catch (Exception ex)
                {
                    // No display: every test fails at once rather than waiting here.
                    failure = ex;
                    ready.Set();
                    return;
                }
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) => AnswerDialogs();
                timer.Start();
                ready.Set();
                Application.Run();
            }) { IsBackground = true, Name = "GUI" };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            if (failure != null)
                throw failure;
            Invoker = invoker;
        }

        /// <summary>Runs the action on the GUI thread, with the dialog handlers given, and rethrows what it threw.</summary>
        public static void Run(Action action, params Handler[] dialogHandlers)
        {
            Exception error = null;
            var done = new ManualResetEvent(false);
            Invoker.BeginInvoke((MethodInvoker)(() =>
            {
                Handlers.Clear();
                Handlers.AddRange(dialogHandlers);
                try { action(); }
                catch (Exception ex) { error = ex; }
                finally { Handlers.Clear(); done.Set(); }
            }));
            if (!done.WaitOne(120000))
                throw new TimeoutException("The GUI did not finish; a dialog may be waiting for an answer.");
            if (error != null)
                throw new TargetInvocationException(error.Message, error);
        }

        /// <summary>The newest modal dialog is given to the first handler that matches it, once.</summary>
        private static void AnswerDialogs()
        {
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            Handler handler = form == null ? null : Handlers.FirstOrDefault(h => h.Matches(form));
            if (handler == null)
                return;
            Handlers.Remove(handler);
            // Acted on from the message loop, not from the timer's tick, so that the timer still ticks while the
            // action waits in a dialog of its own.
            Invoker.BeginInvoke((MethodInvoker)(() => handler.Act(form)));
        }

        /// <summary>Lets the GUI thread work until the condition holds, for at most the given time.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 15000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        public static IEnumerable<Control> All(Control root)
        {
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (Control d in All(c))
                    yield return d;
            }
        }

        public static T Find<T>(Control root) where T : Control
        {
            return All(root).OfType<T>().FirstOrDefault();
        }

        /// <summary>The texts of a form's labels.</summary>
        public static string Text(Form form)
        {
            return string.Join("\n", All(form).OfType<Label>().Select(l => l.Text));
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static Handler On<T>(Action<T> act) where T : Form
        {
            return new Handler { Matches = f => f is T, Act = f => act((T)f) };
        }

        /// <summary>Presses the button of that text on the first dialog whose labels contain the text.</summary>
        public static Handler Press(string button, string containing, List<string> seen = null)
        {
            return new Handler
            {
                Matches = f => Text(f).Contains(containing) && All(f).OfType<Button>().Any(b => b.Text.Replace("&", "") == button),
                Act = f =>
                {
                    if (seen != null)
                        seen.Add(Text(f));
                    All(f).OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
                },
            };
        }
    }
}
