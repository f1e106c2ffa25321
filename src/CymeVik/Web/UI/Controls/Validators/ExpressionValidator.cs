#region

using System;
using System.Linq;
using System.Text;
using System.Web.UI;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.Input.Generic;

#endregion

namespace CymeVik.Web.UI.Controls.Validators {
    /// <summary>
    ///   A server-side ExpressionValidator for variables or variable panels
    /// </summary>
    public class ExpressionValidator : System.Web.UI.WebControls.BaseValidator {
        /// <summary>
        /// A delegate for a custom validation of a variable expression.
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public delegate ValidationMessage CustomValidationDelegate(VariableExpression expression);

        /// <summary>
        /// A delegate for a validator to pass back an alias provider.
        /// </summary>
        /// <returns></returns>
        public delegate VariableAliasProvider GetAliasProviderDelegate();

        /// <summary>
        ///   An event to capture a custom variable expression validator.
        /// </summary>
        public event CustomValidationDelegate CustomValidation;

        /// <summary>
        ///   Whether or not to allow variable assignment expressions
        /// </summary>
        public bool AreVariableAssigmentsAllowed {
            get {
                var allowed = ViewState["AreVariableAssigmentsAllowed"];

                return allowed == null || (bool) allowed;
            }
            set {
                ViewState["AreVariableAssigmentsAllowed"] = value;
            }
        }

        /// <summary>
        ///   The ID of the control containing the expression
        /// </summary>
        public string ExpressionControlId
        {
            get
            {
                return (string) ViewState["ExpressionControlId"];
            }
            set
            {
                ViewState["ExpressionControlId"] = value;
            }
        }

        /// <summary>
        ///   Whether or not it is a dependency
        /// </summary>
        public bool IsDependency
        {
            get
            {
                return (bool?) ViewState["IsDependency"] ?? false;
            }
            set
            {
                ViewState["IsDependency"] = value;
            }
        }

        /// <summary>
        ///   The original expression, used to skip validation when unchanged
        /// </summary>
        public string OriginalExpression
        {
            get
            {
                return (string) ViewState["OriginalExpression"];
            }
            set
            {
                ViewState["OriginalExpression"] = value;
            }
        }

        /// <summary>
        ///   The original user-defined functions, used to skip validation when unchanged
        /// </summary>
        public string OriginalUserDefinedFunction
        {
            get
            {
                return (string) ViewState["OriginalUserDefinedFunctionId"];
            }
            set
            {
                ViewState["OriginalUserDefinedFunctionId"] = value;
            }
        }

        /// <summary>
        ///   An event to capture the get alias provider interface on the containing page.
        /// </summary>
        public event GetAliasProviderDelegate GetAliasProvider;

        /// <summary>
        ///   An overridden prefix to use when searching for aliases
        /// </summary>
        public string Prefix
        {
            get
            {
                return (string) ViewState["Prefix"];
            }
            set
            {
                ViewState["Prefix"] = value;
            }
        }

        /// <summary>
        ///   Whether or not to show errors in color-coded HTML
        /// </summary>
        public bool ShowErrorsInHtml
        {
            get
            {
                var show = ViewState["ShowErrorsInHtml"];

                if (show == null)
                {
                    return true;
                }

                return (bool) show;
            }
            set
            {
                ViewState["ShowErrorsInHtml"] = value;
            }
        }

        /// <summary>
        ///   The control ID to retrieve the values of the object's user defined functions
        /// </summary>
        public string UserDefinedFunctionsControlId
        {
            get
            {
                return (string) ViewState["UserDefinedFunctionsControlId"];
            }
            set
            {
                ViewState["UserDefinedFunctionsControlId"] = value;
            }
        }

        /// <summary>
        ///   Evaluates the validation
        /// </summary>
        /// <returns></returns>
        protected override bool EvaluateIsValid() {
            var expressionControl = (TextBox) FindControl(ControlToValidate);
            var userDefinedFunctionsControl = (TextBox) FindControl(UserDefinedFunctionsControlId);

            var expression = expressionControl.Text;
            var userDefinedFunctions = userDefinedFunctionsControl.Text;

            if (OriginalExpression == expression && OriginalUserDefinedFunction == userDefinedFunctions) {
                return true;
            }

            // if both expressions are either empty, or, empty and main()
            if ((expression == "main()" && VariableExpressionUtils.IsUserDefinedFunctionBodyEmpty(userDefinedFunctions)) ||
                (string.IsNullOrEmpty(expression) && string.IsNullOrEmpty(userDefinedFunctions))) {

                if (CustomValidation != null) {
                    CustomValidation(null);
                }

                return true;
            }

            var error = ValidateExpression(expression, userDefinedFunctions);

            if (userDefinedFunctions.Contains("// DO_NOT_VALIDATE")) {
                return true;
            }

            if (error == null) {
                return true;
            }

            ErrorMessage = error;

            return false;
        }

        /// <summary>
        /// Validates the expression, and the user-defined functions.
        /// </summary>
        /// <returns></returns>
        private string ValidateExpression(string expression, string userDefinedFunctions) {
            var expr = new VariableExpression(
                GetAliasProvider(),
                Prefix,
                expression,
                userDefinedFunctions);

            var stringBuilder = new StringBuilder();

            var vals = expr.ValidateVariablePanelExpression(AreVariableAssigmentsAllowed, IsDependency, ShowErrorsInHtml);

            if (vals != null && vals.Count > 0) {
                foreach (var error in vals) {
                    var errorString = error.GetErrorMessage();
                    stringBuilder.Append(errorString).Append("<br>");
                }
            }

            if (CustomValidation != null) {
                var error = CustomValidation(expr);

                if (error != null) {
                    var errorString = error.GetErrorMessage();
                    stringBuilder.Append(errorString).Append("<br>");
                }
            }

            return stringBuilder.Length > 0 ? stringBuilder.ToString() : null;
        }
    }
}
