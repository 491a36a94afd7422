/*
 * Shows the application's message boxes through ExceptionMessageBox, all captioned with
 * Application.ProductName. Every public method picks the buttons and symbol and then calls the
 * private Show. Show uses the message-only constructor or the exception constructor, depending on
 * whether an exception was passed.
 */
using System;
using System.Windows.Forms;
using Microsoft.SqlServer.MessageBox;

namespace Melretro.SQLdoctor.CommonGUI.Dialogs
{
    /// <summary>
    /// The application's message boxes: errors with their exception details, information and questions, captioned
    /// with the product name.
    /// </summary>
    public static class ApplicationMessageBox
    {
        private static DialogResult Show(IWin32Window owner, string text, Exception exception,
                                         ExceptionMessageBoxButtons buttons, ExceptionMessageBoxSymbol symbol)
        {
            // With an exception, the box takes its details from the exception and sets the given
            // text over its message; without one, only the text is shown.
            ExceptionMessageBox box = exception == null
                                          ? new ExceptionMessageBox(text, Application.ProductName, buttons, symbol)
                                          : new ExceptionMessageBox(exception, buttons, symbol) { Text = text, Caption = Application.ProductName };
            return box.Show(owner);
        }

        public static void ShowError(IWin32Window owner, string text)
        {
            Show(owner, text, null, ExceptionMessageBoxButtons.OK, ExceptionMessageBoxSymbol.Error);
        }

        public static void ShowError(IWin32Window owner, Exception exception)
        {
            // No text is passed, so the box relies on the exception alone.
            Show(owner, null, exception, ExceptionMessageBoxButtons.OK, ExceptionMessageBoxSymbol.Error);
        }

        public static void ShowError(IWin32Window owner, string text, Exception exception)
        {
            Show(owner, text, exception, ExceptionMessageBoxButtons.OK, ExceptionMessageBoxSymbol.Error);
        }

        /// <summary>An error with the exception's message; its details only when showDetails is set.</summary>
        public static void ShowError(IWin32Window owner, string text, Exception exception, bool showDetails)
        {
            // A null exception always takes the detailed path, which then shows the plain text.
            // Otherwise the exception's Message is appended after a blank line, e.g. "Save
            // failed", two line breaks, then the Message.
            if (showDetails || exception == null)
                ShowError(owner, text, exception);
            else
                ShowError(owner, text + Environment.NewLine + Environment.NewLine + exception.Message);
        }

        public static void ShowInfo(IWin32Window owner, string text)
        {
            Show(owner, text, null, ExceptionMessageBoxButtons.OK, ExceptionMessageBoxSymbol.Information);
        }

        /// <summary>
        /// The caller chooses the buttons and branches on the returned DialogResult.
        /// </summary>
        public static DialogResult ShowQuestion(IWin32Window owner, string text, ExceptionMessageBoxButtons buttons)
        {
            return Show(owner, text, null, buttons, ExceptionMessageBoxSymbol.Question);
        }
    }
}
