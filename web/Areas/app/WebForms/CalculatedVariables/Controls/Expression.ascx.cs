/*
 * Edits the expression part of a calculated output variable held in the inherited Entity. Save
 * copies the expression, the user-defined function text and the selected script language into
 * Entity.OutputVariable. Validate first asks the entity to check those same three control values.
 * Deleting a row in the alias list changes the entity and rebinds the list at once.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;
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
using CymeVik.Web.UI.Controls.Buttons;

public class CalculatedVariables_Controls_Expression :
      UpdateEntityUserControl<DataSetOutputVariableCalculated>
{
   /// <summary>
   /// Static, so it is built once when the type initializes and its name text is looked up then,
   /// not on each request.
   /// </summary>
   public static readonly Interval DataSetIntervalsInterval =
         new Interval
         {
            IntervalName = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "DataSetIntervals"),
            IntervalId = int.MinValue
         };

   protected CymeVik.Web.UI.Controls.Standard.Label Label1;
   protected CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList Language;
   protected CymeVik.Web.UI.Controls.Input.Generic.TextBox Expression;
   protected CymeVik.Web.UI.Controls.Input.Generic.TextArea UserDefinedFunctions;
   protected DataSetInputVariableListView AliasList;
   protected VariableInformationButton VariableInformationButton1;
   protected DeleteButton DeleteButton;


   protected UrlCreator GetInfomationIconUrlCreator(DataSetInputVariable variable)
   {
      // Only variables and system variables get a real entity id; the others pass -1 to the
      // information link.
      int entityId = ShowInfomationIcon(variable) ? variable.EntityId : -1;

      // The project id is read from the current request parameters as a nullable int.
      return PageLinks.Variables.Information.UrlCreator(entityId, CymeVik.Web.UI.Core.ContextManager.Current.RequestParameters.Get<int?>("ProjectId"));
   }

   protected bool ShowInfomationIcon(DataSetInputVariable variable)
   {
      return variable.EntityType == DataSetExportableEntityType.Variable ||
             variable.EntityType == DataSetExportableEntityType.SystemVariable;
   }


   public override void Save()
   {
      var calculated = Entity;
      calculated.OutputVariable.Expression = Expression.Text;
      calculated.OutputVariable.UserDefinedFunctions = UserDefinedFunctions.Text;
      // A language with a numeric value must be selected, because int.Parse throws on empty or
      // non-numeric text.
      calculated.OutputVariable.ScriptLanguageId =
            int.Parse(Language.SelectedValue);
   }

   protected void AliasList_ItemCommand(object sender, ListViewCommandEventArgs e)
   {
      switch (e.CommandName)
      {
         case "DeleteItem":
         {
            // The alias id is the first data key of the clicked row.
            var aliasId = ((this.AliasList)).GetDataKey<int>(e.Item, 0);

            Entity.DeleteVariableAlias(aliasId);

            // Rebinding refreshes the list after the alias is removed from the entity.
            AliasList.DataBind();
            break;
         }
      }
   }


   #region Validation

   public override bool Validate()
   {
      var validationMessages = ValidateExpression();

      // When the expression has errors, a FailedValidation is added to Page.Validators and false
      // is returned before base.Validate runs. The base checks therefore run only for a valid
      // expression.
      if (validationMessages.Count > 0)
      {
         Page.Validators.Add(new FailedValidation(validationMessages));
         return false;
      }

      return base.Validate();
   }

   private IList<ValidationMessage> ValidateExpression()
   {
      // Reads the same numeric selection that Save stores, here cast to the ScriptLanguage enum.
      var scriptLanguage = (ScriptLanguage)int.Parse(Language.SelectedValue);
      var expression = Expression.Text;
      var udf = UserDefinedFunctions.Text;

      return Entity.ValidateExpression(scriptLanguage, expression, udf);
   }

   #endregion
}
