/*
 * Edits the list of recoded values of a recoded variable. The recode button validates the inputs,
 * then adds a new value and rebinds. The new value holds checked pick-list elements for
 * categorical variables or a begin-end range for other types. Save writes nothing, because edits
 * go straight into the bound entity. Pick-list value distributions are fetched on demand and
 * cached under "Distributions" so later binds reuse them. Before page validation, the recoding
 * fields' validators are switched off, and validation instead requires at least one recoded value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class RecodedVariables_Controls_Values : UpdateEntityUserControl<DataSetOutputVariableRecoded>
{
    private const string DistributionsCacheKey = "Distributions";

    private DataSet DataSet
    {
        get { return DataCache.GetCachedObject<int, bool, bool, bool, DataSet>(DataSetDataLoaders.DataSet); }
    }

    #region Public Methods

    public override void PreValidate()
    {
        // The recoding fields feed only the recode button, so disabling their validators keeps
        // them from failing the dialog's own save.
        DisableRecodingInputValidators();
        base.PreValidate();
    }

    /**
     * Used to kill the validators on the "Recoding fields".
     */
    public void DisableRecodingInputValidators()
    {
        foreach (BaseValidator fv in NewValue.Validators)
        {
            fv.Enabled = false;
        }
        foreach (BaseValidator fv in NewDisplayName.Validators)
        {
            fv.Enabled = false;
        }
        foreach (BaseValidator fv in BeginValue.Validators)
        {
            fv.Enabled = false;
        }
        foreach (BaseValidator fv in EndValue.Validators)
        {
            fv.Enabled = false;
        }
    }

    #endregion

    #region Data Binding

    public override void DataBind()
    {
        base.DataBind();
        // Reassigned after each bind so that distributions already fetched stay shown. The cache
        // holds them only after the distributions button has stored them.
        AvailableValueList.Distributions = DataCache.GetCachedObject<IDictionary<double, int>>(DistributionsCacheKey);
    }

    public override void Save()
    {
    }

    public override bool Validate()
    {
        // A recoded variable with no values is rejected with the NoRecodedValues message before
        // base validation runs.
        if (Entity.OutputVariable.RecodedVariableValueList.Count == 0)
        {
            Page.Validators.Add(new FailedValidation("NoRecodedValues"));
            return false;
        }
        return base.Validate();
    }

    /*
     * { summary -> all of the value elements, first and last,
     *                or for categorical the name and values }
     */

    public string GetRecodedVariableValueElementSummary(RecodedVariableValue value)
    {
        string elementSummary = "";
        foreach (var element in value.RecodedVariableValueElementList)
        {
            if (!StringUtils.IsEmpty(elementSummary))
            {
                elementSummary += ", ";
            }
            // A numeric element shows a range, or a single number when begin equals end: 1 to 5
            // gives "1 - 5" and 3 to 3 gives "3". Other types show each pick-list element as
            // name(value). All elements are joined by ", ".
            if (Entity.VariableType == CymeVik.Common.Core.Enums.VariableType.NUMERIC)
            {
                if (element.BeginValue != element.EndValue)
                {
                    elementSummary += element.BeginValue + " - " + element.EndValue;
                }
                else
                {
                    elementSummary += element.BeginValue;
                }
            }
            else
            {
                var variablePickListElement = Entity.GetPickListElement((int) element.VariablePickListElementId);
                elementSummary += variablePickListElement.DisplayName;
                elementSummary += "(" + variablePickListElement.PickListElementValue + ")";
            }
        }
        return elementSummary;
    }

    #endregion

    protected List<VariablePickListElementDataSet.VariablePickListElementRow>
        AvailableValueList_GetData()
    {
        // Non-categorical variables have no pick list, so nothing is bound.
        if ((Entity == null) || !Entity.VariableType.IsCategorical())
        {
            return null;
        }
        return Entity.GetAvailablePickListElements();
    }

    protected void RecodeButton_Click(object sender, EventArgs e)
    {
        var recodedVariable = Entity;

        // Validation failures are added to Page.Validators, and no value is created.
        if (!PerformRecodeValidation(recodedVariable))
        {
            return;
        }

        var recodedVariableValue = recodedVariable.CreateNewRecodedVariableValue();
        recodedVariableValue.IsMissingValue = false;
        recodedVariableValue.DisplayName = NewDisplayName.Text;
        // NewValue.Text goes through the same double conversion that PerformRecodeValidation used
        // for its duplicate check.
        recodedVariableValue.RecodedVariableValueMember =
            TypeConvert.ChangeType<double>(NewValue.Text);

        if (recodedVariable.VariableType.IsCategorical())
        {
            // Adding the elements is left to the pick-list control, and validation has already
            // ensured that at least one element is checked.
            AvailableValueList.AddElements(recodedVariableValue);
        }
        else
        {
            // A numeric value gets one element holding the entered range.
            var valueElement = new RecodedVariableValueElement();
            recodedVariableValue.RecodedVariableValueElementList.Add(valueElement);

            valueElement.BeginValue =
                TypeConvert.ChangeType<double>(BeginValue.Text);
            valueElement.EndValue =
                TypeConvert.ChangeType<double>(EndValue.Text);
        }

        // Rebinding shows the new value in the list.
        ReDataBind();
    }

    protected void ShowDistrubtionsButton_Click(object sender, EventArgs e)
    {
        if (!DataCache.Contains(DistributionsCacheKey))
        {
            // Distributions come from the first input variable, so the output variable needs at
            // least one input.
            var variableId = Entity.OutputVariable.DataSetInputVariableList[0].VariableId.Value;

            // The query is scoped by the data set's project, filter and output interval group.
            var distributions = VariableManager.GetVariablePickListDistribution(
                UserId, DataSet.ProjectId, true, variableId, DataSet.FilterId, DataSet.OutputIntervalGroupId);

            DataCache.AddCachedObject(DistributionsCacheKey, distributions);
        }

        AvailableValueList.Distributions = DataCache.GetCachedObject<IDictionary<double, int>>(DistributionsCacheKey);
        AvailableValueList.ReDataBind();
    }

    private bool PerformRecodeValidation(DataSetOutputVariableRecoded recodedVariable)
    {
        // Every check runs even after a failure, so all messages are shown at once.
        var isValid = true;

        var newRecodedVariableValue =
            TypeConvert.ChangeType<double>(NewValue.Text);

        // A number already used by another recoded value is a duplicate; for example, entering 2
        // fails when "Low" already has the value 2.
        var existingValue = recodedVariable.GetRecodedVariableValueByValue(newRecodedVariableValue);

        // If another value already has this number as a userdefined value
        // (could be a numeric range with *existingValue* as a single choice
        if (existingValue != null)
        {
            var validationMessage = new ValidationMessage(
                "RecodedVariableDuplicateValue",
                NewValue.Text,
                existingValue.DisplayName);
            Page.Validators.Add(new FailedValidation(validationMessage));
            isValid = false;
        }

        if (recodedVariable.VariableType.IsCategorical())
        {
            if (!AvailableValueList.IsAtLeastOnePickListElementChecked)
            {
                var validationMessage = new ValidationMessage("RecodedVariableNoPicklistSelected");
                Page.Validators.Add(new FailedValidation(validationMessage));
                isValid = false;
            }
        }
        else
        {
            var beginValue = TypeConvert.ChangeType<double>(BeginValue.Text);
            var endValue = TypeConvert.ChangeType<double>(EndValue.Text);
                
                
            // A non-null result is an existing value whose range overlaps the entered begin and
            // end, and its name appears in the message.
            var overlappingRecode = recodedVariable.DoesNumericRecodedValueExist(beginValue, endValue);
            if (overlappingRecode != null)
            {
                var validationMessage = new ValidationMessage("RecodedVariableRangeOverlaps", overlappingRecode.DisplayName);
                Page.Validators.Add(new FailedValidation(validationMessage));
                isValid = false;
            }
        }

        return isValid;
    }
}
