/*
 * Small HTML helpers that wrap text from list-item resources or model metadata in MvcHtmlString,
 * or join several such strings into one. The results are emitted without further HTML encoding.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Linq.Expressions;
using CymeVik.Common.Core.Applications.Resources;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    using HtmlHelper = System.Web.Mvc.HtmlHelper; // the MVC helper, not CymeVik.Web.UI.Core.HtmlHelper of the enclosing namespace
    public static class TextExtensions
    {
        /// <summary>
        /// Appends each fragment's markup in order, with no separator; an empty argument list gives
        /// an empty string.
        /// </summary>
        public static MvcHtmlString ConcatenateString(this HtmlHelper htmlHelper, params MvcHtmlString[] actions)
        {
             StringBuilder sb = new StringBuilder();
             foreach (var tag in actions)
             {
                 sb.Append(tag);
             }

             return new MvcHtmlString(sb.ToString());
        }

        /// <summary>
        /// Falls back from the metadata display name to the property name and then to the
        /// expression text, e.g. m =&gt; m.Address.City with no display name yields "City".
        /// </summary>
        public static MvcHtmlString DisplayNameForCustom<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression)
        {
            ModelMetadata model = ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData);
            return MvcHtmlString.Create(model.DisplayName ?? model.PropertyName ?? ExpressionHelper.GetExpressionText(expression));
        }

        /// <summary>
        /// Yes/no wording for the flag comes from list-item resources.
        /// </summary>
        public static MvcHtmlString YesNoText(this HtmlHelper htmlHelper, Boolean value)
        {
            return new MvcHtmlString(ResourceAccessors.ListItem.GetYesNoText(value));
        }

        /// <summary>
        /// The string, enum and int overloads all look up list-item resource text by resource name
        /// and value.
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
