/*
 * Builds the recoded values of a data set output variable, one click at a time. Each recode click
 * runs PerformRecodeValidation. It then appends a new RecodedVariableValue to the entity, filled
 * from the checked pick-list elements when the variable is categorical or from a begin/end range
 * otherwise, and rebinds. The recode input validators are switched off at PreValidate, so the
 * page-level pass checks only that at least one recoded value exists. Distribution counts are
 * fetched once on request, cached under a shared key and handed to AvailableValueList on each
 * bind.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core;

public partial class RecodedVariables_Controls_Values : UpdateEntityUserControl<DataSetOutputVariableRecoded>
{
    /// <summary>
    /// Shared by ShowDistrubtionsButton_Click, which fills this cache entry, and DataBind, which
    /// reads it back, so both must use the same key.
    /// </summary>
    private const string DistributionsCacheKey = "Distributions";

    protected CymeVik.Web.UI.Controls.Buttons.LinkButton ShowDistributionsButton;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox NewValue;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox NewDisplayName;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox BeginValue;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox EndValue;
    protected ResourceCompareValidator EndValueGreaterThanBeginValue;
    protected CymeVik.Web.UI.Controls.Buttons.Button RecodeButton;
    protected RecodedVariables_Controls_ValueList ValueList;
    protected RecodedVariables_Controls_AvailableValueList AvailableValueList;

    private DataSet DataSet
    {
        // Looked up through the DataSetDataLoaders.DataSet loader in the data cache on every read
        // rather than held in a field.
        get { return DataCache.GetCachedObject<int, bool, bool, bool, DataSet>(DataSetDataLoaders.DataSet); }
    }

    // This is here to disable validation on the new value textbox and
    // the begin and end value text boxes.  This must be done at PreValidate since
    // the UpdateEntityUserControl validates at this stage automatically and we don't want
    // it to perform validation.
    public override void PreValidate()
    {
        DisableRecodingInputValidators();
        base.PreValidate();
    }

    /// <summary>
    /// Turns off every validator attached to the four recode inputs, because they are checked by
    /// PerformRecodeValidation only when recoding. They must be off before base.PreValidate runs
    /// its automatic validation.
    /// </summary>
    public void DisableRecodingInputValidators()
    {
        // Disables the validation of the UserInputBase.
        foreach (BaseValidator validator in NewValue.Validators)
        {
            validator.Enabled = false;
        }

        // Disables the validation of the UserInputBase.
        foreach (BaseValidator validator in NewDisplayName.Validators)
        {
            validator.Enabled = false;
        }

        // Disables the validation of the UserInputBase.
        foreach (BaseValidator validator in BeginValue.Validators)
        {
            validator.Enabled = false;
        }

        // Disables the validation of the UserInputBase.
        foreach (BaseValidator validator in EndValue.Validators)
        {
            validator.Enabled = false;
        }
    }

    /// <summary>
    /// The base bind runs first; afterwards the cached distributions, if any were fetched, are
    /// given back to AvailableValueList.
    /// </summary>
    public override void DataBind()
    {
        base.DataBind();

        // Bind distributions to AvailableValueList
        AvailableValueList.Distributions = DataCache.GetCachedObject<IDictionary<decimal, int>>(DistributionsCacheKey);
    }

    public override void Save()
    {
        // Writes nothing: recoded values are added to the entity directly in RecodeButton_Click.
        return;
    }

    public override bool Validate()
    {
        // A recoded variable needs at least one recoded value. With none, a NoRecodedValues
        // failure is added and base validation is skipped.
        if (Entity.OutputVariable.RecodedVariableValueList.Count == 0)
        {
            Page.Validators.Add(new FailedValidation("NoRecodedValues"));
            return false;
        }

        return base.Validate();
    }

    /// <summary>
    /// Joins one text per element with ", ". For a numeric variable, elements 2–2 and 3–5 give "2,
    /// 3 - 5". For any other type, each element becomes DisplayName(PickListElementValue).
    /// </summary>
    public string GetRecodedVariableValueElementSummary(RecodedVariableValue value)
    {
        string result = "";
        VariablePickListElement element;

        foreach (RecodedVariableValueElement valueElement in value.RecodedVariableValueElementList)
        {
            if (!StringUtils.IsEmpty(result))
            {
                result += ", ";
            }

            if(this.Entity.VariableType == VariableType.NUMERIC)
            {
                if(valueElement.BeginValue == valueElement.EndValue)
                {
                    result += valueElement.BeginValue;
                }
                else
                {
                    result += valueElement.BeginValue + " - " + valueElement.EndValue;
                }
            }
            else
            {
                // Any type other than NUMERIC lands here and reads .Value, so the element must
                // carry a pick-list id or the nullable access throws.
                element = this.Entity.GetPickListElement(valueElement.VariablePickListElementId.Value);
                result += element.DisplayName;
                result += "(" + element.PickListElementValue + ")";
            }
        }
        return result;
    }

    protected List<VariablePickListElementDataSet.VariablePickListElementRow> AvailableValueList_GetData()
    {
        // Returns null when there is no entity or the variable is not categorical, so the list
        // gets no rows.
        if (Entity == null || !Entity.VariableType.IsCategorical())
        {
            return null;
        }

        return Entity.GetAvailablePickListElements();
    }

    /// <summary>
    /// Validation runs first, and any failure leaves the entity unchanged. Otherwise one new value
    /// is created and rebinding shows it.
    /// </summary>
    protected void RecodeButton_Click(object sender, EventArgs e)
    {
        DataSetOutputVariableRecoded recodedVariable = Entity;

        // Before we do anything else, perform validation
        if (PerformRecodeValidation(recodedVariable) == false)
        {
            return;
        }

        // Create a new output variable result value
        RecodedVariableValue value = recodedVariable.CreateNewRecodedVariableValue();

        // Set the value and display name based on user input
        value.IsMissingValue = false;
        value.DisplayName = NewDisplayName.Text;
        // Parsed as a decimal; the duplicate check in PerformRecodeValidation compares against
        // this same parsed number.
        value.RecodedVariableValueMember = TypeConvert.ChangeType<decimal>(NewValue.Text);

        if (recodedVariable.VariableType.IsCategorical())
        {
            // Add the selected picklist values to the result
            AvailableValueList.AddElements(value);
        }
        else
        {
            // A numeric recode gets a single element holding the range typed by the user.
            RecodedVariableValueElement valueElement = new RecodedVariableValueElement();
            value.RecodedVariableValueElementList.Add(valueElement);

            // Add the begin and end values to the result
            valueElement.BeginValue = TypeConvert.ChangeType<decimal>(BeginValue.Text);
            valueElement.EndValue = TypeConvert.ChangeType<decimal>(EndValue.Text);
        }

        // Rebinds so ValueList and AvailableValueList reflect the value just added.
        ReDataBind();
    }

    /// <summary>
    /// Fetches distributions only when the cache has none yet, so repeated clicks reuse the first
    /// result.
    /// </summary>
    protected void ShowDistrubtionsButton_Click(object sender, EventArgs e)
    {
        // If the distributions have not been previously retrieved...
        if (DataCache.Contains(DistributionsCacheKey) == false)
        {
            // Get the distributions
            int inputVariableId = Entity.OutputVariable.DataSetInputVariableList[0].VariableId.Value;
            // Distribution counts come from the first input variable of the output variable,
            // scoped by the data set's project, filter and output interval group.
            IDictionary<decimal, int> distributions = VariableManager.GetVariablePickListDistribution(UserId, DataSet.ProjectId, true, inputVariableId, DataSet.FilterId, DataSet.OutputIntervalGroupId);
            DataCache.AddCachedObject(DistributionsCacheKey, distributions);
        }

        //Bind distributions to AvailableValueList
        AvailableValueList.Distributions = DataCache.GetCachedObject<IDictionary<decimal, int>>(DistributionsCacheKey);
        AvailableValueList.ReDataBind();

    }

    /// <summary>
    /// Every check runs without returning early, so all failure messages are added together.
    /// Example: entering 3 when a value 3 already exists adds RecodedVariableDuplicateValue with
    /// "3" and that value's display name, and the range or pick-list check still runs.
    /// </summary>
    private bool PerformRecodeValidation(DataSetOutputVariableRecoded recodedVariable)
    {
        bool success = true;
        decimal newValue = TypeConvert.ChangeType<decimal>(NewValue.Text);

        RecodedVariableValue existingRecodedValue = recodedVariable.GetRecodedVariableValueByValue(newValue);

        // Check for duplicate values
        if (existingRecodedValue != null)
        {
            ValidationMessage message = new ValidationMessage("RecodedVariableDuplicateValue", NewValue.Text, existingRecodedValue.DisplayName);
            Page.Validators.Add(new FailedValidation(message));
            success = false;
        }

        // For a categorical variable...
        if (recodedVariable.VariableType.IsCategorical())
        {
            // If no picklist elements are checked...
            if (!AvailableValueList.IsAtLeastOnePickListElementChecked)
            {
                ValidationMessage message = new ValidationMessage("RecodedVariableNoPicklistSelected");
                Page.Validators.Add(new FailedValidation(message));
                success = false;
            }
        }
        // For a numeric variable...
        else
        {
            decimal beginValue = TypeConvert.ChangeType<decimal>(BeginValue.Text);
            decimal endValue = TypeConvert.ChangeType<decimal>(EndValue.Text);

            // A non-null result is the existing value whose range collides with begin–end, and its
            // display name goes into the overlap message.
            RecodedVariableValue rangeMatch = recodedVariable.DoesNumericRecodedValueExist(beginValue, endValue);

            // Check for overlapping ranges
            if (rangeMatch != null)
            {
                ValidationMessage message = new ValidationMessage("RecodedVariableRangeOverlaps", rangeMatch.DisplayName);
                Page.Validators.Add(new FailedValidation(message));
                success = false;
            }
        }

        // False if any check added a failed validation.
        return success;
    }
}
