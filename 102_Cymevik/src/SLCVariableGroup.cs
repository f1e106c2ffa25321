/*
 * Moves variable-group settings between a VariableGroupRow and a serializable data contract. The
 * row constructor reads the columns into properties, and CopyTo writes them back onto a row, so a
 * group can be loaded, sent, edited and saved. A field added to the contract has to be handled in
 * both directions.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using CymeVik.Data.DataAccess;
using CymeVik.Data.Xsd.VariableGroupLinkDataSet;
using CymeVik.Data.Xsd.VariableLinkDataSet;

[DataContract]
public class SLCVariableGroup
{
	#region Public Properties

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
	public double DisplayOrder { get; set; }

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

	#endregion Public Properties

	#region Public Constructors

	public SLCVariableGroup()
	{
	}

	/// <summary>
	/// Copies each column straight across, except that Description and CssClass are read through
	/// their null checks and become empty strings, since reading a null typed-row column directly
	/// throws.
	/// </summary>
	public SLCVariableGroup(VariableGroupRow variableGroup)
	{
		VariableGroupId = variableGroup.VariableGroupId;
		VariableGroupIdentity = variableGroup.VariableGroupIdentity;
		Name = variableGroup.VariableGroupName;
		DisplayOrder = variableGroup.DisplayOrder;
		DisplayRequiredFieldIndicators = variableGroup.DisplayRequiredFieldIndicators;
		Description = variableGroup.IsDescriptionNull() ? "" : variableGroup.Description;
		IsNameDisplayed = variableGroup.IsNameDisplayed;
		HasPageBreakBefore = variableGroup.HasPageBreakBefore;
		AllowOtherProjectsToCopy = variableGroup.AllowOtherProjectsToCopy;
		AllowSubjectsToEnterData = variableGroup.AllowSubjectsToEnterData;
		AllowDoubleDataEntry = variableGroup.AllowDoubleDataEntry;
		DefaultAnswerWidth = variableGroup.DefaultAnswerWidth;
		DefaultPromptWidth = variableGroup.DefaultPromptWidth;
		DisplayVariableNumbers = variableGroup.DisplayVariableNumbers;
		CssClass = variableGroup.IsCssClassNull() ? "" : variableGroup.CssClass;
		IsPublished = variableGroup.IsPublished;
		LastUpdateDate = variableGroup.LastUpdateDate;
	}

	#endregion Public Constructors

	#region Public Methods

	/// <summary>
	/// Writes every property onto the row the caller supplies, overwriting what it held; this
	/// method neither adds the row to a table nor saves it.
	/// </summary>
	public void CopyTo(VariableGroupRow variableGroup)
	{
		// CategoryId is not part of the contract, so it is always reset to zero here.
		variableGroup.CategoryId = 0;
		variableGroup.VariableGroupId = VariableGroupId;
		variableGroup.VariableGroupIdentity = VariableGroupIdentity;
		variableGroup.VariableGroupName = Name;
		// The display order goes into DisplayOrderNew, not the DisplayOrder column that the
		// constructor reads from.
		variableGroup.DisplayOrderNew = DisplayOrder;
		variableGroup.DisplayRequiredFieldIndicators = DisplayRequiredFieldIndicators;
		// Description and CssClass are written as held, so a group read from a row with null
		// values writes back empty strings rather than nulls.
		variableGroup.Description = Description;
		variableGroup.IsNameDisplayed = IsNameDisplayed;
		variableGroup.HasPageBreakBefore = HasPageBreakBefore;
		variableGroup.AllowOtherProjectsToCopy = AllowOtherProjectsToCopy;
		variableGroup.AllowSubjectsToEnterData = AllowSubjectsToEnterData;
		variableGroup.AllowDoubleDataEntry = AllowDoubleDataEntry;
		variableGroup.DefaultAnswerWidth = DefaultAnswerWidth;
		variableGroup.DefaultPromptWidth = DefaultPromptWidth;
		variableGroup.DisplayVariableNumbers = DisplayVariableNumbers;
		variableGroup.CssClass = CssClass;
		variableGroup.IsPublished = IsPublished;
		variableGroup.LastUpdateDate = LastUpdateDate;
	}

	#endregion Public Methods
}
