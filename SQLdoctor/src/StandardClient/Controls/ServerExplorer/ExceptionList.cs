/*
 * Lists the message of each exception it is given in a red list box, replacing whatever was shown
 * before.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer
{
    /// <summary>
    /// The errors that stopped a server explorer load, one message each.
    /// </summary>
    public class ExceptionList : UserControl
    {
        /// <summary>
        /// With IntegralHeight off, the list fills its docked height exactly instead of snapping to
        /// whole rows.
        /// </summary>
        private readonly ListBox _messages = new ListBox { Dock = DockStyle.Fill, ForeColor = Color.Red, IntegralHeight = false };
        private IEnumerable<Exception> _exceptions;

        public ExceptionList()
        {
            Controls.Add(_messages);
        }

        public IEnumerable<Exception> Exceptions
        {
            get { return _exceptions; }
            set
            {
                // Setting null clears the list. Null entries are skipped in the display, but the
                // property still returns the sequence as given.
                _exceptions = value;
                _messages.Items.Clear();
                if (value != null)
                    _messages.Items.AddRange(value.Where(e => e != null).Select(e => (object)e.Message).ToArray());
            }
        }
    }
}
