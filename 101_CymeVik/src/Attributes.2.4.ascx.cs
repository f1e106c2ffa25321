/*
 * Edits a filter's name, description and raw where clause, and manages the filter's alias list.
 * Save copies the three text boxes onto the entity. The alias list reads its rows from the
 * entity's FilterVariable table. Its delete event removes the matching row from the cached
 * filter's table and then rebinds the list. The expression validator runs the filter parser over
 * the where clause text and reports any parse error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Business.DataSetNS.Filters.FilterParsing;
using CymeVik.Business.Managers;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class Filters_Controls_Attributes : UpdateEntityUserControl<Filter>
{
    public override void Save()
    {
        var entity = Entity;
        entity.FilterName = Name.Text;
        entity.Description = Description.Text;
        entity.RawWhereClause = RawWhereClause.Text;
    }

    protected void AliasList_DeleteItem(int entityId, object sender, EventArgs e)
    {
        // The filter is fetched with the same FilterDataLoaders.Filter key the update page uses,
        // so the row is removed from the filter the page is editing.
        var filter = DataCache.GetCachedObject<int, int, bool, bool, Filter>(FilterDataLoaders.Filter);

        DeleteAliasRow(filter.FilterDataSet.FilterVariable, entityId);

        AliasList.ReDataBind();
    }

    protected List<FilterDataSet.FilterVariableRow> AliasList_GetData()
    {
        var dataTable = Entity.FilterDataSet.FilterVariable;
        // Select() with no arguments returns only current rows, so rows already marked deleted
        // drop out of the list.
        return dataTable.Select().Cast<FilterDataSet.FilterVariableRow>().ToList();
    }

    protected void ExpressionValidator_ValidateControl(object sender, ServerSideValidatorEventArgs e)
    {
        var expression = e.Control as TextArea;
        // An empty clause is not parsed here; the update page's OnSave reports a missing where
        // clause instead.
        if (string.IsNullOrEmpty(expression.Text))
            return;

        try
        {
            new FilterParser(Entity).ProcessFilter(expression.Text);
        }
        catch (ParseException parseException)
        {
            e.ValidationMessage = parseException.ValidationMessage;
        }
    }

    private static void DeleteAliasRow(FilterDataSet.FilterVariableDataTable rows, int filterVariableId)
    {
        foreach (var row in rows.Select())
        {
            var dataRow = (FilterDataSet.FilterVariableRow)row;
            if (dataRow.FilterVariableId == filterVariableId)
            {
                // DataRow.Delete only marks the row as deleted. Returning on the first match
                // removes a single row even if ids repeat.
                dataRow.Delete();
                return;
            }
        }
    }
}
