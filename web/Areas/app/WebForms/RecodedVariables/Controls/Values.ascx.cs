/*
 * Lets the user build the values of a recoded variable. Each new value gets a number and a display
 * name, and is tied either to checked categories (categorical variables) or to a begin–end range
 * (numeric variables). RecodeButton_Click runs PerformRecodeValidation, creates the value on the
 * entity and rebinds. Value distributions of the input variable are fetched only on request and
 * kept in the data cache under "Distributions", which DataBind clears on first load. PreValidate
 * turns off the validators of the recode entry boxes so that page-level validation does not check
 * them.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.DataSets;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using BaseValidator = System.Web.UI.WebControls.BaseValidator;
using TypeConvert = CymeVik.Common.Core.TypeConvert;

public class RecodedVariables_Controls_Values : UpdateEntityUserControl<DataSetOutputVariableRecoded>
{
    /// <summary>
    /// Cache key shared by DataBind and ShowDistributionsButton_Click.
    /// </summary>
    private const string DistributionsCacheKey = "Distributions";

    protected LinkButton ShowDistributionsButton;
    protected TextBox NewValue;
    protected TextBox NewDisplayName;
    protected TextBox BeginValue;
    protected TextBox EndValue;
    protected ResourceCompareValidator EndValueGreaterThanBeginValue;
    protected Button RecodeButton;
    protected RecodedVariables_Controls_ValueList ValueList;
    protected RecodedVariables_Controls_AvailableValueList AvailableValueList;

    private DataSet DataSet
    {
        // The data set is read from the data cache through the data set loader, the same way the
        // update dialog reads it.
        get { return DataCache.GetCachedObject<int, bool, bool, bool, bool, DataSet>(DataSetDataLoaders.DataSet); }
    }

    public override void PreValidate()
    {
        DisableRecodingInputValidators();
        base.PreValidate();
    }

    /// <summary>
    /// Turns off every validator of the four entry boxes. Nothing in this class turns them back on.
    /// </summary>
    public void DisableRecodingInputValidators()
    {
        foreach (BaseValidator validator in NewValue.Validators)
        {
            validator.Enabled = false;
        }
        foreach (BaseValidator validator in NewDisplayName.Validators)
        {
            validator.Enabled = false;
        }
        foreach (BaseValidator validator in BeginValue.Validators)
        {
            validator.Enabled = false;
        }
        foreach (BaseValidator validator in EndValue.Validators)
        {
            validator.Enabled = false;
        }
    }

    public override void DataBind()
    {
        base.DataBind();
        // On first load any distributions left from an earlier dialog are dropped. On postbacks
        // they are kept, so distributions already shown stay visible.
        if (!IsPostBack)
            DataCache.Remove(DistributionsCacheKey);
        AvailableValueList.Distributions = DataCache.GetCachedObject<IDictionary<double, int>>(DistributionsCacheKey);
    }

    public override void Save()
    {
    }

    public override bool Validate()
    {
        // At least one recoded value is required before the whole control can pass validation.
        if (Entity.OutputVariable.RecodedVariableValueList.Count == 0)
        {
            Page.Validators.Add(new FailedValidation("NoRecodedValues"));
            return false;
        }
        return base.Validate();
    }

    /// <summary>
    /// Builds the same summary format as the value list control: "begin - end" or a single number
    /// for numeric elements, and "name(value)" for categorical ones, separated by commas.
    /// </summary>
    public string GetRecodedVariableValueElementSummary(RecodedVariableValue value)
    {
        string summary = "";
        foreach (RecodedVariableValueElement item in value.RecodedVariableValueElementList)
        {
            if (!StringUtils.IsEmpty(summary))
                summary = summary + ", ";
            if (Entity.VariableType == VariableType.Numeric)
            {
                if (item.BeginValue != item.EndValue)
                    summary = summary + item.BeginValue + " - " + item.EndValue;
                else
                    summary = summary + item.BeginValue;
            }
            else
            {
                VariablePickListElement element = Entity.GetPickListElement((int)item.VariablePickListElementId);
                summary = summary + element.DisplayName;
                summary = summary + "(" + element.PickListElementValue + ")";
            }
        }
        return summary;
    }

    protected List<CymeVik.Data.Xsd.VariablePickListElementDataSet.VariablePickListElementRow> AvailableValueList_GetData()
    {
        // With no entity, or a variable that is not categorical, there are no pick-list elements
        // to offer, so null is returned.
        if (Entity == null || !Entity.VariableType.IsCategorical())
        {
            return null;
        }
        return Entity.GetAvailablePickListElements();
    }

    protected void RecodeButton_Click(object sender, EventArgs e)
    {
        DataSetOutputVariableRecoded parent = Entity;

        // Each failed check adds its own message to the page validators. If any check fails, no
        // value is created.
        if (!PerformRecodeValidation(parent))
            return;

        RecodedVariableValue newVal = parent.CreateNewRecodedVariableValue(true);
        newVal.IsMissingValue = false;
        newVal.DisplayName = NewDisplayName.Text;
        newVal.PickListElementValue = TypeConvert.ChangeType<double>(NewValue.Text);
        if (parent.VariableType.IsCategorical())
        {
            // For a categorical variable, the available value list attaches the pick-list elements
            // the user checked.
            AvailableValueList.AddElements(newVal);
        }
        else
        {
            // A numeric value gets exactly one element that holds its begin–end range.
            RecodedVariableValueElement element = new RecodedVariableValueElement();
            newVal.RecodedVariableValueElementList.Add(element);

            element.BeginValue = TypeConvert.ChangeType<double>(BeginValue.Text);
            element.EndValue = TypeConvert.ChangeType<double>(EndValue.Text);
        }
        ReDataBind();
    }

    protected void ShowDistributionsButton_Click(object sender, EventArgs e)
    {
        // The distribution is computed only when it is not already cached. It uses the first input
        // variable's id and the data set's project, filter and output interval group.
        if (!DataCache.Contains(DistributionsCacheKey))
        {
            int inputVarId = Entity.OutputVariable.DataSetInputVariableList[0].VariableId.Value;
            IDictionary<double, int> distributions =
                VariableManager.GetVariablePickListDistribution(UserId, DataSet.ProjectId, true, inputVarId, DataSet.FilterId, DataSet.OutputIntervalGroupId);
            DataCache.AddCachedObject(DistributionsCacheKey, distributions);
        }
        AvailableValueList.Distributions = DataCache.GetCachedObject<IDictionary<double, int>>(DistributionsCacheKey);
        AvailableValueList.ReDataBind();
    }

    private bool PerformRecodeValidation(DataSetOutputVariableRecoded recodedVariable)
    {
        bool isSucceeded = true;
        double newValue = TypeConvert.ChangeType<double>(NewValue.Text);
        // A value whose number equals the new one counts as a duplicate. The message names both
        // the typed number and the existing value's display name.
        RecodedVariableValue valueByValue = recodedVariable.GetRecodedVariableValueByValue(newValue);
        if (valueByValue != null)
        {
            ValidationMessage error = new ValidationMessage("RecodedVariableDuplicateValue", NewValue.Text, valueByValue.DisplayName);
            Page.Validators.Add(new FailedValidation(error));
            isSucceeded = false;
        }
        // Every check runs even after one fails, so the user sees all messages together.
        if (recodedVariable.VariableType.IsCategorical())
        {
            if (!AvailableValueList.IsAtLeastOnePickListElementChecked)
            {
                ValidationMessage error = new ValidationMessage("RecodedVariableNoPicklistSelected");
                Page.Validators.Add(new FailedValidation(error));
                isSucceeded = false;
            }
        }
        else
        {
            double begin = TypeConvert.ChangeType<double>(BeginValue.Text);
            double end = TypeConvert.ChangeType<double>(EndValue.Text);
            // A non-null result is reported as an overlap, using the display name of the existing
            // value that was returned.
            RecodedVariableValue valueByValueRange = recodedVariable.DoesNumericRecodedValueExist(begin, end);
            if (valueByValueRange != null)
            {
                ValidationMessage error = new ValidationMessage("RecodedVariableRangeOverlaps", valueByValueRange.DisplayName);
                Page.Validators.Add(new FailedValidation(error));
                isSucceeded = false;
            }
        }
        return isSucceeded;
    }
}
