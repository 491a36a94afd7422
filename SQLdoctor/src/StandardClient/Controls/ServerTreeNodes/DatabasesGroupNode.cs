/*
 * Shows a server's databases as a folder in the tree that is filled in on demand. The node starts
 * with a placeholder child and the background-work flag set. DoBackgroundWork reads the database
 * names from sys.databases and returns them, and DoForegroundWork then replaces the children with
 * one DatabaseNode per name. All instances share one DatabasesGroupView.
 */
using Melretro.SQLdoctor.StandardClient.Views;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes
{
	using System.Collections.Generic;

	/// <summary>
    /// Summary description for DatabasesGroupNode.
    /// </summary>
    public class DatabasesGroupNode : BaseNode
    {
        #region fields

		/// <summary>
		/// Static, so every DatabasesGroupNode returns the same view instance.
		/// </summary>
		private static object _viewLock = new object();
		private static DatabasesGroupView _view = null;

        #endregion

        #region constructors

        public DatabasesGroupNode() : base()
        {
            this.IsBackgroundWorkNeeded = true;
            this.Text = "Databases";

			SetNodeImage(this, "FolderClosed");

			// add a dummy child so that this node will get
			// expand glyph - we'll remove the dummy node
			// later when we populate child nodes
			//
			this.Nodes.Add("");			
        }

		#endregion

		#region methods( public )

		/// <summary>
		/// The second null check under the lock keeps two callers from each building a view. With
		/// create false, null is returned until some caller has asked for creation.
		/// </summary>
		public override BaseView GetView( bool create )
		{
			if ( _view == null )
			{
				lock ( _viewLock )
				{
					if ( _view == null && create == true )
					{
						_view = new DatabasesGroupView( );
					}
				}
			}
			return _view;
		}

		#endregion

		#region BaseNode methods

		public override object DoBackgroundWork()
		{
			List<string> databases = new List<string>( );

			// Names come back sorted by the query and null values are skipped, so the list may be
			// empty but is never null.
			using ( SqlConnection sqlConnection = Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers.SQLHelper.GetConnection( GetConnectionInfo( ) ) )
			{
				using ( SqlCommand sqlCommand = new SqlCommand( "select name from sys.databases order by name", sqlConnection ) )
				{
					sqlCommand.CommandType = System.Data.CommandType.Text;
					using ( SqlDataReader dr = sqlCommand.ExecuteReader() )
					{
						while( dr.Read() )
						{
							if ( ! dr.IsDBNull( 0 ) && ! DataHelper.IsNull( dr[0] ) )
							{
								databases.Add( DataHelper.ToString( dr, 0 ) );
							}
						}
					}
				}
			}

			return databases;
		}

		public override void DoForegroundWork( object o )
		{
			List<string> databases = o as List<string>;

			this.Text = "Databases";

			// Clearing also removes the empty placeholder added in the constructor. The flag is
			// cleared even when the argument is not a list, which leaves the node with no
			// children.
			this.Nodes.Clear();

			this.IsBackgroundWorkNeeded = false;

			if ( databases == null )
			{
				return;
			}

			// now create child nodes
			//
			foreach ( string db in databases )
			{
				this.Nodes.Add( new DatabaseNode( db ) );
			}

			this.Expand( );
		}

		#endregion
	}
}
