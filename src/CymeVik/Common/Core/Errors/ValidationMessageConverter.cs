/*
 * Turns validation messages into CymeVikError values by matching each message's raw resource key
 * against a fixed set of keys. On a match, the error is created from its ErrorDefinition, with the
 * message parameters passed for some keys, and the original message is attached. A message with
 * any other key is logged at error level and dropped. The result can therefore be shorter than the
 * input, and it keeps the input order.
 */
using NLog;
using CymeVik.Common.Core.Validation;
using System.Collections.Generic;

namespace CymeVik.Common.Core.Errors
{
    public static class ValidationMessageConverter
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Converts a list of validation messages to a list of <see cref="CymeVikError"/> instances.
        /// </summary>
        /// <param name="messages">Validation messages to convert</param>
        /// <returns>The CymeVik errors created from the recognized validation messages</returns>
        public static List<CymeVikError> Convert(IEnumerable<ValidationMessage> messages)
        {
            var cymeVikErrors = new List<CymeVikError>();
            foreach (var validationMessage in messages)
            {
                // Keys are compared exactly, including case. Each match adds one error and moves
                // on to the next message.
                if (validationMessage.RawResourceKey == "ImportHasMissingPortalOption")
                {
                    cymeVikErrors.Add(new CymeVikError(ErrorDefinition.ProjectImport.IntervalMissingPortalOption, validationMessage.Parameters) { ValidationMessage = validationMessage });
                    continue;
                }
                if (validationMessage.RawResourceKey == "VariableNotFound")
                {
                    cymeVikErrors.Add(new CymeVikError(ErrorDefinition.ProjectImport.VariableNotFound, validationMessage.Parameters) { ValidationMessage = validationMessage });
                    continue;
                }
                if (validationMessage.RawResourceKey == "RandomizationProjectNotConfigured")
                {
                    // The randomization errors are built without the message parameters; only the
                    // attached message keeps them.
                    cymeVikErrors.Add(new CymeVikError(ErrorDefinition.Randomization.NotConfigured) { ValidationMessage = validationMessage });
                    continue;
                }
                if (validationMessage.RawResourceKey == "TreatmentGroupMustHaveAtLeastTwo")
                {
                    cymeVikErrors.Add(new CymeVikError(ErrorDefinition.Randomization.MustHaveAtLeastTwoTreatmentGroups) { ValidationMessage = validationMessage });
                    continue;
                }
                if (validationMessage.RawResourceKey == "SiteDoesNotExist")
                {
                    cymeVikErrors.Add(new CymeVikError(ErrorDefinition.Site.DoesNotExist, validationMessage.Parameters) { ValidationMessage = validationMessage });
                    continue;
                }
                // Unrecognized messages are not rethrown; callers only see them missing from the
                // returned list.
                Logger.Error("ValidationMessageConverter could not convert ValidationMessage: " + validationMessage);
            }
            return cymeVikErrors;
        }
    }
}
