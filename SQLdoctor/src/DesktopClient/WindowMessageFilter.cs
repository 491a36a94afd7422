using System;
using System.Windows.Forms;
using Melretro.SQLdoctor.Common;

namespace Melretro.SQLdoctor.DesktopClient
{
    /// <summary>
    /// Implements a message filter that will intercept keystrokes and mouse wheel messages BEFORE anything has a chance to process them.
    /// </summary>
    public class WindowMessageFilter : IMessageFilter
    {
        #region Variables

        /// <summary>
        /// Event that gets raised when a key gets pressed or the mouse wheel is turned.
        /// </summary>
        public event FilterWindowMessageHandler FilterWindowMessage;

        #endregion

        #region Events Handler
        /// <summary>
        /// Filters a message before it gets dispatched.
        /// </summary>
        /// <param name="m">Pointer for the message details.</param>
        /// <returns>True or False.</returns>
        public bool PreFilterMessage(ref Message m)
        {
            // If this is a key-down or mouse wheel message go through the filter.
            if ((m.Msg == 256) || (m.Msg == 522))
            {
                // With no subscriber the message always passes through unchanged.
                if (FilterWindowMessage != null)
                {
                    // Raise an event with the parameters of the Windows message it holds.
                    try
                    {
                        // Only a handler's true return stops the message from reaching any
                        // control; false lets normal dispatch continue.
                        return FilterWindowMessage(ref m);
                    }
                    catch (Exception eventEx)
                    {
                        // A throwing handler is logged and swallowed so the message loop keeps
                        // running, and the message then falls through to false.
                        ExceptionLogger.Log("WindowMessageFilter.PreFilterMessage Exception:", eventEx);
                    }
                }
            }

            // Returning false means every other message, and any failed handler call, is
            // dispatched normally.
            return false;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// This is the callback that the application itself is going to
        /// be able to `hook' into.
        /// </summary>
        /// <param name="m">The WindowsMessage for this event.</param>
        /// <returns>True or False.</returns>
        public delegate bool FilterWindowMessageHandler(ref Message m);


        #endregion
    }
}
