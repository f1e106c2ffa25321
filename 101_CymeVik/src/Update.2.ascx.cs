/*
 * Hosts a data view item's attribute, group-by and filter controls, handing each the same entity;
 * saving goes only through the attributes control.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core.UserControls;

public partial class DataViewItem_Controls_Update : UpdateEntityUserControl<DataViewItemDefinition>
{
	public override void Save()
	{
		Attributes.Save();
	}

	protected DataViewItemDefinition Attributes_GetData()
	{
		return Entity;
	}

	protected DataViewItemDefinition GroupByList_GetData()
	{
		return Entity;
	}

	protected DataViewItemDefinition Filter_GetData()
	{
		return Entity;
	}
}
