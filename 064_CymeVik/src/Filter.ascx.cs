/*
 * Web user control for a data view item definition, holding a text area for its filter.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;

public class DataViewItem_Controls_Filter : UpdateEntityUserControl<DataViewItemDefinition>
{
    protected TextArea Filter;

    public override void Save()
    {
    }
}
