/*
 * Carries a variable's definition as a data contract so that each marked property goes through
 * data contract serialization. One constructor copies fields from a business Variable and formats
 * the default, minimum and maximum through VariableUtils. CopyTo writes the edited values back
 * onto an existing Variable. The parameterless constructor leaves every property at its default.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Utils;

[DataContract]
public class SLCVariable : INotifyPropertyChanged
{
  [DataMember]
  public bool Active { get; set; }

  [DataMember]
  public string DataEntryPrompt { get; set; }

  [DataMember]
  public string DataExportName { get; set; }

  [DataMember]
  public string DefaultValue { get; set; }

  [DataMember]
  public string Description { get; set; }

  [DataMember]
  public decimal DisplayOrder { get; set; }

  [DataMember]
  public bool Exportable { get; set; }

  [DataMember]
  public bool HasData { get; set; }

  [DataMember]
  public bool HasPickListElements { get; set; }

  [DataMember]
  public int ID { get; set; }

  [DataMember]
  public int? IndentLevel { get; set; }

  [DataMember]
  public string LayoutTemplate { get; set; }

  [DataMember]
  public int LayoutTemplateId { get; set; }

  [DataMember]
  public int? Length { get; set; }

  [DataMember]
  public string MaxValue { get; set; }

  [DataMember]
  public string MinValue { get; set; }

  [DataMember]
  public string Name { get; set; }

  [DataMember]
  public bool NotNumbered { get; set; }

  [DataMember]
  public int? NumberOfTextLines { get; set; }

  [DataMember]
  public RequiredType RequiredType { get; set; }

  [DataMember]
  public SLCVariableType VariableType { get; set; }

  [DataMember]
  public int VariableId { get; set; }

  [DataMember]
  public Identity VariableIdentity { get; set; }

  public SLCVariable()
  {
  }

  public SLCVariable(Variable variable)
  {
    Active = variable.IsActive;
    DataEntryPrompt = variable.DataEntryPrompt;
    DataExportName = variable.DataExportName;
    DefaultValue = VariableUtils.FormatMinMaxDefault(variable, variable.DefaultValue);
    Description = variable.Description;
    // DisplayOrder is converted to decimal here, and CopyTo writes it to DisplayOrderNew rather
    // than back to DisplayOrder.
    DisplayOrder = (decimal)variable.DisplayOrder;
    Exportable = variable.IsExportable;
    // Only whether elements exist is carried; the pick-list elements themselves are not.
    HasPickListElements = variable.PickListElements.Count > 0;
    // ID and VariableId both receive the variable id; CopyTo writes back only VariableId.
    ID = variable.VariableId;
    IndentLevel = variable.IndentLevel;
    LayoutTemplate = variable.LayoutTemplate;
    LayoutTemplateId = variable.LayoutTemplateId;
    Length = variable.FieldSize;
    MinValue = VariableUtils.FormatMinMaxDefault(variable, variable.MinValue);
    MaxValue = VariableUtils.FormatMinMaxDefault(variable, variable.MaxValue);
    Name = variable.VariableName;
    NotNumbered = variable.NotNumbered;
    NumberOfTextLines = variable.NumberOfTextLines;
    RequiredType = variable.RequiredType;
    // The type is carried as its integer value cast to SLCVariableType, so the two enumerations
    // must share their numbering; CopyTo maps it back with GetByInt.
    VariableType = (SLCVariableType)variable.VariableType.IntValue;
    VariableId = variable.VariableId;
    VariableIdentity = variable.VariableIdentity;
    HasData = variable.HasData;
  }

  public event PropertyChangedEventHandler PropertyChanged;

  /// <summary>
  /// Writes the contract's values onto an existing Variable; HasData, HasPickListElements and ID
  /// are not written back.
  /// </summary>
  public void CopyTo(Variable variable)
  {
    variable.IsActive = Active;
    variable.Description = Description;
    variable.DataEntryPrompt = DataEntryPrompt;
    variable.DataExportName = DataExportName;
    variable.VariableType = CymeVik.Common.Core.Enums.VariableType.GetByInt((int)VariableType);
    // An empty value is stored as null and not as an empty string, and the DATE check uses the
    // new type assigned above.
    variable.DefaultValue = string.IsNullOrEmpty(DefaultValue) ? null :
      variable.VariableType == CymeVik.Common.Core.Enums.VariableType.DATE ? DateUtils.ConvertCurrentCultureDateToNeutral(DefaultValue) : DefaultValue;
    variable.Description = Description;
    variable.DisplayOrderNew = DisplayOrder;
    variable.IsExportable = Exportable;
    variable.IndentLevel = IndentLevel;
    variable.LayoutTemplate = LayoutTemplate;
    variable.LayoutTemplateId = LayoutTemplateId;
    variable.FieldSize = Length;
    // Minimum and maximum follow the same rule as the default: empty text becomes null, and for
    // DATE variables the current-culture date text is converted to a neutral form.
    variable.MinValue = string.IsNullOrEmpty(MinValue) ? null :
      variable.VariableType == CymeVik.Common.Core.Enums.VariableType.DATE ? DateUtils.ConvertCurrentCultureDateToNeutral(MinValue) : MinValue;
    variable.MaxValue = string.IsNullOrEmpty(MaxValue) ? null :
            variable.VariableType == CymeVik.Common.Core.Enums.VariableType.DATE ? DateUtils.ConvertCurrentCultureDateToNeutral(MaxValue) : MaxValue;
    variable.VariableName = Name;
    variable.NotNumbered = NotNumbered;
    variable.NumberOfTextLines = NumberOfTextLines;
    variable.RequiredType = RequiredType;
    variable.VariableType = CymeVik.Common.Core.Enums.VariableType.GetByInt((int)VariableType);
    variable.VariableId = VariableId;
    variable.VariableIdentity = VariableIdentity;
  }
}
