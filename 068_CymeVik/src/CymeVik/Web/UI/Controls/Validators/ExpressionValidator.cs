using System.Linq;
using System.Text;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.Input.Generic;
using TextBox = CymeVik.Web.UI.Controls.Input.Generic.TextBox;

namespace CymeVik.Web.UI.Controls.Validators
{
    /// <summary>
    /// VariableExpressionValidator.
    /// </summary>
    public class ExpressionValidator : BaseValidator
    {
        public delegate ValidationMessage CustomValidationDelegate(VariableExpression expression);
        public delegate VariableAliasProvider GetAliasProviderDelegate();
        public event CustomValidationDelegate CustomValidation;
        public event GetAliasProviderDelegate GetAliasProvider;

        #region Public Properties

        /// <summary>
        /// Indicates whether or not variable assignments are allowed in the expression 
        /// that we're validating
        /// </summary>
        public bool AreVariableAssigmentsAllowed
        {
            get
            {
                // Unset in ViewState means assignments are allowed.
                var allowed = ViewState["AreVariableAssigmentsAllowed"];
                return allowed == null || (bool)allowed;
            }
            set
            {
                ViewState["AreVariableAssigmentsAllowed"] = value;
            }
        }

        /// <summary>
        /// Indicates the control id that contains the expression.
        /// </summary>
        public string ExpressionControlId
        {
            get { return (string) ViewState["ExpressionControlId"]; }
            set { ViewState["ExpressionControlId"] = value; }
        }

        public bool IsDependency
        {
            get { return (bool?) ViewState["IsDependency"] ?? false; }
            set { ViewState["IsDependency"] = value; }
        }

        /// <summary>
        /// If no other control has edited this control, this property is null.  If there is another
        /// control that has editing and cutting and pasting (such as the VariableGenerationPanel) the
        /// expression is saved before editing and saved as this property.
        /// 
        /// This property is used to determine if there are newly introduced problems or if the validation
        /// error preexisted.
        /// </summary>
        public string OriginalExpression
        {
            get { return (string) ViewState["OriginalExpression"]; }
            set { ViewState["OriginalExpression"] = value; }
        }

        /// <summary>
        /// If no other control has edited this control, this property is null.  If there is another
        /// control that has editing and cutting and pasting (such as the VariableGenerationPanel) the
        /// expression is saved before editing and saved as this property.
        /// 
        /// This property is used to determine if there are newly introduced problems or if the validation
        /// error preexisted.
        /// </summary>
        public string OriginalUserDefinedFunction
        {
            get { return (string) ViewState["OriginalUserDefinedFunctionId"]; }
            set { ViewState["OriginalUserDefinedFunctionId"] = value; }
        }

        /// <summary>
        /// The prefix to use on all the variables, to make grid vars work.
        /// </summary>
        public string Prefix
        {
            get { return (string) ViewState["Prefix"]; }
            set { ViewState["Prefix"] = value; }
        }

        /// <summary>
        /// Indicates the control id that contains the user defined functions.
        /// </summary>
        public string UserDefinedFunctionsControlId
        {
            get { return (string) ViewState["UserDefinedFunctionsControlId"]; }
            set { ViewState["UserDefinedFunctionsControlId"] = value; }
        }

        #endregion Public Properties

        #region Overrides of BaseValidator

        /// <summary>
        /// The previous way to validate the variable expression was here, within the page.  We now
        /// want to validate the expressions on the fly so we've pushed this to the client and called it directly.
        /// </summary>
        protected override bool EvaluateIsValid()
        {
            var expressionControl = (TextBox) FindControl(ControlToValidate);
            var userDefinedFunctionsControl = (TextBox) FindControl(UserDefinedFunctionsControlId);

            var expression = expressionControl.Text;
            var userDefinedFunctions = userDefinedFunctionsControl.Text;

            // Not changed.
            if (OriginalExpression == expression    && 
                OriginalUserDefinedFunction == userDefinedFunctions)
            {
                return true;
            }

            // "main()" with an empty user-defined function body is treated as an empty expression
            // and accepted.
            if (expression == "main()" && VariableExpressionUtils.IsUserDefinedFunctionBodyEmpty(userDefinedFunctions))
            {
                return true;
            }

            // GetAliasProvider must have a handler attached; the call is made without a null
            // check.
            var validateResult = ValidateExpression(GetAliasProvider(), expression, userDefinedFunctions);
            if (validateResult == null)
            {
                return true;
            }
            else
            {
                // All messages are joined into one ErrorMessage, each followed by "<br>", so every
                // problem is reported together.
                ErrorMessage = validateResult;
                return false;
            }
        }

        private string ValidateExpression(VariableAliasProvider provider, string expression, string userDefinedFunctions)
        {
            var variableExpression = new VariableExpression(provider, Prefix, expression, userDefinedFunctions);

            var errorMessage = new StringBuilder();
            var validationMessageList = variableExpression.ValidateVariablePanelExpression(AreVariableAssigmentsAllowed, IsDependency);
            if (validationMessageList != null && validationMessageList.Count > 0)
            {
                foreach (ValidationMessage validationMessage in validationMessageList)
                {
                    var message = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ApplicationFile, validationMessage.ResourceKey, validationMessage.Parameters);
                    errorMessage.Append(message).Append("<br>");
                }
            }

            // The custom check runs even after built-in errors, and its message is added after
            // theirs.
            if (CustomValidation != null)
            {
                ValidationMessage validateVariablePanelExpression = CustomValidation(variableExpression);
                if (validateVariablePanelExpression != null)
                {
                    var message = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ApplicationFile, validateVariablePanelExpression.ResourceKey, validateVariablePanelExpression.Parameters);
                    errorMessage.Append(message).Append("<br>");
                }
            }

            // Null means valid; any collected text means invalid.
            if (errorMessage.Length > 0)
            {
                return errorMessage.ToString();
            }

            return null;
        }

        #endregion Overrides of BaseValidator
    }
}
