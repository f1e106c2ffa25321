/*
 * Adds view helpers to HtmlHelper for forms, script and stylesheet tags, submit buttons, date
 * pickers and enum-backed drop-down lists. The form helpers open the form through MVC's BeginForm,
 * which writes the start tag at once. They then write a hidden UrlReferrer field into the same
 * writer, so the field lands inside the form, and the returned MvcForm closes the form when
 * disposed. Script, ScriptIfNotLoaded and Css resolve their path through GetUrlRelativeToView. The
 * ...For variants read the property value and field name from the lambda and pass them to the
 * name-based helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Mvc;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Applications.Resources;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.Mvc.Model;
using System.Web.Mvc.Html;
using CymeVik.Web.UI.Resources;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    public static partial class HtmlExtensions
    {
        /// <summary>
        /// Begins the form with a given URLReferrer path from the form model if passed the model type
        /// </summary>
        public static MvcForm BeginForm(this HtmlHelper helper, FormMethod method)
        {
            // Null action and controller make MVC post back to the current action; this call also
            // writes the form start tag, which must come before the hidden field written below.
            var form = helper.BeginForm(null, null, null, method);
            FormModelBase model = helper.ViewData.Model as FormModelBase;
            // UrlReferrer is null when the request carried no Referer header.
            var currentUrl = helper.ViewContext.RequestContext.HttpContext.Request.UrlReferrer;

            //If a return url was passed already, use that.

            if (model != null && !string.IsNullOrEmpty(model.UrlReferrer))
            {
                // A referrer stored on the model takes precedence over the request header; when
                // the model is not a FormModelBase, no field is written at all.
                helper.ViewContext.Writer.Write(System.Web.Mvc.Html.InputExtensions.Hidden(helper, "UrlReferrer", model.UrlReferrer));
            }
            else if (model != null && currentUrl != null)
            {
                //If the referrer is not set from a model for some reason, 
                //write a hidden field with the current URL
                helper.ViewContext.Writer.Write(System.Web.Mvc.Html.InputExtensions.Hidden(helper, "UrlReferrer", currentUrl.ToString()));
            }

            return form;
        }

        /// <summary>
        /// Begins the form with a given URLReferrer path from the form model.  
        /// 
        /// Applies "consumeParentHeight" to form as class
        /// This will resize a dijitform to remove the spare whitespace
        /// if it is below the defined height
        /// </summary>
        public static MvcForm BeginFormCPH(this HtmlHelper helper, string actionName, string controllerName, FormMethod method, object htmlAttributes = null)
        {
            // Copies the caller's attributes so a class can be merged in; e.g. new { @class =
            // "wide" } ends up as class "wide consumeParentHeight".
            var form = new CymeVikRouteValueDictionary(htmlAttributes);            
            // A "class" in htmlAttributes is kept and the class added here is appended to it.
            form["class"] = form.ContainsKey("class") ? form["class"] + " consumeParentHeight" : "consumeParentHeight";

            MvcForm newForm = helper.BeginForm(actionName, controllerName, method, form);
            FormModelBase model = helper.ViewData.Model as FormModelBase;
            
            if (model != null)
            {
                // Unlike BeginForm(FormMethod), the field is written for any form model, even when
                // its UrlReferrer is empty, and the request referrer is never used.
                helper.ViewContext.Writer.Write(System.Web.Mvc.Html.InputExtensions.Hidden(helper, "UrlReferrer", model.UrlReferrer));
            }

            return newForm;
        }

        /// <summary>
        /// Without form properties
        /// </summary>
        public static MvcForm BeginFormCPH(this HtmlHelper helper, FormMethod method)
        {
            // Sets only the consumeParentHeight class; this overload takes no caller attributes.
            MvcForm newForm = helper.BeginForm(null, null, null, method, new {@class = "consumeParentHeight"});
            FormModelBase model = helper.ViewData.Model as FormModelBase;

            if (model != null)
            {
                helper.ViewContext.Writer.Write(System.Web.Mvc.Html.InputExtensions.Hidden(helper, "UrlReferrer", model.UrlReferrer));
            }

            return newForm;
        }

        /// <summary>
        /// Adds the given id to the caller's attributes; unlike the other form helpers, this one
        /// writes no UrlReferrer field.
        /// </summary>
        public static MvcForm BeginSearchForm(this HtmlHelper helper, string id, FormMethod method, string actionName, string controllerName, object htmlAttributes = null)
        {
            var form = new CymeVikRouteValueDictionary(htmlAttributes);
            form.Add("id", id);

            return helper.BeginForm(actionName, controllerName, method, form);
        }

        /// <summary>
        /// Writes a script to the response stream using a script tag.
        /// </summary>
        public static MvcHtmlString Script(this HtmlHelper helper, string url, bool outputInRelease = false)
        {
            var builder = new TagBuilder("script");
            builder.Attributes["type"] = "text/javascript";
            builder.Attributes["src"] = GetUrlRelativeToView(helper, url);
            
            // TagBuilder.ToString renders separate start and end tags, which a script element
            // needs because it cannot be self-closing in HTML.
            return new MvcHtmlString(builder.ToString());
        }

        public static MvcHtmlString ScriptIfNotLoaded(this HtmlHelper helper, string url, bool outputInDebug = true)
        {
            // With outputInDebug false nothing is rendered; otherwise an inline script passes the
            // resolved URL to stx.utils.loadScript, with false as the second argument.
            if (outputInDebug == false)
            {
                return new MvcHtmlString("");
            }
            else
            {
                var builder = new TagBuilder("script");
                builder.Attributes["type"] = "text/javascript";
                builder.InnerHtml = String.Format("stx.utils.loadScript('{0}', false);", GetUrlRelativeToView(helper, url));
                
                return new MvcHtmlString(builder.ToString());
            }
        }

        /// <summary>
        /// Writes a CSS file to the response stream using a style tag
        /// </summary>
        public static MvcHtmlString Css(this HtmlHelper helper, string url)
        {
            var builder = new TagBuilder("link");
            builder.Attributes["type"] = "text/css";
            builder.Attributes["rel"] = "stylesheet";
            builder.Attributes["href"] = GetUrlRelativeToView(helper, url);

            return new MvcHtmlString(builder.ToString());
        }

        public static MvcHtmlString Submit(this HtmlHelper helper, string text, string name = "", string value = "", object htmlAttributes = null)
        {
            var attributes = new CymeVikRouteValueDictionary(htmlAttributes);
            var builder = new TagBuilder("button");

            builder.Attributes["type"] = "submit";
            builder.Attributes["value"] = value;
            // The text is inserted as HTML without encoding.
            builder.InnerHtml = text;            

            if (!string.IsNullOrEmpty(name))
            {
                // The name also becomes the id unless the caller supplied an id.
                if (!attributes.ContainsKey("id"))
                {
                    builder.Attributes["id"] = name;
                }
                builder.Attributes["name"] = name;
            }
            // MergeAttributes does not replace existing keys by default, so caller attributes
            // cannot override type, value, name or an id set above; they can only add new keys.
            builder.MergeAttributes(attributes);

            return new MvcHtmlString(builder.ToString());
        }

        public static MvcHtmlString DatePicker(this HtmlHelper helper, string name, DateTime? value, object htmlAttributes = null)
        {
            var attributes = new CymeVikRouteValueDictionary(htmlAttributes);
			
            // Ensures a class entry exists; e.g. no class gives " datepicker", and class "wide"
            // gives "wide datepicker".
            if (!attributes.ContainsKey("class")) 
                attributes["class"] = "";
				
            attributes["class"] = attributes["class"] + " datepicker";

            // The date is formatted with the current culture's short date pattern; a null date
            // passes null on to TextBox.
            object initialValueText = value == null ? null : value.Value.ToShortDateString();

            return helper.TextBox(name, initialValueText, attributes);
        }
		
        public static MvcHtmlString DatePickerFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression, object htmlAttributes = null)
        {
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);
            String htmlFieldName = ExpressionHelper.GetExpressionText(expression);
            // The unboxing cast requires the property to hold a DateTime, a DateTime? or null; any
            // other type throws InvalidCastException.
            return helper.DatePicker(htmlFieldName, (DateTime?)metadata.Model, htmlAttributes);
        }

        /// <summary>
        /// Writes the default css class for this to the HTML body tag
        /// </summary>
        public static string PageNameClass(this HtmlHelper helper)
        {
            //e.g. <body class='home-index'>
            var pageNameClass = helper.ViewContext.RouteData.Values["controller"].ToString() + "-";
            // Concatenating a missing action adds nothing, giving just "controller-".
            pageNameClass += helper.ViewContext.RouteData.Values["action"];
            return pageNameClass.ToLower();            
        }

        public static MvcHtmlString EntityListDropDown(this HtmlHelper helper
            , String name, Enum defaultValue, bool orderByValue = false, object htmlAttributes = null, 
            params object[] ignoredValues)
        {
            // Resource names are looked up by the enum's type name; each name is split as
            // "Prefix.Number", where the number is an integer value of the enum.
            string enumerationName = defaultValue.GetType().Name;

            var keyNames = ResourceNameCache.GetEntityListResourceNames(enumerationName);
            var selectItems = new List<SelectListItem>();
            int defaultIntValue = EnumUtils.ToInt(defaultValue);

            if (orderByValue)
            {
                // Sorts numerically, so "X.10" follows "X.2" instead of preceding it as plain
                // string order would.
                keyNames = keyNames.OrderBy(v => Int32.Parse(v.Split('.')[1])).ToList();
            }

            foreach (var resourceValue in keyNames)
            {
                var splitResourceValue = resourceValue.Split('.');
                string resourceValueInt = splitResourceValue[1];

                // For a name "X.2", value becomes the name of the enum member whose integer is 2,
                // and text the list-item resource for "X" and "2"; only the first two
                // dot-separated segments are read.
                string value = Enum.GetName(defaultValue.GetType(), Int32.Parse(resourceValueInt));
                string text = ResourceAccessors.ListItem.GetText(splitResourceValue[0], resourceValueInt);

                var selectItem = new SelectListItem { Value = value, Text = text };

                var resourceEnum = Enum.Parse(defaultValue.GetType(), resourceValueInt);
                // Contains compares boxed values with Equals, so ignored values must be members of
                // the same enum type; a plain int 2 does not match the member whose value is 2.
                if (ignoredValues.Contains(resourceEnum))
                {
                    continue;
                }
                
                // Selection compares the number text with the default's integer as a string, so
                // "X.2" is selected when defaultValue converts to 2.
                if (resourceValueInt == defaultIntValue.ToString())
                {
                    selectItem.Selected = true;
                }

                selectItems.Add(selectItem);
            }

            // Without orderByValue the items are sorted by translated text; with it by the number
            // after the dot in the resource name.
            if (!orderByValue)
            {
                selectItems = selectItems.OrderBy(v => v.Text).ToList();
            }

            MvcHtmlString selectList = helper.DropDownList(name, selectItems, htmlAttributes);
            

            return selectList;
        }

        public static MvcHtmlString EntityListDropDownFor<TModel, TValue>(this HtmlHelper<TModel> helper,
            Expression<Func<TModel, TValue>> expression, bool orderByValue = false, object htmlAttributes = null,
            params object[] ignoredValues)
        {
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);
            string htmlFieldName = ExpressionHelper.GetExpressionText(expression);
            // The model is cast to Enum, and its runtime type chooses the resource names, so the
            // property must hold a non-null enum value; a null value fails at GetType in
            // EntityListDropDown.
            return helper.EntityListDropDown(htmlFieldName, (Enum)metadata.Model, orderByValue, htmlAttributes, ignoredValues);
        }

        /// <summary>
        /// Indicates whether debug and testing functionality is shown; currently always true.
        /// </summary>
        public static bool IsDebug(this HtmlHelper helper)
        {
            return true;
        }

        /// <summary>
        /// Returns the ModelState entry for the key converted to destinationType; a null culture
        /// makes the conversion use the entry's own culture. Returns null when the key is absent or
        /// the entry has no value.
        /// </summary>
        internal static object GetModelStateValue2(this HtmlHelper helper, string key, Type destinationType)
        {
            ModelState modelState;
            if (helper.ViewData.ModelState.TryGetValue(key, out modelState))
            {
                if (modelState.Value != null)
                {
                    return modelState.Value.ConvertTo(destinationType, null);
                }
            }
            return null;
        }
    }
}
