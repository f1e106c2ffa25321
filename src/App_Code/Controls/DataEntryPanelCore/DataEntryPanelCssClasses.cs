/*
 * Holds the CSS class names used by the data entry panel controls as string constants, so markup
 * and code refer to each class by one shared name.
 */
namespace App_Code.Controls.DataEntryPanelCore
{
    /// <summary>
    /// These are const values, so they are copied into every calling assembly when it is compiled.
    /// Changing a value means rebuilding its users and updating the stylesheet too.
    /// </summary>
    public class DataEntryPanelCssClasses
    {
        public const string AnswerPanel = "AnswerPanel";
        public const string DataEntryPanel = "DataEntryPanel";
        public const string Heading = "Heading";
        public const string IfYesNoPanel = "IfYesNoPanel";
        public const string IfYesNoSpacerPanel = "IfYesNoSpacerPanel";
        public const string IndentLevel = "IndentLevel";
        public const string IndentPanel = "IndentPanel";
        public const string MatrixTable = "MatrixTable";
        public const string NumberPanel = "NumberPanel";
        public const string PromptPanel = "PromptPanel";
        public const string RequiredPanel = "RequiredPanel";
        public const string VariableGroupHeading = "VariableGroupHeading";
        public const string VariableGroupPanel = "VariableGroupPanel";
        public const string VariablePanel = "VariablePanel";
        public const string Vertical = "Vertical";
        public const string VariablePanelFirstContainer = "VariablePanelFirstContainer";
        public const string VariablePanelSecondContainer = "VariablePanelSecondContainer";
    }
}
