/*
 * Builds an Ajax search form that replaces the content of updateTargetId with the response,
 * filling in a loading indicator, GET and a failure callback unless the caller's ajaxOptions
 * object names its own.
 */
using System;
using System.Web.Mvc;
using System.Web.Mvc.Ajax;
using System.Web.Mvc.Html;
using System.Web.Routing;
using CymeVik.Web.UI.Models.Service;
using CymeVik.Web.UI.Models.Manage;
using System.Web.Mvc.Async;

namespace CymeVik.Web.UI.Core.Mvc.Extensions {
  public static class AjaxExtensions {
    public static MvcForm BeginSearchForm(this AjaxHelper helper, string id, string updateTargetId, string actionName,
                                          string controllerName, object ajaxOptions = null,
                                          object htmlAttributes = null) {
      // The public properties of each anonymous object become dictionary entries; a null object
      // gives an empty dictionary.
      var ajaxOptionsDictionary = new CymeVikRouteValueDictionary(ajaxOptions);
      var htmlAttributesDictionary = new CymeVikRouteValueDictionary(htmlAttributes);

      ajaxOptionsDictionary.AddIfMissing("LoadingElementId", "waitingIndicatorPanel");
      ajaxOptionsDictionary.AddIfMissing("HttpMethod", "GET");
      ajaxOptionsDictionary.AddIfMissing("OnFailure", "stx_search_failure");

      // Missing keys read as null through the indexer, so OnComplete and OnSuccess stay unset
      // unless supplied; other keys in ajaxOptions are ignored and InsertionMode is always
      // Replace.
      var options = new AjaxOptions {
                                      InsertionMode = InsertionMode.Replace,
                                      HttpMethod = (string)ajaxOptionsDictionary["HttpMethod"],
                                      OnFailure = (string)ajaxOptionsDictionary["OnFailure"],
                                      OnComplete = (string)ajaxOptionsDictionary["OnComplete"],
                                      LoadingElementId = (string)ajaxOptionsDictionary["LoadingElementId"],
                                      OnSuccess = (string)ajaxOptionsDictionary["OnSuccess"],
                                      UpdateTargetId = updateTargetId
                                    };

      // Add throws if htmlAttributes already has an id, compared case-insensitively, so the id
      // must come through the id parameter.
      htmlAttributesDictionary.Add("id", id);

      return System.Web.Mvc.Ajax.AjaxExtensions.BeginForm(helper, actionName, controllerName, (RouteValueDictionary)null, options, htmlAttributesDictionary);
    }
  }
}
