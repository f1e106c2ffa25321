/*
 * Telerik tree with checkboxes that binds a flat DataTable into a hierarchy through its Id,
 * ParentId and Name columns; set TreeDataSource before DataBind.
 */
using System;
using System.Data;
using Telerik.Web.UI;

namespace CymeVik.Web.UI.Controls.Standard
{
	public class TreeViewSelector : RadTreeView
	{
		public DataTable TreeDataSource { get; set; }

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			CheckBoxes = true;
		}

		public override void DataBind()
		{
			DataSource = TreeDataSource;
			DataFieldID = "Id";
			DataFieldParentID = "ParentId";
			DataTextField = "Name";
			
			base.DataBind();
		}
	}
}
