/*
 * Holds one error raised from an ErrorDefinition with the values supplied for it. The values are
 * kept both as the raw positional array and as a dictionary keyed by the definition's parameter
 * keys. ToString renders the code, name and keyed parameters as text. ToValidationMessage hands
 * the definition and both parameter forms to CymeVikErrorConverter and throws when that yields no
 * message.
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
        public object[] ParameterValues { get; private set; }
        public ValidationMessage ValidationMessage { get; set; }

        /// <summary>
        /// Values are matched to ParameterKeys by position. Surplus values stay only in
        /// ParameterValues, and keys without a value are left out of Parameters. Example: keys [A,
        /// B] with values [5] give Parameters {A = 5}. A key repeated in ParameterKeys makes
        /// Dictionary.Add throw.
        /// </summary>
        internal CymeVikError(ErrorDefinition errorDefinition, params object[] parameterValues)
        {
            ErrorDefinition = errorDefinition;
            ParameterValues = parameterValues;

            Parameters = new Dictionary<ErrorParameterKey, object>();

            for (int i = 0; i < errorDefinition.ParameterKeys.Length; i++)
            {
                ErrorParameterKey parameterKey = errorDefinition.ParameterKeys[i];

                if (parameterValues.Length > i)
                {
                    Parameters.Add(parameterKey, parameterValues[i]);
                }
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Error {Code = ").Append(this.ErrorDefinition.ErrorCode).Append(", Name = ").Append(this.ErrorDefinition.Name).Append("}");

            // The counter opens " Parameters {" on the first entry and closes the brace on the
            // last, so an empty dictionary adds nothing after the name.
            int i = 0;
            foreach (KeyValuePair<ErrorParameterKey, object> parameter in Parameters)
            {
                sb.Append(i == 0 ? " Parameters {" : ", ");
                sb.Append(parameter.Key).Append(" = ").Append(parameter.Value);

                if (i == Parameters.Count - 1)
                {
                    sb.Append("}");
                }

                i++;
            }

            return sb.ToString();
        }

        public ValidationMessage ToValidationMessage()
        {
            ValidationMessage validationMessage = CymeVikErrorConverter.GetValidationMessage(
                ErrorDefinition,
                Parameters,
                ParameterValues);

            if (validationMessage != null)
            {
                return validationMessage;
            }

            // Reached only when the converter returns null; every code then falls to default and
            // throws.
            switch (ErrorDefinition.ErrorCode)
            {
                default:
                    throw new System.Exception("Unhandled CymeVik Error: " + ErrorDefinition.ErrorCode.ToString());
            }
        }
    }
}
