using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.Routing;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    /// <summary>
    /// Helpers that build URLs, links, hidden fields and drop-down lists whose parameter values are
    /// encrypted only while the EncryptParameters setting is on; with it off they emit the plain
    /// values.
    /// </summary>
    public static class EncryptionExtensions
    {
        /// <summary>
        /// Creates a URL, encrypting the parameters when parameter encryption is enabled
        /// </summary>
        public static string ActionEncrypt(this UrlHelper helper, string view, string controller, object parameters)
        {
            // The dictionary built from the anonymous object is encrypted in place, so the route
            // values below carry the encrypted strings.
            IDictionary<string, object> obj = CollectionUtils.ObjectToDictionary(parameters);

            if (ApplicationContext.CymeVikSettings.EncryptParameters)
            {
                EncryptionUtils.EncryptDictionaryModelValues(obj);
            }
            string result = helper.Action(view, controller, new RouteValueDictionary(obj));
            return result;
        }

        /// <summary>
        /// Creates an action link, encrypting the parameters when parameter encryption is enabled.
        /// </summary>
        public static MvcHtmlString ActionLinkEncrypt(this HtmlHelper helper, string linkText, string view, string controller, object parameters)
        {
            IDictionary<string, object> obj = CollectionUtils.ObjectToDictionary(parameters);
            
            if (ApplicationContext.CymeVikSettings.EncryptParameters)
            {
                EncryptionUtils.EncryptDictionaryModelValues(obj);
            }

            MvcHtmlString result = helper.ActionLink(linkText, view, controller, new RouteValueDictionary(obj), null);
            return result;
        }

        // e.g. Html.EncryptFor(model => model.EntityIndex)
        public static string EncryptFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression)
        {
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);
            String htmlFieldName = ExpressionHelper.GetExpressionText(expression);
            return helper.Encrypt(htmlFieldName, metadata.Model);
        }

        /// <summary>
        /// Encrypts a non-empty value with the whitelisted salt of the field
        /// when parameter encryption is enabled.
        /// </summary>
        public static string Encrypt(this HtmlHelper helper, string fieldName, object value)
        {
            // A null value becomes an empty string, and empty values are returned unencrypted so
            // an empty field stays empty.
            string val = value == null ? "" : value.ToString();

            if (string.IsNullOrEmpty(val) == false && ApplicationContext.CymeVikSettings.EncryptParameters)
            {
                // The salt is looked up by the html field name, so a renamed property gets a
                // different salt from the whitelist.
                string salt = EncryptedValueWhiteList.GetSalt(fieldName);
                val = EncryptionUtils.EncryptModelParameter(salt, val);
            }
            return val;
        }
        
        /// <summary>
        /// Creates a hidden encrypted field.        
        /// <input id="Pagination_StartIndex" name="Pagination.StartIndex" type="hidden" value="9AF5C570EBB89700D63DE2A454281B66">
        /// </summary>
        public static MvcHtmlString HiddenForEncrypt<TModel, TProperty>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TProperty>> expression)
        {
            string fieldName = ExpressionHelper.GetExpressionText(expression);
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);
            /* If the object is null - it will refactor wrongly below since the value of the html fieldName
             * will look like: EncryptParameters[0] causing the binding of models not to work
             * since the correct fieldName is: EncryptParameters. If EncryptParameters is null
             * and it is hidden, we don't need to use HtmlHelper.Hidden, use the correct fieldName
             * by creating the html using String.Format
             */
            string value = metadata.Model == null ? "" : metadata.Model.ToString();

            // Unlike Encrypt, a field missing from the whitelist throws here rather than being
            // encrypted with a null salt.
            if (ApplicationContext.CymeVikSettings.EncryptParameters)
            {
                string salt = EncryptedValueWhiteList.GetSalt(fieldName);

                if (salt == null)
                {
                    throw new Exception(String.Format("Field ({0}) is not in the whitelist and should not be encrypted.", fieldName));
                }
                
                value = EncryptionUtils.EncryptModelParameter(salt, value);

                //HtmlHelper.Hidden would map the metadata of the expression to the value instead of the encrypted value.
                return new MvcHtmlString(String.Format("<input id='{0}' name='{1}' type='hidden' value='{2}'/>", fieldName.Replace(".","_"), fieldName, value));
            }
            else
            {
                return helper.Hidden(fieldName, value);
            }
        }

        /// <summary>
        /// Creates an encrypted drop down list
        /// </summary>
        public static MvcHtmlString DropDownListForEncrypt<TModel, TProperty>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TProperty>> expression, IEnumerable<SelectListItem> selectListItems, object htmlAttributes = null)
        {
            string fieldName = ExpressionHelper.GetExpressionText(expression);
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);
            // The model is cleared below and restored at the end, so any exception in between
            // leaves the metadata model null.
            object origionalModel = metadata.Model;
            string value = metadata.Model == null ? "" : metadata.Model.ToString();

            //Clear out the model to prevent the default selected values from being set.
            metadata.Model = null;
            string salt = EncryptedValueWhiteList.GetSalt(fieldName);
            bool isEncryptedParameters = ApplicationContext.CymeVikSettings.EncryptParameters;
            // The current value is encrypted with the same salt as the items so the encrypted
            // strings can be compared for selection.
            value = isEncryptedParameters ? EncryptionUtils.EncryptModelParameter(salt, value) : value;

            selectListItems = new List<SelectListItem>(selectListItems);
            foreach (SelectListItem item in selectListItems)
            {
                // Each SelectListItem passed in is changed in place, so a list reused across calls
                // would be encrypted twice.
                item.Value = isEncryptedParameters ? EncryptionUtils.EncryptModelParameter(salt, item.Value) : item.Value;
                // More than one item can end up selected if several share the current value.
                if (item.Value == value)
                {
                    item.Selected = true;
                }
            }

            var route = new CymeVikRouteValueDictionary(htmlAttributes);            
            MvcHtmlString result = helper.DropDownListCustom(fieldName, selectListItems, route);

            //Put the model back in it's original state
            metadata.Model = origionalModel;

            return result;
        }

        public static MvcHtmlString RouteLinkEncrypt(this HtmlHelper helper, string linkText, string routeName, object parameters)
        {
            IDictionary<string, object> obj = CollectionUtils.ObjectToDictionary(parameters);

            if (ApplicationContext.CymeVikSettings.EncryptParameters)
            {
                EncryptionUtils.EncryptDictionaryModelValues(obj);
            }

            MvcHtmlString result = helper.RouteLink(linkText, routeName, new RouteValueDictionary(obj), null);
            return result;
        }

        /// <summary>
        /// Adds properties to the URL as parameters
        /// Adds the properties as encrypted parameters if parameter encryption is enabled
        /// </summary>
        public static string UrlEncrypt(this HtmlHelper helper, string baseUrl, object parameters)
        {
            var parameterCollection = CollectionUtils.ObjectToDictionary(parameters);

            if (ApplicationContext.CymeVikSettings.EncryptParameters)
            {
                EncryptionUtils.EncryptDictionaryModelValues(parameterCollection);
            }
            
            // Values are URL-encoded but keys are appended as they are.
            var sb = new StringBuilder();
            string separator = "&";

            //If this is the first parameter, start the query string            
            if (baseUrl.Contains("?") == false)
            {
                // A base URL with no "?" starts a query string; one that already has "?" gets
                // every pair joined with "&".
                separator = "?"; 
            }
                                         
            foreach (KeyValuePair<string, object> parameter in parameterCollection)
            {
                sb.Append(separator);
                separator = "&";

                sb.Append(parameter.Key);
                sb.Append("=");

                // A null value still writes "key=" with nothing after it.
                if (parameter.Value != null)
                {
                    sb.Append(System.Web.HttpUtility.UrlEncode(parameter.Value.ToString()));
                }
            }

            return baseUrl + sb;
        }        
    }
}
