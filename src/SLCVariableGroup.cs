/*
 * Serializable copy of a variable group's settings. The DataContract and DataMember attributes
 * expose every property to the DataContractSerializer. One constructor fills the properties from a
 * VariableGroupRow, and CopyTo writes them back onto a row.
 */
using System;
using System.Runtime.Serialization;

[DataContract]
public class SLCVariableGroup
{
    [DataMember]
    public bool AllowDoubleDataEntry { get; set; }
    [DataMember]
    public bool AllowOtherProjectsToCopy { get; set; }
    [DataMember]
    public bool AllowSubjectsToEnterData { get; set; }
    [DataMember]
    public string CssClass { get; set; }
    [DataMember]
    public int DefaultAnswerWidth { get; set; }
    [DataMember]
    public int DefaultPromptWidth { get; set; }
    [DataMember]
    public string Description { get; set; }
    [DataMember]
    public decimal DisplayOrder { get; set; }
    [DataMember]
    public bool DisplayRequiredFieldIndicators { get; set; }
    [DataMember]
    public bool DisplayVariableNumbers { get; set; }
    [DataMember]
    public bool HasPageBreakBefore { get; set; }
    [DataMember]
    public bool IsElectronicSignatureRequired { get; set; }
    [DataMember]
    public bool IsNameDisplayed { get; set; }
    [DataMember]
    public bool IsPublished { get; set; }
    [DataMember]
    public DateTime LastUpdateDate { get; set; }
    [DataMember]
    public string Name { get; set; }
    [DataMember]
    public int VariableGroupId { get; set; }
    [DataMember]
    public int VariableGroupIdentity { get; set; }

    /// <summary>
    /// Leaves every property at its default: null strings, zero numbers, false flags and
    /// DateTime.MinValue.
    /// </summary>
    public SLCVariableGroup()
    {
    }

    public SLCVariableGroup(CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow variableGroup)
    {
        VariableGroupId = variableGroup.VariableGroupId;
        VariableGroupIdentity = variableGroup.VariableGroupIdentity;
        Name = variableGroup.VariableGroupName;
        // The row's order is a double. The explicit cast to decimal throws OverflowException for
        // NaN, infinity or values outside the decimal range.
        DisplayOrder = (decimal)variableGroup.DisplayOrder;
        DisplayRequiredFieldIndicators = variableGroup.DisplayRequiredFieldIndicators;
        // A null Description or CssClass in the row becomes "" here rather than null.
        Description = variableGroup.IsDescriptionNull() ? "" : variableGroup.Description;
        IsNameDisplayed = variableGroup.IsNameDisplayed;
        HasPageBreakBefore = variableGroup.HasPageBreakBefore;
        IsElectronicSignatureRequired = variableGroup.IsElectronicSignatureRequired;
        AllowOtherProjectsToCopy = variableGroup.AllowOtherProjectsToCopy;
        AllowSubjectsToEnterData = variableGroup.AllowSubjectsToEnterData;
        AllowDoubleDataEntry = variableGroup.AllowDoubleDataEntry;
        DefaultAnswerWidth = variableGroup.DefaultAnswerWidth;
        DefaultPromptWidth = variableGroup.DefaultPromptWidth;
        DisplayVariableNumbers = variableGroup.DisplayVariableNumbers;
        CssClass = variableGroup.IsCssClassNull() ? "" :  variableGroup.CssClass;
        IsPublished = variableGroup.IsPublished;
        LastUpdateDate = variableGroup.LastUpdateDate;
    }

    /// <summary>
    /// Writes every setting back to the row; CategoryId is always reset to 0.
    /// </summary>
    public void CopyTo(CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow variableGroup)
    {
        variableGroup.CategoryId = 0;
        variableGroup.VariableGroupId = VariableGroupId;
        variableGroup.VariableGroupIdentity = VariableGroupIdentity;
        variableGroup.VariableGroupName = Name;
        // The order is written to DisplayOrderNew, while the constructor reads DisplayOrder, so
        // the row's DisplayOrder column is left as it was.
        variableGroup.DisplayOrderNew = (double)DisplayOrder;
        variableGroup.DisplayRequiredFieldIndicators = DisplayRequiredFieldIndicators;
        variableGroup.Description = Description;
        variableGroup.IsNameDisplayed = IsNameDisplayed;
        variableGroup.HasPageBreakBefore = HasPageBreakBefore;
        variableGroup.IsElectronicSignatureRequired = IsElectronicSignatureRequired;
        variableGroup.AllowOtherProjectsToCopy = AllowOtherProjectsToCopy;
        variableGroup.AllowSubjectsToEnterData = AllowSubjectsToEnterData;
        variableGroup.AllowDoubleDataEntry = AllowDoubleDataEntry;
        variableGroup.DefaultAnswerWidth = DefaultAnswerWidth;
        variableGroup.DefaultPromptWidth = DefaultPromptWidth;
        variableGroup.DisplayVariableNumbers = DisplayVariableNumbers;
        // Every property is written, including empty strings, so all of the row's current values
        // are replaced.
        variableGroup.CssClass = CssClass;
        variableGroup.IsPublished = IsPublished;
        variableGroup.LastUpdateDate = LastUpdateDate;
    }

}
