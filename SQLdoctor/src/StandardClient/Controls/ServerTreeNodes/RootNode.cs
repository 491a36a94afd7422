/*
 * Top node of the server tree, labelled Dashboard, which owns a DashboardView created on first
 * request and claims every instance view as its own.
 */
using System.Windows.Forms;

using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.StandardClient.Views;
using Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes;


namespace Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes
{
	using Melretro.SQLdoctor.StandardClient.Views.ControlPanels;

	/// <summary>
    /// Summary description for TreeNode.
    /// </summary>
    public class RootNode : BaseNode
	{
		#region fields

		private DashboardView _view;
		private object _viewLock = new object( );

		#endregion

		#region constructors

		public RootNode()
		{
			this.Text = "Dashboard";
			SetNodeImage( this, "SQLDoctor" );

			this.HasAnalysisResults = true;
		}

		#endregion

		#region methods(public)


		/// <summary>
		/// Unlike in DatabasesGroupNode, the view and its lock belong to each instance, so each
		/// root node builds its own dashboard the first time create is true.
		/// </summary>
		public override BaseView GetView( bool create )
		{
			if ( this._view == null )
			{
				lock ( this._viewLock )
				{
					if ( this._view == null && create == true )
					{
						this._view = new DashboardView( );
					}
				}
			}

			return this._view;
		}

		#endregion

		#region methods(internal)


		/// <summary>
		/// Every instance view is treated as a child of the root, whatever the instance or data.
		/// </summary>
		internal  override bool IsChildInstanceView( InstanceView v, string instance, object data)
		{
			return true;
		}

		#endregion
	}
}
