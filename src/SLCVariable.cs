/*
 * Converts a business Variable into a serializable data contract and back. The constructor
 * flattens the variable and formats the default, minimum and maximum values. CopyTo writes the
 * edited values onto an existing Variable, turning empty strings into nulls and converting dates
 * back to a neutral form. HasData, HasPickListElements and ID are read from the variable but never
 * copied back.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

[DataContract]
public class SLCVariable : System.ComponentModel.INotifyPropertyChanged
{
	#region Public Properties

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
	public double DisplayOrder { get; set; }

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
	public int? VariableIdentity { get; set; }

	#endregion Public Properties

	#region Public Constructors

	public SLCVariable()
	{
	}

	/// <summary>
	/// Reads the variable's members into properties; ID and VariableId both receive the variable's
	/// VariableId, and DataExportName is taken from Code.
	/// </summary>
	public SLCVariable(Variable variable)
	{
		Active = variable.IsActive;
		DataEntryPrompt = variable.DataEntryPrompt;
		DataExportName = variable.Code;
		DefaultValue = VariableUtils.FormatMinMaxDefault(variable, variable.DefaultValue);
		Description = variable.Description;
		DisplayOrder = variable.DisplayOrder;
		Exportable = variable.IsExportable;
		// True when at least one pick-list element exists; a count of 3 gives true and a count of
		// 0 gives false.
		HasPickListElements = variable.PickListElements.Count > 0;
		ID = variable.VariableId;
		IndentLevel = variable.IndentLevel;
		LayoutTemplate = variable.LayoutTemplate;
		LayoutTemplateId = variable.LayoutTemplateTypeId;
		Length = variable.FieldSize;
		MinValue = VariableUtils.FormatMinMaxDefault(variable, variable.MinValue);
		MaxValue = VariableUtils.FormatMinMaxDefault(variable, variable.MaxValue);
		Name = variable.VariableName;
		NotNumbered = variable.NotNumbered;
		NumberOfTextLines = variable.NumberOfTextLines;
		RequiredType = variable.RequiredType;
		// Casts the type's numeric Id to the enum, so an Id of 4 yields the SLCVariableType member
		// whose value is 4; CopyTo relies on the same numbering in reverse.
		VariableType = (SLCVariableType)variable.VariableType.Id;
		VariableId = variable.VariableId;
		VariableIdentity = variable.VariableIdentity;
		HasData = variable.HasData;
	}

	#endregion Public Constructors

	#region Public Events

	public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

	#endregion Public Events

	#region Public Methods

	/// <summary>
	/// Overwrites the fields of the variable passed in from this contract; nothing is saved here.
	/// </summary>
	public void CopyTo(Variable variable)
	{
		variable.IsActive = Active;
		variable.Description = Description;
		variable.DataEntryPrompt = DataEntryPrompt;
		variable.DataExportName = DataExportName;
		// The type is set before the value lines below because they test variable.VariableType for
		// Date, and setting it later would compare against the old type.
		variable.VariableType = CymeVik.Common.Core.Enums.VariableType.GetByInt((int) this.VariableType);
		// A null or empty default becomes null; for a Date variable the text is converted from the
		// current culture's date format to a neutral one, otherwise it is stored unchanged.
		variable.DefaultValue = string.IsNullOrEmpty(DefaultValue) ? null : variable.VariableType == CymeVik.Common.Core.Enums.VariableType.Date ? DateUtils.ConvertCurrentCultureDateToNeutral(DefaultValue) : DefaultValue;
		variable.Description = Description;
		variable.DisplayOrderNew = DisplayOrder;
		variable.IsExportable = Exportable;
		variable.IndentLevel = IndentLevel;
		variable.LayoutTemplate = LayoutTemplate;
		variable.LayoutTemplateTypeId = LayoutTemplateId;
		variable.FieldSize = Length;
		variable.MinValue = string.IsNullOrEmpty(MinValue) ? null : variable.VariableType == CymeVik.Common.Core.Enums.VariableType.Date ? DateUtils.ConvertCurrentCultureDateToNeutral(MinValue) : MinValue;
		variable.MaxValue = string.IsNullOrEmpty(MaxValue) ? null : variable.VariableType == CymeVik.Common.Core.Enums.VariableType.Date ? DateUtils.ConvertCurrentCultureDateToNeutral(MaxValue) : MaxValue;
		variable.VariableName = Name;
		variable.NotNumbered = NotNumbered;
		variable.NumberOfTextLines = NumberOfTextLines;
		variable.RequiredType = RequiredType;
		variable.VariableType = CymeVik.Common.Core.Enums.VariableType.GetByInt((int) this.VariableType);
		variable.VariableId = VariableId;
		// The nullable identity is wrapped in a new Identity object even when VariableIdentity is
		// null.
		variable.VariableIdentity = new Identity(VariableIdentity);
	}

	#endregion Public Methods
}
