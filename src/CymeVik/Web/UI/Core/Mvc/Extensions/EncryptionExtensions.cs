/*
 * Produces encrypted forms of outgoing values for URLs, links, hidden inputs and dropdown options,
 * so that posted-back values can be decrypted with the field salts CymeVikModelBinder looks up in
 * EncryptedValueWhiteList. Every helper checks
 * ApplicationContext.CymeVikSettings.EncryptParameters at call time. When it is off, the helpers
 * emit plain values through the same path. Link and URL helpers turn an anonymous parameter object
 * into a dictionary and encrypt it in place with EncryptDictionaryModelValues. Field helpers take
 * the field name from the lambda expression and encrypt with that name's salt. That name must
 * match the name the binder derives on post-back for the same salt to apply.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.Routing;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Config;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    using HtmlHelper = System.Web.Mvc.HtmlHelper; // the MVC helper, not CymeVik.Web.UI.Core.HtmlHelper of the enclosing namespace
    public static class EncryptionExtensions
    {
        public static string ActionEncrypt(this UrlHelper helper, string view, string controller, object parameters)
        {
            // Values are encrypted in place inside this dictionary before it is copied into the
            // RouteValueDictionary, so the generated URL holds only the encrypted forms.
            IDictionary<string, object> dict = CollectionUtils.ObjectToDictionary(parameters);
            if (ApplicationContext.CymeVikSettings.EncryptParameters)
            {
                EncryptionUtils.EncryptDictionaryModelValues(dict);
            }

            return helper.Action(view, controller, new RouteValueDictionary(dict));
        }

        public static MvcHtmlString ActionLinkEncrypt(this HtmlHelper helper, string linkText, string view, string controller, object parameters)
        {
            IDictionary<string, object> dict = CollectionUtils.ObjectToDictionary(parameters);
            if (ApplicationContext.CymeVikSettings.EncryptParameters)
            {
                EncryptionUtils.EncryptDictionaryModelValues(dict);
            }

            return System.Web.Mvc.Html.LinkExtensions.ActionLink(helper, linkText, view, controller, new RouteValueDictionary(dict), null);
        }

        /// <summary>
        /// The expression text, such as Address.City for x =&gt; x.Address.City, is the whitelist
        /// key, and the current model value is what gets encrypted.
        /// </summary>
        public static string EncryptFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression)
        {
            var metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);
            var name = ExpressionHelper.GetExpressionText(expression);
            return Encrypt(helper, name, metadata.Model);
        }

        public static string Encrypt(this HtmlHelper helper, string fieldName, object value)
        {
            // Null and empty values come back as an empty string without encryption, so an empty
            // field round-trips as empty.
            string stringValue = value == null ? "" : value.ToString();
            if (!string.IsNullOrEmpty(stringValue) && ApplicationContext.CymeVikSettings.EncryptParameters)
            {
                stringValue = EncryptionUtils.EncryptModelParameter(EncryptedValueWhiteList.GetSalt(fieldName), stringValue, null);
            }

            return stringValue;
        }

        public static MvcHtmlString HiddenForEncrypt<TModel, TProperty>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TProperty>> expression)
        {
            var name = ExpressionHelper.GetExpressionText(expression); 
            var metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);
            // A null model becomes an empty string, which, unlike in Encrypt, is still passed to
            // the encryptor.
            string stringValue = metadata.Model == null ? "" : metadata.Model.ToString();

            if (ApplicationContext.CymeVikSettings.EncryptParameters)
            {
                var salt = EncryptedValueWhiteList.GetSalt(name);
                // A field missing from the whitelist fails here rather than producing a value the
                // binder would leave undecrypted.
                if (salt == null)
                {
                    throw new Exception(string.Format("Field ({0}) is not in the whitelist and should not be encrypted.", name));
                }

                // The id replaces dots with underscores, so Order.Id gives id Order_Id and name
                // Order.Id, matching how MVC names nested fields.
                stringValue = EncryptionUtils.EncryptModelParameter(salt, stringValue, null);

                //Can't use BuildHidden because it removes the value.
                return new MvcHtmlString(string.Format("<input id='{0}' name='{1}' type='hidden' value='{2}'/>", name.Replace(".", "_"), name, stringValue));
            }

            // With encryption off, the standard hidden helper renders the plain string value.
            return InputExtensions.Hidden(helper, name, stringValue);
        }

        /// <summary>
        /// If metadataModel is set we read the value of it and try to select the item after encrypting it.
        /// </summary>
        public static MvcHtmlString DropDownListForEncrypt<TModel,TProperty>(this HtmlHelper<TModel> helper, Expression<Func<TModel,TProperty>> expression, IEnumerable<SelectListItem> selectListItems, object htmlAttributes = null)
        {
            var name = ExpressionHelper.GetExpressionText(expression);

            var metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);
            var originalModelObject = metadata.Model;
            // The original value is captured before the model is cleared, so it can still mark the
            // selected option.
            var originalModelValue = metadata.Model == null ? "" : metadata.Model.ToString();

            //We want to actually reset the dropdown to the first value not use the passed model.  This way we can 
            //better handle the unencrypted values issue in the re-post.
            metadata.Model = null;

            var salt = EncryptedValueWhiteList.GetSalt(name);
            var encryptParameters = ApplicationContext.CymeVikSettings.EncryptParameters;

            //Encrypt our original model reference.
            originalModelValue = encryptParameters ? EncryptionUtils.EncryptModelParameter(salt, originalModelValue, null) : originalModelValue; 
            
            //Encrypt all the select list items
            selectListItems = new List<SelectListItem>(selectListItems);
            // An option is selected by comparing encrypted strings, so a match needs equal text
            // under the same salt to encrypt to equal output. The copied list holds the caller's
            // SelectListItem objects, so their Value is replaced on the originals too.
            foreach (var item in selectListItems)
            {
                item.Value = encryptParameters ? EncryptionUtils.EncryptModelParameter(salt, item.Value, null) : item.Value;

                //If this item is selected, mark it that way.
                if (item.Value == originalModelValue)
                {
                    item.Selected = true;
                }
            }

            //Set any HtmlAttributes
            CymeVikRouteValueDictionary html = new CymeVikRouteValueDictionary(htmlAttributes);

            // Rendered while metadata.Model is null, so the selection comes from the items marked
            // above rather than from the model value.
            var result = SelectExtensions.DropDownListCustom(helper, name, selectListItems, html);

            //Restore the original model values
            metadata.Model = originalModelObject;

            return result;
        }

        public static MvcHtmlString RouteLinkEncrypt(this HtmlHelper helper, string linkText, string routeName ,object parameters)
        {
            IDictionary<string, object> dict = CollectionUtils.ObjectToDictionary(parameters);
            if (ApplicationContext.CymeVikSettings.EncryptParameters)
            {
                EncryptionUtils.EncryptDictionaryModelValues(dict);
            }

            return System.Web.Mvc.Html.LinkExtensions.RouteLink(helper, linkText, routeName, new RouteValueDictionary(dict), null);
        } 

        /// <summary>
        /// Builds the query string by hand. The first pair is joined with ? unless baseUrl already
        /// has one, and the rest with &amp;. Values are URL-encoded but keys are not, and a null
        /// value leaves an empty pair. For example, "/list" with {page = 2} gives "/list?page="
        /// followed by the encoded, possibly encrypted, 2. With no parameters, baseUrl comes back
        /// unchanged.
        /// </summary>
        public static string UrlEncrypt(this HtmlHelper helper, string baseUrl, object parameters)
        {
            IDictionary<string, object> dict = CollectionUtils.ObjectToDictionary(parameters);
            if (ApplicationContext.CymeVikSettings.EncryptParameters)
            {
                EncryptionUtils.EncryptDictionaryModelValues(dict);
            }

            var sb = new StringBuilder();
            var joinerChar = "&";
            if (!baseUrl.Contains("?"))
            {
                joinerChar = "?";
            }


            foreach (var valuePair in dict)
            {
                sb.Append(joinerChar);
                joinerChar = "&";
                sb.Append(valuePair.Key);
                sb.Append("=");
                if (valuePair.Value != null)
                {
                    sb.Append(HttpUtility.UrlEncode(valuePair.Value.ToString()));
                }
            }

            return baseUrl + sb;
        }
    }
}
