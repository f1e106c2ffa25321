using System.Web.Mvc;
using System.Web.Mvc.Ajax;
using System.Web.Mvc.Html;
using System.Web.Routing;
using CymeVik.Web.UI.Core.Mvc;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    // ReSharper disable ClassNeverInstantiated.Global
    /// <summary>
    /// Class used to make ajax search dialogs even easier to implement using MVC.
    /// </summary>
    public static class AjaxExtensions
    {
        /// <summary>
        /// The result of this method should be used with a using statement as so:
        /// using (Ajax.BeginSearchForm("myModalForm", "myModal", "Index", "MyController", null))
        ///{
        ///   <div class="searchBoxHeader">
        ///   Search Name, Email, and Section Code:
        ///   </div>
        ///   <div class="spacer"></div>
        ///   <div class="textleft spacer">
        ///     @Html.TextBoxFor(x => x.Name)
        ///     @Html.TextBoxFor(x => x.Email)
        ///     @Html.TextBoxFor(x => x.SectionCode)
        ///   </div>
        ///   <div class="spacer">
        ///     <div class="fRight">
        ///       <input type="submit" value="Search" />
        ///     </div>
        ///   </div>
        ///}
        ///
        /// This method returns a form which is set to perform a GET, img-spinner loader, 
        /// replace all elements in the target div, and calls stx_search_failure() on failure.
        /// </summary>
        public static MvcForm BeginSearchForm(this AjaxHelper helper, string id, string updateTargetId, string actionName, string controllerName, object ajaxOptions = null, object htmlAttributes = null)
        {
            // Caller options are applied first, so AddIfMissing below only fills defaults the
            // caller left out.
            var RouteValueDictionaryDefaultAjaxOptions = new CymeVikRouteValueDictionary(ajaxOptions);
            var htmlDict = new CymeVikRouteValueDictionary(htmlAttributes);

            RouteValueDictionaryDefaultAjaxOptions.AddIfMissing("LoadingElementId", "waitingIndicatorPanel");
            RouteValueDictionaryDefaultAjaxOptions.AddIfMissing("HttpMethod", "GET");
            RouteValueDictionaryDefaultAjaxOptions.AddIfMissing("OnFailure", "stx_search_failure");

            // Options not given and not defaulted read as null, leaving those callbacks unset.
            var mvcAjaxOptions = new AjaxOptions
            {
                InsertionMode = InsertionMode.Replace,
                HttpMethod = (string)RouteValueDictionaryDefaultAjaxOptions["HttpMethod"],
                OnFailure = (string)RouteValueDictionaryDefaultAjaxOptions["OnFailure"],
                OnComplete = (string)RouteValueDictionaryDefaultAjaxOptions["OnComplete"],
                LoadingElementId = (string)RouteValueDictionaryDefaultAjaxOptions["LoadingElementId"],
                OnSuccess = (string)RouteValueDictionaryDefaultAjaxOptions["OnSuccess"],
                UpdateTargetId = updateTargetId
            };

            //Have to add id this way because the ajax helper doesn't define this as an option.
            htmlDict.Add("id", id);

            // Route values are null, so only action and controller shape the URL.
            return System.Web.Mvc.Ajax.AjaxExtensions.BeginForm(helper, actionName, controllerName, (RouteValueDictionary)null, mvcAjaxOptions, htmlDict);
        }
    }
}
