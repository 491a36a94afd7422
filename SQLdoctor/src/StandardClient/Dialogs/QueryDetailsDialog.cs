/*
 * Shows, in a property grid, the statistics of one cached statement found by its SQL handle, with
 * its batch text below. Once the form is shown, Load calls Read, which opens a connection, picks
 * the QueryDetails query for the server's version, binds the handle, fills a DataSet and takes the
 * first entry. When no row comes back, the batch box says the statement has left the plan cache.
 * Any exception is shown in an error box and leaves the dialog empty.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;
using Melretro.SQLdoctor.CommonGUI.Dialogs;
using Melretro.SQLdoctor.StandardClient.GridEntries;
using Melretro.SQLdoctor.StandardClient.Queries;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// The statistics of one cached statement (query QueryDetails), and its batch.
    /// </summary>
    public class QueryDetailsDialog : Form
    {
        private readonly PropertyGrid _stats = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };
        private readonly TextBox _batch = new TextBox
        {
            Dock = DockStyle.Bottom, Height = 140, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both,
            Font = new Font(FontFamily.GenericMonospace, 9F), BackColor = Color.White,
        };

        public QueryDetailsDialog(SqlConnectionInfo connectionInfo, byte[] sqlHandle)
        {
            Text = "Query Details";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(560, 520);
            Controls.Add(_stats);
            Controls.Add(_batch);
            // Loading waits for Shown, so the window is up before the query runs and any error box
            // has a visible owner.
            Shown += (s, e) => Load(connectionInfo, sqlHandle);
        }

        /// <summary>The entry of the statement, read from the server; null when it left the cache.</summary>
        internal static QueryDetailsDialogGridEntry Read(SqlConnectionInfo connectionInfo, byte[] sqlHandle)
        {
            using (SqlConnection connection = SQLHelper.GetConnection(connectionInfo))
            using (var adapter = new SqlDataAdapter(QueryResourceReader.GetQuery("QueryDetails", new ServerVersion(connection.ServerVersion), true), connection))
            {
                // The handle is bound as a VarBinary parameter of up to 64 bytes rather than
                // written into the query text.
                adapter.SelectCommand.Parameters.Add("@SqlHandle", SqlDbType.VarBinary, 64).Value = sqlHandle;
                var ds = new DataSet();
                adapter.Fill(ds);
                // Only the first row's entry is used; with no rows, FirstOrDefault gives null.
                return new QueryDetailsDialogGridEntryCollection(ds).FirstOrDefault();
            }
        }

        /// <summary>
        /// The new modifier hides the form's Load event with this method of the same name.
        /// </summary>
        private new void Load(SqlConnectionInfo connectionInfo, byte[] sqlHandle)
        {
            try
            {
                QueryDetailsDialogGridEntry entry = Read(connectionInfo, sqlHandle);
                _stats.SelectedObject = entry;
                _batch.Text = entry == null ? "The statement is no longer in the plan cache." : entry.GetBatch();
            }
            catch (Exception ex)
            {
                // Any failure, such as a lost connection, is reported here and leaves the grid and
                // batch as they were.
                ApplicationMessageBox.ShowError(this, ex);
            }
        }
    }
}
