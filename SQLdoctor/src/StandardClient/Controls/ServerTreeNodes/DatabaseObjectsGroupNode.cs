/*
 * A tree node that lists a database's objects on demand. It starts with an empty child and reports
 * that background work is needed. DoBackgroundWork then reads schema and object names with its
 * query, and DoForegroundWork swaps the empty child for one child per object and expands the
 * group. Subclasses choose only the label, the query and the child image.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;
using Melretro.SQLdoctor.StandardClient.Views;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes
{
    /// <summary>
    /// A database's tables or stored procedures, listed from the database when the group is expanded.
    /// </summary>
    public abstract class DatabaseObjectsGroupNode : BaseNode
    {
        private readonly string _query;
        private readonly string _text;
        private readonly string _childImage;

        protected DatabaseObjectsGroupNode(string text, string query, string childImage)
        {
            _text = text;
            _query = query;
            _childImage = childImage;
            IsBackgroundWorkNeeded = true;
            Text = text;
            SetNodeImage(this, "FolderClosed");
            // This empty child is what makes the collapsed node expandable before anything is
            // loaded.
            Nodes.Add("");
        }

        public override BaseView GetView(bool create)
        {
            // The group has no view of its own and uses its parent's.
            return GetParentView(create);
        }

        public override object DoBackgroundWork()
        {
            var names = new List<string>();
            using (SqlConnection connection = SQLHelper.GetConnection(GetConnectionInfo()))
            using (var command = new SqlCommand(_query, connection))
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                    names.Add(DataHelper.ToString(reader, 0) + "." + DataHelper.ToString(reader, 1));
            }
            return names;
        }

        public override void DoForegroundWork(object o)
        {
            // Restores the group's own label before rebuilding its children.
            Text = _text;
            Nodes.Clear();
            // Clearing the flag keeps a later expand from querying again.
            IsBackgroundWorkNeeded = false;
            // The argument must be the List<string> that DoBackgroundWork returned; anything else
            // fails the cast.
            foreach (string name in (List<string>)o)
            {
                var node = new BaseNode { Text = name };
                SetNodeImage(node, _childImage);
                Nodes.Add(node);
            }
            Expand();
        }
    }

    public class TablesGroupNode : DatabaseObjectsGroupNode
    {
        /// <summary>
        /// ORDER BY 1, 2 sorts by schema, then by name, and the children keep that order.
        /// </summary>
        public TablesGroupNode()
            : base("Tables", "SELECT SCHEMA_NAME(schema_id), name FROM sys.tables ORDER BY 1, 2", "Table")
        {
        }
    }

    public class StoredProceduresGroupNode : DatabaseObjectsGroupNode
    {
        public StoredProceduresGroupNode()
            : base("Stored Procedures", "SELECT SCHEMA_NAME(schema_id), name FROM sys.procedures ORDER BY 1, 2", "StoredProcedure")
        {
        }
    }
}
