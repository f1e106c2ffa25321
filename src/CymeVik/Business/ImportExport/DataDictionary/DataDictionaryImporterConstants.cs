/*
 * Holds human-readable column and section labels, many with spaces and punctuation, along with
 * fixed CSS and JavaScript text. Label values often differ from their constant names; for example,
 * IsActive is Active and VariableCode is Code. When matching a header, go by the value, not the
 * name.
 */
using System;

namespace CymeVik.Business.ImportExport.DataDictionary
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
        /// Holds two CSS rules: elements with class AnswerPanel inside NoAnswer are hidden, and
        /// PullLeft floats left. The text starts with a line break.
        /// </summary>
        public const string DataEntryCss = "\r\n.NoAnswer .AnswerPanel  {display: none;} \r\n.PullLeft { float: left; }";


        public const string DataEntryPrompt = "Data Entry Prompt";

        /// <summary>
        /// Defines four JavaScript helpers, each of which calls the same-named method on the
        /// variable object with the condition and may then clear the value with setValue(null).
        /// showVar and enableVar clear the value on a false condition, while hideVar and disableVar
        /// clear it on a true one. For example, hideVar(v, true) hides v and blanks it, and
        /// showVar(v, true) keeps its value.
        /// </summary>
        public const string DataEntryScript = "\r\nfunction showVar(myVar, condition) {\r\n   myVar.show(condition);\r\n if (!condition) myVar.setValue(null);\r\n}\r\n \r\nfunction enableVar(myVar, condition) {\r\n   myVar.enable(condition);\r\n if (!condition) myVar.setValue(null);\r\n}\r\n \r\nfunction hideVar(myVar, condition) {\r\n   myVar.hide(condition);\r\n if (condition) myVar.setValue(null);\r\n}\r\n \r\nfunction disableVar(myVar, condition) {\r\n   myVar.disable(condition);\r\n if (condition) myVar.setValue(null);\r\n}";

        public const string DefaultValue = "Default Value";
   

        public const string EffectedVariableCode = "Code of Variable to Be Effected";
        public const string Exportable = "Exportable";

        public const string IndentLevel = "IndentLevel";

        public const string Intervals = "Intervals";
        public const string IntervalName = "Interval Name";
        
        public const string IsActive = "Active";
        public const string IsFixed = "Fixed";

        public const string Length = "Length";

        public const string MaxValue = "Max Value";
        public const string MinValue = "Min Value";
        public const string MissingValues = "Missing Values (Begin, End, Name)";

        /// <summary>
        /// Note the two spaces before the parenthesis; a header compared by exact text must contain
        /// them too.
        /// </summary>
        public const string PickLists = "Pick Lists  (Value, Missing, Name)";
        public const string PromptWidth = "PromptWidth";

        public const string Required = "Required";

        public const string Suffix = "Answer Suffix";

        public const string TargetLength = "Target Length";
        
        public const string TargetTimeUnit = "Target Time Unit";
        public const string Triggers = "Triggers";

        /// <summary>
        /// Two tab characters, which is the indent depth of a line placed inside the prefix's if
        /// block.
        /// </summary>
        public const string TwoTabs = "\t\t";
        public const string Type = "Type";

        /// <summary>
        /// Opens function main and an if(!VALIDATING) block, leaving two braces open.
        /// UserDefinedFunctionSuffix closes both, so the two must wrap text together or the
        /// script's braces will not balance. Code between them runs only when VALIDATING is false.
        /// </summary>
        public const string UserDefinedFunctionPrefix = "function main() {\r\n\tif(!VALIDATING) {\r\n";

        public const string UserDefinedFunctionSuffix =  "\r\n\t}\r\n}";
        public const string VariableCode = "Code";
        public const string VariableDescription = "Variable Description";
        public const string VariableGroupDescription = "Variable Group Description";

        public const string VariableGroupName = "Variable Group Name";
        public const string VariableGroups = "Variable Groups";
        public const string VariableName = "Variable Name";
        public const string Variables = "Variables";
    }
}
