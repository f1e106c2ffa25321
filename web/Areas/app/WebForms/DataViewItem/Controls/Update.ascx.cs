/*
 * Editor for a data view item definition that hosts attribute and filter child controls. Save
 * passes on only to the attributes control.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Core.UserControls;

public class DataViewItem_Controls_Update : UpdateEntityUserControl<DataViewItemDefinition>
{
    protected DataViewItem_Controls_Attributes Attributes;
    protected DataViewItem_Controls_Filter Filter;

    public override void Save()
    {
        Attributes.Save();
    }

    /// <summary>
    /// All three GetData methods return this control's Entity, so each child editor is handed the
    /// same definition.
    /// </summary>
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
