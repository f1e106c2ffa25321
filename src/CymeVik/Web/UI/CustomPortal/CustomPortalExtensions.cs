/*
 * Fills named placeholders in a CustomTemplate with MVC-rendered markup, one model field at a
 * time. For a field name, the public methods write the label, validation message and input control
 * into placeholders named after the field with a suffix added. The text box method also writes the
 * encoded model value into the placeholder that carries the bare field name. Both public methods
 * call the private helpers in a fixed sequence and rely on the HtmlHelper's view data and model.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Web.Mvc;
using CymeVik.Business.Projects.CustomPages;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.CustomPortal
{
    public static class CustomPortalExtensions
    {
        /// <summary>
        /// Label and validation message go in first, then the input markup, then the encoded value, so
        /// all four placeholders for the field are filled.
        /// </summary>
        public static void ReplaceTextBox<TModel >(this HtmlHelper<TModel> helper, CustomTemplate template, string fieldName)
        {
            ReplaceLabelAndValidationMessage(helper, template, fieldName);

            // The control placeholder name goes through ExpressionHelper.GetExpressionText, while
            // the label and message names use fieldName as given. For a plain name such as Email,
            // the four placeholders are EmailLabel, EmailValidationMessage, EmailControl and
            // Email.
            string tag = ExpressionHelper.GetExpressionText(fieldName) + "Control";
            MvcHtmlString value = System.Web.Mvc.Html.InputExtensions.TextBox(helper, fieldName);

            // A null render result becomes an empty string, so the placeholder always gets a
            // string.
            template.ReplaceVariableCode(tag, value == null ? "" : value.ToString());

            ReplaceValue(helper, template, fieldName);
        }

        /// <summary>
        /// Same as ReplaceTextBox, but renders a password input and clears the raw value
        /// placeholder rather than writing the model's value into it.
        /// </summary>
        public static void ReplacePassword<TModel>(this HtmlHelper<TModel> helper, CustomTemplate template, string fieldName)
        {
            ReplaceLabelAndValidationMessage(helper, template, fieldName);

            string tag = ExpressionHelper.GetExpressionText(fieldName) + "Control";
            MvcHtmlString value = System.Web.Mvc.Html.InputExtensions.Password(helper, fieldName);

            template.ReplaceVariableCode(tag, value == null ? "" : value.ToString());

            template.ReplaceVariableCode(fieldName, "");
        }

        private static void ReplaceLabelAndValidationMessage<TModel>(this HtmlHelper<TModel> helper, CustomTemplate template, string fieldName)
        {
            // The suffixes are appended directly; for example, Username gives UsernameLabel and
            // UsernameValidationMessage.
            string labelTag = fieldName + "Label";
            string validationMessage = fieldName + "ValidationMessage";
            MvcHtmlString label = System.Web.Mvc.Html.LabelExtensions.Label(helper, fieldName);
            MvcHtmlString vm = System.Web.Mvc.Html.ValidationExtensions.ValidationMessage(helper, fieldName);

            template.ReplaceVariableCode(labelTag, label == null ? "" : label.ToString());
            template.ReplaceVariableCode(validationMessage, vm == null ? "" : vm.ToString());
        }

        private static void ReplaceValue<TModel>(this HtmlHelper<TModel> helper, CustomTemplate template, string fieldName)
        {
            // Reads the named property of the view's model by reflection as a string, with an
            // empty string passed as the fallback. The value is HTML-encoded before it goes into
            // the template.
            string fieldValue = ReflectionUtils.GetPropertyValue<string>(helper.ViewContext.ViewData.Model, fieldName, "");
            template.ReplaceVariableCode(fieldName, helper.Encode(fieldValue));
        }
    }
}
