/*
 * Holds one edited field that may need a change reason: its id, the label shown to the user, its
 * value before and after the edit, and a reason that can be filled in later.
 */
namespace CymeVik.Web.UI.App_Code
{
	public class ChangedValue
	{
		readonly string _dataEntryPrompt;
		readonly string _originalValue;
		readonly string _value;
		readonly int _variableId;

		/// <summary>
		/// The only mutable member, because the reason is entered after the change is detected; the
		/// four-argument constructor leaves it null.
		/// </summary>
		public string ChangeReason { get; set; }

		public string DataEntryPrompt { get { return _dataEntryPrompt; } }

		public string OriginalValue { get { return _originalValue; } }

		public string Value { get { return _value; } }

		public int VariableId { get { return _variableId; } }

		public ChangedValue(int variableId, string dataEntryPrompt, string originalValue, string value)
		{
			_variableId = variableId;
			_dataEntryPrompt = dataEntryPrompt;
			_originalValue = originalValue;
			_value = value;
		}

		public ChangedValue(int variableId, string dataEntryPrompt, string originalValue, string value, string changeReason)
		{
			_variableId = variableId;
			_dataEntryPrompt = dataEntryPrompt;
			_originalValue = originalValue;
			_value = value;
			ChangeReason = changeReason;
		}
	}
}
