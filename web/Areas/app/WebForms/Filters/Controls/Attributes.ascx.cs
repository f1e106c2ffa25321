/*
 * Edits a filter. Save copies the name, description and raw where clause onto the entity. The
 * alias list reads its rows from the entity's FilterDataSet, and deleting an alias removes a row
 * from the cached filter and rebinds. A server-side validator parses the expression with a
 * FilterProcessor and turns a ParseException into its message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.DataSetNS.Filters.FilterParsing;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public class Filters_Controls_Attributes : UpdateEntityUserControl<CymeVik.Business.DataSetNS.Filters.Filter>
{
    protected TextBox Name;
    protected TextArea Description;
    protected TextArea RawWhereClause;
    protected Filters_Controls_AliasList AliasList;

    public override void Save()
    {
        CymeVik.Business.DataSetNS.Filters.Filter filter = Entity;

        filter.FilterName = Name.Text;
        filter.Description = Description.Text;
        filter.RawWhereClause = RawWhereClause.Text;
    }

    protected void AliasList_DeleteItem(int entityId, object sender, System.EventArgs e)
    {
       // The row is deleted from the filter that DataCache returns for the
       // FilterDataLoaders.Filter loader. It is then rebound so the list reflects the change.
       DeleteAliasRow(DataCache.GetCachedObject<int,int,bool,bool,CymeVik.Business.DataSetNS.Filters.Filter>(
            FilterDataLoaders.Filter).FilterDataSet.FilterVariable, entityId);
    
        AliasList.ReDataBind();
    }

    protected List<FilterDataSet.FilterVariableRow> AliasList_GetData()
    {
        // DataTable.Select() with no arguments returns current rows only, so aliases already
        // marked deleted are left out of the list.
        return Entity.FilterDataSet.FilterVariable.Select().Cast<FilterDataSet.FilterVariableRow>().ToList();
    }

    protected void ExpressionValidator_ValidateControl(object sender, ServerSideValidatorEventArgs e)
    {
        var expression = e.Control as TextArea;

        // An empty expression passes this validator unchecked.
        if (string.IsNullOrEmpty(expression.Text))
            return;

        try
        {
            FilterProcessor filterProcessor = new FilterProcessor(Entity);

            filterProcessor.ProcessFilter(expression.Text);
        }
        catch (ParseException pe)
        {
            // Only a ParseException becomes a validation message. A successful parse leaves the
            // message unset, and other exceptions propagate.
            e.ValidationMessage = pe.ValidationMessage;
        }
    }

    private static void DeleteAliasRow(FilterDataSet.FilterVariableDataTable rows, int filterVariableId)
    {
        // Select() skips deleted rows, so deleting the same id again finds nothing. Only the first
        // matching row is deleted.
        foreach (FilterDataSet.FilterVariableRow row in rows.Select())
            if (row.FilterVariableId == filterVariableId)
            {
                row.Delete();
                return;
            }

        return;
    }
}
