/*
 * Holds one error instance: its definition, the raw values in call order, and a key-to-value
 * dictionary built by pairing the definition's ParameterKeys with those values by position. Its
 * two conversion methods delegate to CymeVikErrorConverter. When the converter gives null, they
 * fall back to a generic "UnexpectedError" message.
 */
using System.Collections.Generic;
using System.Text;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Common.Core.Errors
{
    public class CymeVikError
    {
        public ErrorDefinition ErrorDefinition { get; private set; }
        public IDictionary<ErrorParameterKey, object> Parameters { get; private set; }
        public object[] ParameterValues { get; }

        /// <summary>
        /// ValidationMessage will only be defined if converting from a ValidationMessage
        /// </summary>
        public ValidationMessage ValidationMessage { get; set; }

        internal CymeVikError(ErrorDefinition errorDefinition, params object[] parameterValues)
        {
            ErrorDefinition = errorDefinition;
            ParameterValues = parameterValues;

            Parameters = new Dictionary<ErrorParameterKey, object>();
            // Keys beyond the number of values are left out, and values beyond the number of keys
            // stay only in ParameterValues. For keys (A, B, C) and values (x, y), Parameters is {A
            // = x, B = y}.
            for (var i = 0; i < errorDefinition.ParameterKeys.Length; i++)
            {
                var key = errorDefinition.ParameterKeys[i];
                if (parameterValues.Length > i)
                    Parameters.Add(key, parameterValues[i]);
            }
        }

        public object GetParameterValue(ErrorParameterKey key)
        {
            // A missing key gives the default, null, instead of throwing as indexing Parameters
            // would.
            Parameters.TryGetValue(key, out var value);
            return value;
        }

        public override string ToString()
        {
            // Produces, for example, "Error {Code = 7, Name = X} Parameters {A = 1, B = 2}". The
            // closing brace is added after the last entry, and with no parameters the Parameters
            // part is left off entirely.
            var sb = new StringBuilder("Error {Code = ").Append(this.ErrorDefinition.ErrorCode)
                .Append(", Name = ").Append(this.ErrorDefinition.Name)
                .Append("}");

            var index = 0;
            foreach (var parameter in Parameters)
            {
                sb.Append(index == 0 ? " Parameters {" : ", ");
                sb.Append(parameter.Key).Append(" = ").Append(parameter.Value);
                if (index == Parameters.Count - 1)
                    sb.Append("}");
                index++;
            }

            return sb.ToString();
        }

        public ValidationMessage ToSubjectImportValidationMessage(params object[] extraParameters)
        {
            // The caller's extra values come first in the result's parameters and this error's own
            // text last.
            var validationMessage = CymeVikErrorConverter.GetSubjectImportValidationMessage(this.ErrorDefinition, this.ParameterValues, extraParameters);

            if (validationMessage != null)
            {
                return validationMessage;
            }

            return GetUnmappedValidationMessage();
        }

        public ValidationMessage ToValidationMessage()
        {
            ValidationMessage outputValidationMessage = CymeVikErrorConverter.GetValidationMessage(this.ErrorDefinition, this.Parameters, this.ParameterValues);

            return outputValidationMessage ?? GetUnmappedValidationMessage();
        }

        private ValidationMessage GetUnmappedValidationMessage()
        {
            // Folds the name and every value into one string; for example, name X with values (1,
            // "a") gives " Error X., 1, a". That string becomes the sole parameter of an
            // "UnexpectedError" message, and null values count as none.
            var parameters = "";

            parameters += $" Error {ErrorDefinition.Name}.";
            foreach (var parameter in this.ParameterValues ?? new string[]{})
            {
                parameters += $", {parameter}";
            }

            var validationMessage = new ValidationMessage("UnexpectedError", parameters);

            return validationMessage;
        }
    }
}
