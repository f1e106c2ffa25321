/*
 * Gives views one model value as a JSON string: the lambda is resolved against the view data to
 * its current value, which JsonUtilsOld.CreateJson then serializes.
 */
using System;
using System.Linq.Expressions;
using System.Web.Mvc;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    public static class JsonExtensions
    {
        public static string JsonFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression)
        {
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);
            return JsonUtilsOld.CreateJson(metadata.Model);
        }
    }
}
