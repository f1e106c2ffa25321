using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using CymeVik.Common.Core.Applications.Resources;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.Mvc.Model;
using CymeVik.Web.UI.Resources;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    using HtmlHelper = System.Web.Mvc.HtmlHelper; // the MVC helper, not CymeVik.Web.UI.Core.HtmlHelper of the enclosing namespace
    public static partial class HtmlExtensions
    {
        // Provides UrlReferrer support for Html.BeginForm
        public static MvcForm BeginForm(this HtmlHelper helper, FormMethod method)
        {
            // Passing null action and controller makes the form post back to the URL of the
            // current request.
            MvcForm form = helper.BeginForm(null, null, null, method);

            FormModelBase model = helper.ViewData.Model as FormModelBase;

            // The browser's referrer is only a fallback, used when the model does not carry its
            // own return address.
            Uri urlReferrer = helper.ViewContext.RequestContext.HttpContext.Request.UrlReferrer;
            //only add UrlReferrer if we have a model (not null) and its told us to add it (not empty, null was causing problems too)
            if (model != null && !string.IsNullOrEmpty(model.UrlReferrer))
            {
                // The hidden field is written straight after the opening tag, so it lands inside
                // the form and is posted back with it.
                helper.ViewContext.Writer.Write(helper.Hidden("UrlReferrer", model.UrlReferrer));
            }
            //the model has no referrer, but the request has one, so use that
            else if (model != null && urlReferrer != null)
            {
                // With no model of type FormModelBase, no UrlReferrer field is written at all,
                // even when the request has a referrer.
                helper.ViewContext.Writer.Write(helper.Hidden("UrlReferrer", urlReferrer.ToString()));
            }

            return form;
        }

        /// <summary>
        /// Writes the opening <form> tag to the response. Includes ConsumeParentHeight class to enable auto resizing
        /// Adds a URLReferrer to the resulting HTML form if the model includes one
        /// </summary>
        /// <param name="helper">The HTML helper instance that this method extends.</param>
        /// <param name="actionName">Name of the action.</param>
        /// <param name="controllerName">Name of the controller.</param>
        /// <param name="method">The HTML form method ("get" or "post") to use with the form's action attribute.</param>
        /// <param name="htmlAttributes">An object that contains the HTML attributes to set for the element.</param>
        public static MvcForm BeginFormCPH(this HtmlHelper helper, string actionName, string controllerName, FormMethod method, object htmlAttributes = null)
        {
            CymeVikRouteValueDictionary htmlAttributeDictionary = new CymeVikRouteValueDictionary(htmlAttributes);
            // A "class" in htmlAttributes is kept and the class added here is appended to it.
            htmlAttributeDictionary["class"] = htmlAttributeDictionary.ContainsKey("class") ? htmlAttributeDictionary["class"] + " consumeParentHeight" : "consumeParentHeight";
            MvcForm form = helper.BeginForm(actionName, controllerName, method, htmlAttributeDictionary);
            FormModelBase model = helper.ViewData.Model as FormModelBase;
            if (model != null)
            {
                // Unlike BeginForm, this writes the field whenever the model is a FormModelBase,
                // even if UrlReferrer is null or empty, and it never falls back to the request
                // referrer.
                helper.ViewContext.Writer.Write(helper.Hidden("UrlReferrer", model.UrlReferrer));
            }
            return form;
        }

        /// <summary>
        /// Writes the opening <form> tag to the response. Includes ConsumeParentHeight class to enable auto resizing
        /// Adds a URLReferrer to the resulting HTML form if the model includes one
        /// </summary>
        /// <param name="helper">The HTML helper instance that this method extends.</param>
        /// <param name="method">The HTML form method ("get" or "post") to use with the form's action attribute.</param>
        public static MvcForm BeginFormCPH(this HtmlHelper helper, FormMethod method)
        {
            // Null action and controller post back to the current URL. Here the
            // consumeParentHeight class is the only attribute the form gets.
            MvcForm form = helper.BeginForm(null, null, null, method, new { @class = "consumeParentHeight" });
            FormModelBase model = helper.ViewData.Model as FormModelBase;
            if (model != null)
            {
                // The same rule applies as in the overload above: a FormModelBase model always
                // gets the hidden field, whatever its value.
                helper.ViewContext.Writer.Write(helper.Hidden("UrlReferrer", model.UrlReferrer));
            }
            return form;
        }

        /// <summary>
        /// Returns a MvcForm instance for the search console that renders the opening <form> and closing </form> tags to the response stream when it is disposed.
        /// </summary>
        /// <param name="helper">The HTML helper instance that this method extends.</param>
        /// <param name="id">The id to set for the Form</param>
        /// <param name="method">The HTML form method ("get" or "post") to use with the form's action attribute.</param>
        /// <param name="actionName">The name of the action method.</param>
        /// <param name="controllerName">The name of the controller.</param>
        ///<param name="htmlAttributes">An object that contains the HTML attributes to set for the element.</param>
        public static MvcForm BeginSearchForm(this HtmlHelper helper, string id, FormMethod method, string actionName, string controllerName, object htmlAttributes = null)
        {
            CymeVikRouteValueDictionary htmlAttributeDictionary = new CymeVikRouteValueDictionary(htmlAttributes);

            // The id parameter is added through Add, so an "id" that is also passed in
            // htmlAttributes meets the dictionary's own rule for duplicate keys.
            htmlAttributeDictionary.Add("id", id);
            return helper.BeginForm(actionName, controllerName, method, htmlAttributeDictionary);
        }

        /// <summary>
        /// Writes a <link> tag which imports the file at the current path.
        /// </summary>
        /// <param name="helper">The HTML helper instance that this method extends.</param>
        /// <param name="url">The path to the file to include.</param>
        public static MvcHtmlString Css(this HtmlHelper helper, string url)
        {
            // The href is resolved against the view's location, so paths given relative to the
            // view still work from any page URL.
            TagBuilder tb = new TagBuilder("link")
            {
                Attributes =
                {
                    ["type"] = "text/css",
                    ["rel"] = "stylesheet",
                    ["href"] = helper.GetUrlRelativeToView(url)
                }
            };
            return new MvcHtmlString(tb.ToString());
        }

        /// <summary>
        /// Returns a date picker for the specified model object.
        /// </summary>
        /// <param name="helper">The HTML helper instance that this method extends.</param>
        /// <param name="name">The name of the form field and the key that is looked up in the ViewData dictionary. Expression names are case-insensitive.</param>
        /// <param name="value">A DateTime object used to initialize the value of the text box.</param>
        /// <param name="htmlAttributes">An object that contains the HTML attributes to set for the element.</param>
        public static MvcHtmlString DatePicker(this HtmlHelper helper, string name, DateTime? value, object htmlAttributes = null)
        {
            CymeVikRouteValueDictionary htmlAttributeDictionary = new CymeVikRouteValueDictionary(htmlAttributes);

            if (!htmlAttributeDictionary.ContainsKey("class"))
            {
                // Starting from an empty string keeps the append below from producing a null-based
                // value when no class was given.
                htmlAttributeDictionary["class"] = "";
            }

            // The caller's classes are kept and " datepicker" is appended. For example, "wide"
            // becomes "wide datepicker", and with no class given the result is " datepicker".
            htmlAttributeDictionary["class"] = htmlAttributeDictionary["class"] + " datepicker";

            // The date is written in the short date format of the current culture, so the
            // client-side picker has to parse that same format. A null value leaves the box empty.
            object date = value == null ? null : value.Value.ToShortDateString();

            return helper.TextBox(name, date, htmlAttributeDictionary);
        }

        /// <summary>
        /// Returns a date picker for the model object.
        /// </summary>
        /// <param name="helper">The HTML helper instance that this method extends.</param>
        /// <param name="expression">An expression that identifies the object that contains the properties to display.</param>
        /// <param name="htmlAttributes">An object that contains the HTML attributes to set for the element.</param>
        public static MvcHtmlString DatePickerFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression, object htmlAttributes = null)
        {
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);

            // The cast throws an InvalidCastException if the expression's type is neither DateTime
            // nor DateTime?.
            return helper.DatePicker(ExpressionHelper.GetExpressionText(expression), (DateTime?)metadata.Model, htmlAttributes);
        }

        /// <summary>
        /// Returns a drop down for the model object filled by the resource list specified by the type of the default value.
        /// </summary>
        /// <param name="helper">The HTML helper instance that this method extends.</param>
        /// <param name="name">The name of the form field and the key that is looked up in the ViewData dictionary. Expression names are case-insensitive.</param>
        /// <param name="defaultValue">An enum that indicates what the selected value will be</param>
        /// <param name="orderByValue">If true the list is sorted by value instead of the drop down text</param>
        /// <param name="htmlAttributes">An object that contains the HTML attributes to set for the element.</param>
        /// <param name="ignoredValues">A values that list contains will not be rendered</param>
        public static MvcHtmlString EntityListDropDown(this HtmlHelper helper, string name, Enum defaultValue, bool orderByValue = false, object htmlAttributes = null, params object[] ignoredValues)
        {
            // The list is chosen by the enum's simple type name, so two enums with the same name
            // in different namespaces share one resource list.
            var listTypeName = defaultValue.GetType().Name;
            var keys = ResourceNameCache.GetEntityListResourceNames(listTypeName);
            var listItems = new List<SelectListItem>();
            var intValue = EnumUtils.ToInt(defaultValue);
            if (orderByValue)
            {
                // Keys are sorted by the integer value after the first dot. The sorted key
                // order is kept because the sort by text below is then skipped.
                keys = keys.OrderBy(v => int.Parse(v.Split('.')[1])).ToList();
            }
            foreach (var key in keys)
            {
                // Each key is expected to look like "List.Value", with the enum's integer value
                // after the first dot. A key without a dot throws IndexOutOfRangeException, and a
                // part that is not an integer makes int.Parse throw.
                var keyParts = key.Split('.');
                var valueName = keyParts[1];
                // The option value is the enum member's name, not its number, so the posted form
                // value binds back to the enum by name.
                var enumName = Enum.GetName(defaultValue.GetType(), int.Parse(valueName));
                var text = ResourceAccessors.ListItem.GetText(keyParts[0], valueName);
                var item = new SelectListItem { Value = enumName, Text = text };

                // Contains compares boxed values with Equals, so ignoredValues must hold members
                // of this same enum type. Plain integers never match.
                var e = Enum.Parse(defaultValue.GetType(), valueName);
                if (ignoredValues.Contains(e))
                    continue;

                // Selection compares the number text in the key with the default value's integer.
                // Only one option can match.
                if (valueName == intValue.ToString())
                    item.Selected = true;

                listItems.Add(item);
            }

            if (!orderByValue)
            {
                // When not ordered by value, options are sorted by the text shown to the user,
                // after any ignored values have been removed.
                listItems = listItems.OrderBy(v => v.Text).ToList();
            }

            return helper.DropDownList(name, listItems, htmlAttributes);
        }

        /// <summary>
        /// Returns a drop down for the model object filled by the resource list of its enum type.
        /// </summary>
        /// <param name="helper">The HTML helper instance that this method extends.</param>
        /// <param name="expression">An expression that identifies the object that contains the properties to display.</param>
        /// <param name="orderByValue">If true the list is sorted by value instead of the drop down text</param>
        /// <param name="htmlAttributes">An object that contains the HTML attributes to set for the element.</param>
        /// <param name="ignoredValues">A values that list contains will not be rendered</param>
        public static MvcHtmlString EntityListDropDownFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression, bool orderByValue = false, object htmlAttributes = null, params object[] ignoredValues)
        {
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);
            // The cast throws if the property's value is null or is not an enum, because the list
            // type comes from the runtime value.
            return helper.EntityListDropDown(ExpressionHelper.GetExpressionText(expression), (Enum)metadata.Model, orderByValue, htmlAttributes, ignoredValues);
        }

        /// <summary>
        /// Indicates whether debug mode is active; debug detection is disabled, so this always returns false.
        /// </summary>
        /// <param name="helper">The HTML helper instance that this method extends.</param>
        public static bool IsDebug(this HtmlHelper helper)
        {
            return false;
        }

        /// <summary>
        /// Generates a class name from a controller/action pair. E.g.: /Account/Edit will return "account-edit".
        /// </summary>
        /// <param name="helper">The HTML helper instance that this method extends.</param>
        /// <returns></returns>
        public static string PageNameClass(this HtmlHelper helper)
        {
            // A route without a controller or action value still works, because string
            // concatenation treats null as empty. The result is then "-edit" or "account-".
            return (helper.ViewContext.RouteData.Values["controller"] + "-" + helper.ViewContext.RouteData.Values["action"]).ToLower();
        }

        /// <summary>
        /// Writes a <script> tag which imports the file at the current path.
        /// </summary>
        /// <param name="helper">The HTML helper instance that this method extends.</param>
        /// <param name="url">The path to the file to include.</param>
        /// <param name="outputInRelease">Not used; the tag is always written.</param>
        public static MvcHtmlString Script(this HtmlHelper helper, string url, bool outputInRelease = false)
        {
            TagBuilder tb = new TagBuilder("script")
            {
                Attributes =
                {
                    ["type"] = "text/javascript",
                    ["src"] = helper.GetUrlRelativeToView(url)
                }
            };
            // The tag is written as start and end tags with no content, so browsers treat it as a
            // complete script element.
            return new MvcHtmlString(tb.ToString());
        }

        /// <summary>
        /// Writes a <script> tag which attempts to load the file at the given path (only if it hasn't already been loaded)
        /// </summary>
        /// <param name="helper">The HTML helper instance that this method extends.</param>
        /// <param name="url">The path to the file to include.</param>
        /// <param name="outputInDebug">Not used; the tag is always written.</param>
        public static MvcHtmlString ScriptIfNotLoaded(this HtmlHelper helper, string url, bool outputInDebug = true)
        {
            TagBuilder tb = new TagBuilder("script")
            {
                Attributes =
                {
                    ["type"] = "text/javascript"
                },
                InnerHtml = $"stx.utils.loadScript('{helper.GetUrlRelativeToView(url)}', false);"
            };
            return new MvcHtmlString(tb.ToString());
        }

        /// <summary>
        /// Returns a submit button.
        /// </summary>
        /// <param name="helper">The HTML helper instance that this method extends.</param>
        /// <param name="text">The button text.</param>
        /// <param name="name">The input name.</param>
        /// <param name="value">The input value.</param>
        /// <param name="htmlAttributes">An object that contains the HTML attributes to set for the element.</param>
        public static MvcHtmlString Submit(this HtmlHelper helper, string text, string name = "", string value = "", object htmlAttributes = null)
        {
            CymeVikRouteValueDictionary htmlAttributeDictionary = new CymeVikRouteValueDictionary(htmlAttributes);
            TagBuilder tb = new TagBuilder("button");
            tb.Attributes["type"] = "submit";
            // The value attribute is always written, even when it is empty.
            tb.Attributes["value"] = value;
            tb.InnerHtml = text;
            if (!string.IsNullOrEmpty(name))
            {
                // The name also becomes the id, unless the caller supplied an id.
                if (!htmlAttributeDictionary.ContainsKey("id"))
                {
                    tb.Attributes["id"] = name;
                }
                tb.Attributes["name"] = name;
            }
            // MergeAttributes does not replace attributes already set, so type, value, name and
            // any id set above take precedence over values in htmlAttributes.
            tb.MergeAttributes(htmlAttributeDictionary);

            return new MvcHtmlString(tb.ToString());
        }
    }
}
