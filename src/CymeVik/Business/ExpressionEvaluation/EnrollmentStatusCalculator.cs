/*
 * Runs a screening expression as JavaScript against a set of variable values and maps the script's
 * result to an EnrollmentStatus. Both constructors build maps keyed by variable id: one holds each
 * value as a string, the other holds the type used to convert it. CalculateEnrollmentStatus
 * rewrites gvv calls to variablePanel.gvv and registers this object under that name in a
 * ScriptEvaluator. The script then calls back into gvv, which returns the stored value converted
 * by its type. GetEnrollmentStatus keeps four statuses from the script's text result and turns
 * anything else into Unknown.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Variables;
using CymeVik.Business.VariableGroups;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ExpressionEvaluation
{
    public sealed class EnrollmentStatusCalculator
    {
        #region Public Methods

        private VariableExpression ScreeningExpression
        {
            get;
        }
        private IDictionary<int, VariableType> VariableTypes
        {
            get;
        }
        private IDictionary<int, string> VariableValues
        {
            get;
        }

        /// <summary>
        /// Copies each entry's string form and type. Dictionary.Add throws ArgumentException if two
        /// entries share a VariableId.
        /// </summary>
        public EnrollmentStatusCalculator
            (VariableExpression screeningExpression, IList<DataEntryVariableValue> variableValues)
        {
            ScreeningExpression = screeningExpression;

            VariableValues = new Dictionary<int, string>();
            VariableTypes = new Dictionary<int, VariableType>();

            foreach (DataEntryVariableValue variableValue in variableValues)
            {
                VariableValues.Add(variableValue.VariableId, variableValue.ToStringValue());
                VariableTypes.Add(variableValue.VariableId, variableValue.VariableType);
            }
        }

        /// <summary>
        /// Stores the caller's dictionary reference rather than a copy, so the caller's later
        /// changes are seen. Types come from the data table rows, and a duplicate VariableId there
        /// throws on Add.
        /// </summary>
        public EnrollmentStatusCalculator(VariableExpression screeningExpression, IDictionary<int, string> variableValues, VariableDataEntryDataSet.VariableDataTable variables)
        {
            ScreeningExpression = screeningExpression;
            VariableValues = variableValues;
            VariableTypes = new Dictionary<int, VariableType>();

            foreach (VariableDataEntryDataSet.VariableRow variable in variables)
            {
                VariableType variableType = VariableType.GetByInt(variable.VariableTypeId);
                VariableTypes.Add(variable.VariableId, variableType);
            }
        }

        /// <summary>
        /// Parses the text as a double and casts it to the enum. For example, "2" becomes
        /// (EnrollmentStatus)2, and it is returned only if it is one of the four listed statuses.
        /// Parse failures are swallowed and give Unknown.
        /// </summary>
        public static EnrollmentStatus GetEnrollmentStatus(string statusString)
        {
            if (string.IsNullOrEmpty(statusString))
            {
                return EnrollmentStatus.Unknown;
            }
            try
            {
                EnrollmentStatus result = (EnrollmentStatus)double.Parse(statusString, System.Globalization.NumberStyles.Float);
                if (result == EnrollmentStatus.InScreening || result == EnrollmentStatus.FailedScreening ||
                    result == EnrollmentStatus.PassedScreening || result == EnrollmentStatus.Enrolled)
                {
                    return result;
                }
            }
            catch
            {
            }

            return EnrollmentStatus.Unknown;
        }

        public EnrollmentStatus CalculateEnrollmentStatus()
        {
            // NotSet means no expression was run. It is kept apart from Unknown, which means the
            // script ran but gave an unrecognised result.
            EnrollmentStatus result = EnrollmentStatus.NotSet;

            if (ScreeningExpression != null)
            {
                string expression = ScreeningExpression.ExecutableExpression;
                string userDefinedFunctions = ScreeningExpression.ExecutableUserDefinedFunctions ?? "";

                // This is a plain text replace, so every occurrence of gvv anywhere in the text
                // gets the prefix. The prefix must match the name registered with AddObject below.
                expression = expression.Replace("gvv", "variablePanel.gvv");
                userDefinedFunctions = userDefinedFunctions.Replace("gvv", "variablePanel.gvv");

                using (ScriptEvaluator evaluator = new ScriptEvaluator(ScriptLanguage.JavaScript, expression, userDefinedFunctions))
                {
                    evaluator.AddObject("variablePanel", this);
                    result = GetEnrollmentStatus(evaluator.Evaluate());
                }
            }

            return result;
        }

        /// <summary>
        /// Called from the script with the id as a string. A key that is not an integer throws
        /// FormatException. A missing or empty value returns null, and anything else is converted
        /// by the variable's type.
        /// </summary>
        public object gvv(string key)
        {
            int variableId = int.Parse(key);
            string value;
            VariableValues.TryGetValue(variableId, out value);

            if (!string.IsNullOrEmpty(value))
            {
                VariableType variableType = GetVariableType(variableId);
                return variableType.ConvertToDataType(value);
            }
            return null;
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Ids with no recorded type are treated as Text.
        /// </summary>
        private VariableType GetVariableType(int variableId)
        {
            VariableType result;

            if (!VariableTypes.TryGetValue(variableId, out result))
            {
                return VariableType.Text;
            }

            return result;
        }
        #endregion Private Methods
    }
}
