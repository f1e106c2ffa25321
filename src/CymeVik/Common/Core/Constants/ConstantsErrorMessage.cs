/*
 * Holds user-facing error text plus helpers that format it. Several constants are String.Format
 * templates with {0} to {2} placeholders. The helpers fill the min/max templates and build an HTML
 * block listing variable groups that failed to save. The private constructor blocks instantiation.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CymeVik.Common.Core.Constants
{
    public sealed class ConstantsErrorMessage
    {
        ////////////////////////////////////// RESOURCE-BASED CONSTANTS ////////////////////////////////////
        public const string FAILED_LOGIN_ATTEMPTS = "Too many failed login attempts. Please contact the system administrator to have your account reset";
        public const string INVALID_PASSWORD = "Invalid Password. Please try again.";
        public const string INVALID_USER_NAME = "Invalid Login Name";
        public const string MISSING_PROGNOSTIC_FACTORS = "You must complete all of the stratification factors before you can randomize this subject.";
        public const string PASSWORDS_DO_NOT_MATCH = "Your new password entries did not match.";
        public const string PASSWORDS_NOT_DIFFERENT = "You must enter a password that is different than the original password.";
        public const string PASSWORD_CANNOT_BE_REUSED = "This password cannot be reused yet. Please choose another password.";
        /// <summary>
        /// Template whose {0} is the minimum password length supplied by the caller.
        /// </summary>
        public const string PASSWORD_WRONG_LENGTH = "You must enter a password that is at least {0} characters long.";
        /// <summary>
        /// The limit of 100 is fixed in the text and is not taken from any parameter.
        /// </summary>
        public const string TOO_MANY_RESULTS_RETURNED = "Your search results returned more than 100 records.  Only the first 100 are listed.  You should narrow your search criteria.";
        public const string VARIABLE_PANEL_HAS_VALIDATION_ERROR = "There is a validation error on this page.  Please correct the error below.";
        public const string VARIABLE_PANEL_MAX_VALUE = "You must enter a value less than or equal to {0}.";
        public const string VARIABLE_PANEL_MIN_VALUE = "You must enter a value greater than or equal to {0}.";
        /// <summary>
        /// Takes three placeholders: the entered code in {0}, then {1} and {2} for what is
        /// currently using it.
        /// </summary>
        public const string WORKSPACE_ENTITY_CODE_IN_USE = "The code you have entered ({0}) is currently being used by {1} ({2}).";

        ////////////////////////////////////// NON-RESOURCE-BASED CONSTANTS ////////////////////////////////////
        public const string BadReferenceId = "Reference ID {0} was not found!";

        /// <summary>
        /// An empty list returns an empty string, so callers can append the result without
        /// checking; a null list throws on Count. The foreach casts each element to string, so a
        /// non-string item throws InvalidCastException.
        /// </summary>
        public static string GetVariableGroupsNotSavedErrorMessage(IList invalidVariableGroupNames)
        {
            string invalidVariableGroupList = String.Empty;

            if (invalidVariableGroupNames.Count == 0)
            {
                return String.Empty;
            }

            foreach (string variableGroupName in invalidVariableGroupNames)
            {
                // Puts a separator before every name except the first, e.g. [A, B, C] gives "A, B,
                // C". An empty first name leaves the list empty, so no separator comes before the
                // next name.
                if (invalidVariableGroupList != String.Empty)
                {
                    invalidVariableGroupList += ", ";
                }

                invalidVariableGroupList += variableGroupName;
            }

            // Wraps the joined names in a 10pt div after a <br>, which makes the result an HTML
            // fragment rather than plain text.
            string variableGroupsNotSavedErrorMessage = String.Format(String.Concat("\r\n\r\n<br>",
                                                                      "\r\n<div style='font-size: 10pt;'>",
                                                                      "\r\n\tThe following variable groups were not saved due to errors:<br><br>",
                                                                      "\r\n\t{0}<br>",
                                                                      "\r\n</div>\r\n"), invalidVariableGroupList);

            return variableGroupsNotSavedErrorMessage;
        }

        public static string GetVariablePanelMaxValueErrorMessage(string maxValue)
        {
            return String.Format(VARIABLE_PANEL_MAX_VALUE, maxValue);
        }

        public static string GetVariablePanelMinValueErrorMessage(string minValue)
        {
            return String.Format(VARIABLE_PANEL_MIN_VALUE, minValue);
        }

        private ConstantsErrorMessage()
        {
        }
    }
}
