/*
 * Renders a model property as a browser code editor: a hidden input that carries the value in form
 * posts, a div showing the value as text, and a script that calls stx.createCodeEditor with the
 * field id, theme and mode once the page is ready.
 */
using System;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Linq.Expressions;
using System.Web.UI;
using CymeVik.Web.UI.App_Code;

namespace CymeVik.Web.UI.Core.Mvc.Extensions {
  public static class TextEditorExtensions {
    /// <summary>
    /// Adds editor to given property.
    /// </summary>
    /// <param name="mode">Code edit mode. The language the editor should use for syntax highlighting.</param>
    /// <param name="theme">Current UI theme for the code editor.</param>
    /// <seealso cref="http://ace.ajax.org/#nav=howto"/>
    public static MvcHtmlString CodeEditorFor<TModel, TValue>(this HtmlHelper<TModel> helper,
                Expression<Func<TModel, TValue>> expression, string mode = "javascript", string theme = "chrome") {

      MvcHtmlString hiddenInput = helper.HiddenFor(expression);
      // This matches the id HiddenFor gives the input, template prefix included, e.g. Script under
      // prefix Item gives Item_Script and the div gets Item_Script_Editor.
      string fullHtmlFieldId = helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldId(ExpressionHelper.GetExpressionText(expression));

      ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);

      TagBuilder editorDiv = new TagBuilder("div");
      editorDiv.AddCssClass("codeEditor");
      editorDiv.Attributes["id"] = fullHtmlFieldId + "_Editor";

      if (metadata.Model != null) {
        // SetInnerText HTML-encodes the value, so markup inside the code shows as text.
        editorDiv.SetInnerText(metadata.Model.ToString());
      }

      TagBuilder scriptTag = new TagBuilder("script");
      // Doubled braces are literal braces in string.Format; IE7 instead gets
      // createCodeEditorLegacy with the same arguments.
      scriptTag.InnerHtml = string.Format("$(function() {{ stx.createCodeEditor('{0}', '{1}', '{2}'); }});", fullHtmlFieldId, theme, mode);

      if (BrowserUtils.IsIE7()) {
        scriptTag.InnerHtml = string.Format("$(function() {{ stx.createCodeEditorLegacy('{0}', '{1}', '{2}'); }});", fullHtmlFieldId, theme, mode);
      }

      return new MvcHtmlString(hiddenInput + "" + editorDiv + "" + scriptTag);
    }
  }
}
