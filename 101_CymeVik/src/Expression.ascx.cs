/*
 * Edits the expression part of a calculated output variable: Save writes the expression text,
 * user-defined functions and chosen script language onto the entity's OutputVariable. The alias
 * list can delete aliases from the entity, and Validate checks the expression before base
 * validation runs. A shared static Interval with IntervalId int.MinValue and a localised name is
 * exposed for the update dialog, which compares interval ids against it.
 */
using System.Collections.Generic;
using CymeVik.Business.DataSets;
using CymeVik.Business.Intervals;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;

public partial class CalculatedVariables_Controls_Expression : UpdateEntityUserControl<DataSetOutputVariableCalculated>
{

    #region Properties

    /// <summary>
    /// Created once per AppDomain from the resource provider; the update dialog turns a matching
    /// interval id into null before handing it to the entity.
    /// </summary>
    public static readonly Interval DataSetIntervalsInterval = new Interval
    { 
        IntervalName = ApplicationContext.ResourceProvider.GetText(ResourceType.InterfaceResource, "DataSetIntervals"), IntervalId = int.MinValue
    };

    #endregion

    #region Methods

    protected UrlCreator GetInfomationIconUrlCreator(DataSetInputVariable variable)
    {
        // -1 is passed when the variable gets no information icon; only study-specific variables
        // and interviews supply their EntityId.
        int entityId = (ShowInfomationIcon(variable) ? variable.EntityId : -1);
        return PageLinks.Variables.Information.UrlCreator(entityId);
    }

    protected bool ShowInfomationIcon(DataSetInputVariable variable)
    {
        return (variable.EntityType == DataSetExportableEntityType.StudySpecificVariable || variable.EntityType == DataSetExportableEntityType.Interview);
    }

    public override void Save()
    {
        var entity = Entity;

        entity.OutputVariable.Expression = Expression.Text;
        entity.OutputVariable.UserDefinedFunctions = UserDefinedFunctions.Text;
        // int.Parse throws if the selected language value is not numeric.
        entity.OutputVariable.ScriptLanguageId = int.Parse(Language.SelectedValue);
    }

    protected void AliasList_ItemCommand(object sender, global::System.Web.UI.WebControls.ListViewCommandEventArgs e)
    {
        // Did the user hit the delete button?
        if (e.CommandName == "DeleteItem") {
            // The first data key of the clicked row is the alias id; the list is rebound
            // afterwards so it reflects the deletion.
            var id = this.AliasList.GetDataKey<int>(e.Item, 0);
            this.Entity.DeleteVariableAlias(id);
            this.AliasList.DataBind();
        }
    }

    #region Validation

    public override bool Validate()
    {

        var errors = this.ValidateExpression();

        // Expression errors short-circuit: a FailedValidation is added to the page and
        // base.Validate is never reached.
        if (errors.Count > 0)
        {
            this.Page.Validators.Add(new FailedValidation(errors));
            return false;
        }

        return base.Validate();
    }

    private List<ValidationMessage> ValidateExpression()
    {
        
        // Validate the expression.
        var language = (ScriptLanguage)int.Parse(Language.SelectedValue);
        var expression = this.Expression.Text;
        var udfs = this.UserDefinedFunctions.Text;

        // The entity validates with the language cast from the drop-down value; an empty list
        // means the expression passed.
        var errors = this.Entity.ValidateExpression(language, expression, udfs);
        

        // Return our results.
        return errors ;
    }

    #endregion
    #endregion
}
