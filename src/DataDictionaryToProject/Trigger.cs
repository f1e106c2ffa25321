namespace DataDictionaryToProject
{
    /// <summary>
    /// A trigger specification
    /// </summary>
    public sealed class Trigger
    {
        /// <summary>
        /// VariableGroup to take the action upon
        /// </summary>
        public string VariableGroupName
        {
            get;
            set;
        }

        /// <summary>
        /// Action to take place - can be Hide, Show, Disable, Enable
        /// </summary>
        public string Action
        {
            get;
            set;
        }

        /// <summary>
        /// VariableCode to take the action upon
        /// </summary>
        public string VariableCode
        {
            get;
            set;
        }

        /// <summary>
        /// VariableCode the condition is tested against
        /// </summary>
        public string ConditionVariableCode
        {
            get;
            set;
        }
        
        /// <summary>
        /// Operator to meet - can be is equal to, is not equal to, is greater than, is greater than or equal to, is less than, is less than or equal to
        /// </summary>
        public string ConditionOperator
        {
            get;
            set;
        }

        /// <summary>
        /// Value to meet 
        /// </summary>
        public string ConditionValue
        {
            get;
            set;
        }

        /// <summary>
        /// Set from a static counter on every construction, so each Trigger gets the next number
        /// for the life of the process; the counter is not thread-safe.
        /// </summary>
        public int Id
        {
            get; set;
        }

        static int nextId;

        /// <summary>
        /// Stores the arguments as given; none are checked until GetExpressionCode runs.
        /// </summary>
        public Trigger(string variableGroupName, string action, string variableCode, string conditionVariableCode, string conditionOperator, string conditionValue)
        {
            this.VariableGroupName = variableGroupName;
            this.Action = action;
            this.VariableCode = variableCode;
            this.ConditionVariableCode = conditionVariableCode;
            this.ConditionOperator = conditionOperator;
            this.ConditionValue = conditionValue;

            this.Id = nextId++;
        }

        public Trigger()
        {
            this.Id = nextId++;
        }
        /// <summary>
        /// Builds one script line such as showVar(#AGE.getControl(), #SEX == 1); with the alias of
        /// the target variable and the condition variable each prefixed by '#'.
        /// </summary>
        public string GetExpressionCode()
        {
            string line = "";
            switch (Action)
            {
                case "Show":
                    line += "showVar(#";
                    break;
                case "Hide":
                    line += "hideVar(#";
                    break;
                case "Enable":
                    line += "enableVar(#";
                    break;
                case "Disable":
                    line += "disableVar(#";
                    break;
                // An unrecognised Action adds no function name, so the line starts with the
                // variable alias.
                default:
                    break;
            }
            line += VariableCode + ".getControl(), #" + ConditionVariableCode;
            switch (ConditionOperator)
            {
                case "is equal to":
                    line += " == ";
                    break;
                case "is not equal to":
                    line += " != ";
                    break;
                case "is greater than":
                    line += " > ";
                    break;
                case "is greater than or equal to":
                    line += " >= ";
                    break;
                case "is less than":
                    line += " < ";
                    break;
                case "is less than or equal to":
                    line += " <= ";
                    break;
                // An unrecognised operator adds nothing, leaving the condition variable and the
                // value side by side.
                default:
                    break;
            }

            // ConditionValue must be numeric in the invariant culture, or this throws; the value is
            // written back through ToString, so "1.50" becomes "1.5".
            line += double.Parse(ConditionValue, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture) + ");";
            return line;
        }
    }
}
