/*
 * Shared markup placeholders, attribute names and pixel sizes used when data entry panels are
 * built from templates.
 */
namespace CymeVik.Web.UI.Variables
{
	public class DataEntryPanelConstants
	{
		public const string AnswerTag = "<Answer>";
		public const string BackgroundColorTag = "<BackgroundColor>";
		public const string DataEntryPromptTag = "<DataEntryPrompt>";
		public const int DateAnswerControlAdjustment = -25;
		public const int IndentPixels = 20;
		public const int NumberPanelWidth = 30;
		public const string RequiredFieldIndicatorTag = "<RequiredFieldIndicator>";
		public const string RequiredIndicator = "*";
		public const int RequiredIndicatorWidth = 15;
		public const string VariableGroupIdAttribute = "VariableGroupId";
		/// <summary>
		/// Filled in with string.Format, so a value of 12 gives &lt;a name='vgid12'&gt;&lt;/a&gt;.
		/// </summary>
		public const string VariableGroupNameAnchor = "<a name='vgid{0}'></a>";
		public const string VariableIdAttribute = "variableId";
		public const string VariableSequenceNumberTag = "<VariableSequenceNumber>";
		public const string VariableToolsIconTag = "<InfoIcon>";
		public const string VariableValueAttribute = "variableValue";
	}
}
