/*
 * Fills placeholders in a CustomTemplate with MVC-rendered HTML for one model field. For a field
 * such as "Username", the placeholders are "UsernameLabel", "UsernameValidationMessage",
 * "UsernameControl" and "Username" itself. Text boxes put the HTML-encoded model value in the last
 * one, while password fields get an empty string there.
 */
using System.Web.Mvc;
using System.Web.Mvc.Html;
using CymeVik.Business.Projects.CustomPages;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.CustomPortal
{
	public static class CustomPortalExtensions
	{
		public static void ReplaceTextBox<TModel>(this HtmlHelper<TModel> helper, CustomTemplate template, string fieldName)
		{
			helper.ReplaceLabelAndValidationMessage(template, fieldName);
			var controlFieldName = ExpressionHelper.GetExpressionText(fieldName) + "Control";
			var input = helper.TextBox(fieldName);
			// A null rendering is passed to the template as an empty string, never as null.
			template.ReplaceVariableCode(controlFieldName, input == null ? "" : input.ToString());

			ReplaceValue(helper, template, fieldName);
		}

		public static void ReplacePassword<TModel>(this HtmlHelper<TModel> helper, CustomTemplate template, string fieldName)
		{
			helper.ReplaceLabelAndValidationMessage(template, fieldName);
			var controlFieldName = ExpressionHelper.GetExpressionText(fieldName) + "Control";
			// Password inputs are rendered empty by MVC, and the plain fieldName placeholder is
			// cleared rather than filled with the model's value.
			var input = helper.Password(fieldName);
			template.ReplaceVariableCode(controlFieldName, input == null ? "" : input.ToString());

			template.ReplaceVariableCode(fieldName, "");
		}

		private static void ReplaceLabelAndValidationMessage<TModel>(this HtmlHelper<TModel> helper, CustomTemplate template, string fieldName)
		{
			var labelFieldName = fieldName + "Label";
			var validationFieldName = fieldName + "ValidationMessage";
			var label = helper.Label(fieldName);
			var validationMessage = helper.ValidationMessage(fieldName);
			template.ReplaceVariableCode(labelFieldName, label == null ? "" : label.ToString());
			template.ReplaceVariableCode(validationFieldName, validationMessage == null ? "" : validationMessage.ToString());
		}

		private static void ReplaceValue<TModel>(this HtmlHelper<TModel> helper, CustomTemplate template, string fieldName)
		{
			// The value is read by reflection from the property named fieldName on the view's
			// model, with an empty string passed as the default. It is HTML-encoded before it goes
			// into the template.
			var model = helper.ViewContext.ViewData.Model;
			var value = ReflectionUtils.GetPropertyValue(model, fieldName, "");
			template.ReplaceVariableCode(fieldName, helper.Encode(value));
		}
	}
}
