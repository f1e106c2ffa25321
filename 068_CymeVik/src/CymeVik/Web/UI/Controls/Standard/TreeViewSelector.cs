/*
 * A checkbox tree built from a DataTable, where the Id and ParentId columns give the hierarchy and
 * the Name column gives the node text.
 */
using System.Data;
using Telerik.Web.UI;

namespace CymeVik.Web.UI.Controls.Standard
{
	/// <summary>
	/// Tree without selection
	/// </summary>
	public class TreeViewSelector : RadTreeView
	{
		public DataTable TreeDataSource
		{
			get;
			set;
		}

		protected override void OnInit(System.EventArgs e)
		{
			base.OnInit(e);
			CheckBoxes = true;
		}

		public override void DataBind()
		{
			// TreeDataSource must be assigned before DataBind, or the tree binds with no data.
			this.DataSource = TreeDataSource;
			this.DataFieldID = "Id";
			this.DataFieldParentID = "ParentId";
			this.DataTextField = "Name";

			base.DataBind();
		}
	}
}
