/*
 * Holds column header strings for a data dictionary, plus fixed CSS, JavaScript and code-wrapper
 * text, all as compile-time constants. The header values are the exact display text, including
 * spaces, slashes and parenthesized notes.
 */
namespace DataDictionaryToProject
{
    public static class DataDictionaryImporterConstants
    {
        public const string Action = "Action";
        public const string AfterTargetRange = "After Target Range";
        public const string AnswerWidth = "AnswerWidth";
        public const string Baseline = "Baseline";
        public const string BeforeAfterTargetRangeUnits = "Before/After Target Range Units";
        public const string BeforeTargetRange = "Before Target Range";
        public const string Category = "Category";
        public const string Conditon = "Condition";
        public const string ConditionValue = "Condition Value";
        public const string ConditionVariableCode = "Code of Variable to check by";
        public const string CssClass = "CSS Class";

        /// <summary>
        /// Hides AnswerPanel elements inside .NoAnswer and floats .PullLeft to the left. Each rule
        /// starts on its own CRLF line.
        /// </summary>
        public const string DataEntryCss = "\r\n.NoAnswer .AnswerPanel  {display: none;} \r\n.PullLeft { float: left; }";

        public const string DataEntryPrompt = "Data Entry Prompt";

        /// <summary>
        /// Defines four JavaScript helpers that set a variable's state and then clear its value
        /// with setValue(null). showVar and enableVar clear the value when the condition is false.
        /// hideVar and disableVar clear it when the condition is true.
        /// </summary>
        public const string DataEntryScript = "\r\nfunction showVar(myVar, condition) {\r\n   myVar.show(condition);\r\n if (!condition) myVar.setValue(null);\r\n}\r\n \r\n" +
                                              "function enableVar(myVar, condition) {\r\n   myVar.enable(condition);\r\n if (!condition) myVar.setValue(null);\r\n}\r\n \r\n" +
                                              "function hideVar(myVar, condition) {\r\n   myVar.hide(condition);\r\n if (condition) myVar.setValue(null);\r\n}\r\n \r\n" +
                                              "function disableVar(myVar, condition) {\r\n   myVar.disable(condition);\r\n if (condition) myVar.setValue(null);\r\n}";

        public const string DefaultValue = "Default Value";
        public const string EffectedVariableCode = "Code of Variable to Be Effected";
        public const string Exportable = "Exportable";
        public const string IndentLevel = "IndentLevel";
        public const string Intervals = "Intervals";
        public const string IntervalName = "Interval Name";
        /// <summary>
        /// Names starting with Is map to plain header text, so IsActive is "Active" and IsFixed is
        /// "Fixed".
        /// </summary>
        public const string IsActive = "Active";
        public const string IsFixed = "Fixed";
        public const string Length = "Length";
        public const string MaxValue = "Max Value";
        public const string MinValue = "Min Value";
        /// <summary>
        /// The parenthesized order and the double space before the parenthesis in PickLists are
        /// part of each value.
        /// </summary>
        public const string MissingValues = "Missing Values (Begin, End, Name)";
        public const string PickLists = "Pick Lists  (Value, Missing, Name)";
        public const string PromptWidth = "PromptWidth";
        public const string Required = "Required";
        public const string Suffix = "Suffix";
        public const string TargetLength = "Target Length";
        public const string TargetTimeUnit = "Target Time Unit";
        public const string Triggers = "Triggers";
        /// <summary>
        /// Holds exactly two tab characters.
        /// </summary>
        public const string TwoTabs = "\t\t";
        public const string Type = "Type";

        /// <summary>
        /// The prefix opens a main function and an if block whose body runs only while VALIDATING
        /// is false. The suffix closes both blocks, so the prefix and suffix have to be used as a
        /// pair around the inserted code.
        /// </summary>
        public const string UserDefinedFunctionPrefix = "function main() {\r\n\tif(!VALIDATING) {\r\n";
        public const string UserDefinedFunctionSuffix = "\r\n\t}\r\n}";

        /// <summary>
        /// The variable code header is just "Code". ConditionVariableCode and EffectedVariableCode
        /// use longer phrases.
        /// </summary>
        public const string VariableCode = "Code";
        public const string VariableDescription = "Variable Description";
        public const string VariableGroupDescription = "Variable Group Description";
        public const string VariableGroupName = "Variable Group Name";
        public const string VariableGroups = "Variable Groups";
        public const string VariableName = "Variable Name";
        public const string Variables = "Variables";

    }
}
