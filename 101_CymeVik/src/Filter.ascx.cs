/*
 * Filter tab for a data view item; its Save writes nothing back.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Core.UserControls;

public partial class DataViewItem_Controls_Filter : UpdateEntityUserControl<DataViewItemDefinition>
{
	public override void Save()
	{
	}
}
