/*
 * Collects the CSS class names used in data entry markup as string constants, so code can
 * reference one spelling instead of repeating the literal text.
 */
namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
    public class DataEntryPanelCssClasses
    {
        /// <summary>
        /// DataEntryPanel writes DataEntryPanel and VariablePanel as literal strings rather than
        /// through these constants, so changing a value here leaves that markup as it is.
        /// </summary>
        public const string DataEntryPanel = "DataEntryPanel";
        public const string Heading = "Heading";
        public const string IndentLevel = "IndentLevel";
        public const string IndentPanel = "IndentPanel";
        public const string IfYesNoPanel = "IfYesNoPanel";
        public const string IfYesNoSpacerPanel = "IfYesNoSpacerPanel";
        public const string NumberPanel = "NumberPanel";
        public const string PromptPanel = "PromptPanel";
        public const string Required = "Required";
        public const string RequiredPanel = "RequiredPanel";
        public const string VariableGroupHeading = "VariableGroupHeading";
        public const string VariableGroupPanel = "VariableGroupPanel";
        public const string VariablePanel = "VariablePanel";
        public const string VariablePanelFirstContainer = "VariablePanelFirstContainer";
        public const string VariableValidationError = "VariableValidationError";
        public const string VariablePanelSecondContainer = "VariablePanelSecondContainer";
        public const string Vertical = "Vertical";

        public const string AnswerPanel = "AnswerPanel";
        public const string MatrixTable = "MatrixTable";
        /// <summary>
        /// These names carry a MatrixTable prefix but their values do not; MatrixTableNumberHeader,
        /// for example, is just NumberHeader.
        /// </summary>
        public const string MatrixTableRequiredFieldHeader = "RequiredFieldHeader";
        public const string MatrixTableNumberHeader = "NumberHeader";
        public const string MatrixTablePromptHeader = "PromptHeader";
        public const string MatrixTableValueHeader = "ValueHeader";
    }
}
