/*
 * Provides view helpers that join HTML fragments, render a property's display name, and render
 * yes/no and list-item texts from resources. Each result is wrapped as MvcHtmlString without HTML
 * encoding.
 */
using System;
using System.Linq.Expressions;
using System.Text;
using System.Web.Mvc;
using CymeVik.Common.Core.Applications.Resources;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    public static class TextExtensions
    {
        /// <summary>
        /// Concats HtmlString actions together
        /// </summary>
        public static MvcHtmlString ConcatenateString(this HtmlHelper htmlHelper, params MvcHtmlString[] actions)
        {
            var htmlString = new StringBuilder();

            foreach (var action in actions)
            {
                // Append uses each fragment's ToString; a null entry adds nothing, and an empty
                // array yields an empty string.
                htmlString.Append(action);
            }

            return new MvcHtmlString(htmlString.ToString());
        }

        public static MvcHtmlString DisplayNameForCustom<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression)
        {
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData);
            // Falls back from the metadata display name to the property name, then to the
            // expression text such as "Address.City".
            string htmlFieldName = metadata.DisplayName ?? metadata.PropertyName ?? ExpressionHelper.GetExpressionText(expression);

            return MvcHtmlString.Create(htmlFieldName);
        }

        public static MvcHtmlString YesNoText(this HtmlHelper htmlHelper, bool value)
        {
            return new MvcHtmlString(ResourceAccessors.ListItem.GetYesNoText(value));
        }

        /// <summary>
        /// The argument's static type picks the overload: an enum value goes to the Enum overload
        /// and an int to the int overload.
        /// </summary>
        public static MvcHtmlString ListItemResource(this HtmlHelper htmlHelper, string resourceName, string value)
        {
            return new MvcHtmlString(ResourceAccessors.ListItem.GetText(resourceName, value));
        }

        public static MvcHtmlString ListItemResource(this HtmlHelper htmlHelper, string resourceName, Enum value)
        {
            return new MvcHtmlString(ResourceAccessors.ListItem.GetText(resourceName, value));
        }

        public static MvcHtmlString ListItemResource(this HtmlHelper htmlHelper, string resourceName, int value)
        {
            return new MvcHtmlString(ResourceAccessors.ListItem.GetText(resourceName, value));
        }
    }
}
