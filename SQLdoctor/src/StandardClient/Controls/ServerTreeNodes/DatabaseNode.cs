/*
 * Represents one named database in the server tree: it stores the name, shows it as the node text,
 * adds tables and stored procedures group nodes as children, sets the inherited connection info to
 * this database, and returns a view shared by every database node.
 */
using Melretro.SQLdoctor.StandardClient.Views;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using System.Windows.Forms;
using Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes
{
	using Melretro.SQLdoctor.StandardClient.Views.ControlPanels;

	/// <summary>
    /// Summary description for DatabaseNode.
    /// </summary>
    public class DatabaseNode : BaseNode
    {
        #region fields

		private static object _viewLock = new object();
		/// <summary>
		/// Static, so one view serves every DatabaseNode, guarded by the static lock above.
		/// </summary>
		private static DatabaseView _view = null;

		private string _database = string.Empty;

		#endregion

        #region constructors

        public DatabaseNode(string db)
        {
            this._database = db;
            this.Text = db;

			SetNodeImage(this, "Database");

			// add child nodes
			Nodes.Add(new TablesGroupNode());
            Nodes.Add(new StoredProceduresGroupNode());
		}
        #endregion

        #region methods(public)

        public override string GetDatabaseName()
        {
            return _database;
        }

        public override SqlConnectionInfo GetConnectionInfo()
        {
            SqlConnectionInfo sci = base.GetConnectionInfo();
            // The database name is set only when the base class supplies connection info. A null
            // value is passed back unchanged.
            if (sci == null) return sci;

            sci.DatabaseName = _database;

            return sci;
        }

		public override BaseView GetView( bool create )
		{
			// The view is checked again inside the lock so that two callers cannot both create it;
			// with create false and no view yet, null is returned.
			if ( _view == null )
			{
				lock ( _viewLock )
				{
					if ( _view == null && create == true )
					{
						_view = new DatabaseView( );
					}
				}
			}
			return _view;
		}

		#endregion
	}
}
