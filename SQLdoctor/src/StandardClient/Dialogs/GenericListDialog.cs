/*
 * A read-only, one-column list window. SetData sets the title and heading and replaces any earlier
 * column and rows, so the same dialog can be filled again. Close or Escape dismisses it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// Lists the names behind a checklist's count (SetData: title, column heading, names).
    /// </summary>
    public class GenericListDialog : Form
    {
        private readonly ListView _list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };

        public GenericListDialog()
        {
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(360, 300);
            var close = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(_list);
            Controls.Add(close);
            CancelButton = close;
        }

        public void SetData(string title, string column, IEnumerable<string> items)
        {
            Text = title;
            _list.Columns.Clear();
            // The column is a fixed 320 pixels wide, within the 360-pixel client width.
            _list.Columns.Add(column, 320);
            _list.Items.Clear();
            // A null list leaves the heading with no rows.
            if (items != null)
                foreach (string item in items)
                    _list.Items.Add(item);
        }
    }
}
