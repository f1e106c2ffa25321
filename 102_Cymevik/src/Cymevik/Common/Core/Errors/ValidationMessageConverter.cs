/*
 * Turns ValidationMessages into CymeVikErrors by matching each message's RawResourceKey against
 * five fixed strings and choosing the definition for it. The source message is attached through
 * the ValidationMessage property. Messages with any other key are logged as errors and dropped, so
 * the result can be shorter than the input, and an empty input gives an empty list.
 */
using System.Collections.Generic;
using NLog;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Common.Core.Errors
{
    public static class ValidationMessageConverter
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        public static List<CymeVikError> Convert(IEnumerable<ValidationMessage> messages)
        {
            var result = new List<CymeVikError>();

            foreach (var message in messages)
            {
                // The key comparison is exact and case-sensitive. For the three keys that carry
                // data, the message's Parameters are passed through unchanged as the error's
                // values, while the two randomization cases keep no values.
                if (message.RawResourceKey == "ImportHasMissingPortalOption")
                {
                    result.Add(new CymeVikError(ErrorDefinition.ProjectImport.IntervalMissingPortalOption, message.Parameters)
                    {
                        ValidationMessage = message
                    });
                }
                else if (message.RawResourceKey == "VariableNotFound")
                {
                    result.Add(new CymeVikError(ErrorDefinition.ProjectImport.VariableNotFound, message.Parameters)
                    {
                        ValidationMessage = message
                    });
                }
                else if (message.RawResourceKey == "RandomizationProjectNotConfigured")
                {
                    result.Add(new CymeVikError(ErrorDefinition.Randomization.NotConfigured)
                    {
                        ValidationMessage = message
                    });
                }
                else if (message.RawResourceKey == "TreatmentGroupMustHaveAtLeastTwo")
                {
                    result.Add(new CymeVikError(ErrorDefinition.Randomization.MustHaveAtLeastTwoTreatmentGroups)
                    {
                        ValidationMessage = message
                    });
                }
                else if (message.RawResourceKey == "SiteDoesNotExist")
                {
                    result.Add(new CymeVikError(ErrorDefinition.Site.DoesNotExist, message.Parameters)
                    {
                        ValidationMessage = message
                    });
                }
                else
                {
                    // Conversion carries on after an unknown key, and the message's ToString
                    // output is what lands in the log.
                    Logger.Error("ValidationMessageConverter could not convert ValidationMessage: " + message);
                }
            }

            return result;
        }
    }
}
