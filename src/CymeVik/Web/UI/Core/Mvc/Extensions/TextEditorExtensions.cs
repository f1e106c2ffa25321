using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Linq.Expressions;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    public static class TextEditorExtensions
    {
        public static MvcHtmlString CodeEditorFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression, string mode = "javascript", string theme = "chrome")
        {

            // Generate a hidden text field for the model with the literal data
            var hiddenText = helper.HiddenFor(expression);

            // Get the generated ID for the text element:
            var fullHtmlFieldId = helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldId(ExpressionHelper.GetExpressionText(expression));

            var modelMetadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData); // Needed to get raw property value, or null if there's no value

            var editorParent = new TagBuilder("div");
            editorParent.AddCssClass("codeEditor");
            editorParent.Attributes["id"] = fullHtmlFieldId + "_Editor";
            if (modelMetadata.Model != null)
            {
                editorParent.SetInnerText(modelMetadata.Model.ToString());
            }


            // Create the JavaScript for hooking up the Ace editor to this serialized textarea
            var script = new TagBuilder("script");
            script.InnerHtml = string.Format("$(function() {{ stx.createCodeEditor('{0}', '{1}', '{2}'); }});", fullHtmlFieldId, theme, mode);


            if (Web.UI.App_Code.BrowserUtils.IsIE7())
            {
                script.InnerHtml = string.Format("$(function() {{ stx.createCodeEditorLegacy('{0}', '{1}', '{2}'); }});", fullHtmlFieldId, theme, mode);
            }

            return new MvcHtmlString(hiddenText + editorParent?.ToString() + script?.ToString());
        }



    }
}
