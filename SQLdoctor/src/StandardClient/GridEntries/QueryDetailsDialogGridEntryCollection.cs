/*
 * Builds one QueryDetailsDialogGridEntry per row of a DataSet's first table, in row order. The
 * list stays empty when the set, its tables or the first table's rows are null or absent.
 */
using System.Collections.Generic;
using System.Data;

namespace Melretro.SQLdoctor.StandardClient.GridEntries
{
    class QueryDetailsDialogGridEntryCollection : List<QueryDetailsDialogGridEntry>
    {
        internal QueryDetailsDialogGridEntryCollection(DataSet ds)
        {
            if (ds == null)
                return;

            if (ds.Tables == null)
                return;

            if (ds.Tables.Count <= 0)
                return;

            DataTable dt = ds.Tables[0];
            if (dt == null)
                return;

            if (dt.Rows == null)
                return;

            foreach (DataRow dr in dt.Rows)
            {
                Add(new QueryDetailsDialogGridEntry(dr));
            }
        }
    }
}
