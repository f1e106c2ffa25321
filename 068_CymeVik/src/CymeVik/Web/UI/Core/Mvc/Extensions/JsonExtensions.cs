/*
 * Evaluates a model expression against the view's ViewData and returns the value as JSON from
 * JsonUtilsOld.CreateJson, as a plain string that Razor HTML-encodes when written.
 */
using System.Linq.Expressions;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.Routing;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core.Mvc.Extensions {
  public static class JsonExtensions {
    public static string JsonFor<TModel, TValue>(this HtmlHelper<TModel> helper,
                                                 Expression<System.Func<TModel, TValue>> expression) {

      ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);
      return JsonUtilsOld.CreateJson(metadata.Model);
    }
  }
}
