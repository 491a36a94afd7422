// Stand-in for Microsoft.SqlServer.MessageBox: ExceptionMessageBox and its enums, as ApplicationMessageBox uses them.
// The box shows the text, the caption, the exception's message and (on request) its details, and the buttons it is
// given, and returns what was pressed.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.SqlServer.MessageBox
{
    /// <summary>
    /// The library's ExceptionMessageBoxButtons also has Custom, whose button texts the caller
    /// sets; this stub has no such value.
    /// </summary>
    public enum ExceptionMessageBoxButtons { OK, OKCancel, YesNo, YesNoCancel, AbortRetryIgnore, RetryCancel }

    /// <summary>
    /// The library's ExceptionMessageBoxSymbol also has Asterisk, Exclamation, Hand and Stop; this
    /// stub has only these five.
    /// </summary>
    public enum ExceptionMessageBoxSymbol { None, Information, Warning, Error, Question }

    public class ExceptionMessageBox
    {
        private readonly Exception _exception;

        public ExceptionMessageBox(string text, string caption, ExceptionMessageBoxButtons buttons, ExceptionMessageBoxSymbol symbol)
        {
            Text = text;
            Caption = caption;
            Buttons = buttons;
            Symbol = symbol;
        }

        public ExceptionMessageBox(Exception exception, ExceptionMessageBoxButtons buttons, ExceptionMessageBoxSymbol symbol)
            : this(null, null, buttons, symbol)
        {
            _exception = exception;
        }

        public string Text { get; set; }
        public string Caption { get; set; }
        public ExceptionMessageBoxButtons Buttons { get; set; }
        public ExceptionMessageBoxSymbol Symbol { get; set; }

        private static DialogResult[] ResultsOf(ExceptionMessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case ExceptionMessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case ExceptionMessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case ExceptionMessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case ExceptionMessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case ExceptionMessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                default: return new[] { DialogResult.OK };
            }
        }

        private static Icon IconOf(ExceptionMessageBoxSymbol symbol)
        {
            switch (symbol)
            {
                case ExceptionMessageBoxSymbol.Information: return SystemIcons.Information;
                case ExceptionMessageBoxSymbol.Warning: return SystemIcons.Warning;
                case ExceptionMessageBoxSymbol.Error: return SystemIcons.Error;
                case ExceptionMessageBoxSymbol.Question: return SystemIcons.Question;
                default: return null;
            }
        }

        /// <summary>The message that the box shows: the text, then the exception's messages.</summary>
        public string Message
        {
            get
            {
                string message = Text ?? string.Empty;
                for (Exception e = _exception; e != null; e = e.InnerException)
                    message += (message.Length > 0 ? Environment.NewLine + Environment.NewLine : string.Empty) + e.Message;
                return message;
            }
        }

        public DialogResult Show(IWin32Window owner)
        {
            using (var form = new Form())
            {
                form.Text = Caption ?? Application.ProductName;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
                form.MinimizeBox = form.MaximizeBox = false;
                form.ShowInTaskbar = owner == null;
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
                Icon icon = IconOf(Symbol);
                layout.Controls.Add(new PictureBox { Image = icon == null ? null : icon.ToBitmap(), Size = new Size(36, 36) }, 0, 0);
                layout.Controls.Add(new Label { Text = Message, AutoSize = true, MaximumSize = new Size(480, 0), Margin = new Padding(6) }, 1, 0);

                TextBox details = null;
                var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
                DialogResult[] results = ResultsOf(Buttons);
                for (int i = results.Length - 1; i >= 0; i--)
                {
                    var button = new Button { Text = results[i].ToString(), DialogResult = results[i] };
                    buttons.Controls.Add(button);
                    if (i == 0)
                        form.AcceptButton = button;
                    if (i == results.Length - 1)
                        form.CancelButton = button;
                }
                if (_exception != null)
                {
                    details = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Size = new Size(480, 160), Visible = false, Text = _exception.ToString() };
                    var showDetails = new Button { Text = "Details", AutoSize = true };
                    showDetails.Click += (s, e) => details.Visible = !details.Visible;
                    buttons.Controls.Add(showDetails);
                }
                layout.Controls.Add(buttons, 0, 1);
                layout.SetColumnSpan(buttons, 2);
                if (details != null)
                {
                    layout.Controls.Add(details, 0, 2);
                    layout.SetColumnSpan(details, 2);
                }
                form.Controls.Add(layout);
                return form.ShowDialog(owner);
            }
        }
    }
}
