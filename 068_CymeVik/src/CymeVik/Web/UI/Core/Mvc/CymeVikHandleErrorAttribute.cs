/*
 * Exception filter that, for requests sent with the header STX-IsAjaxRequest set to "True", logs
 * the exception, marks it handled and writes a JSON error body; other requests pass through
 * untouched because the base handler is never called.
 */
using System;
using System.Web;
using System.Web.Mvc;
using CymeVik.Web.UI.Utils;
using NLog;

namespace CymeVik.Web.UI.Core.Mvc {
  public class CymeVikHandleErrorAttribute : HandleErrorAttribute {
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public override void OnException(ExceptionContext filterContext) {

      if (filterContext.HttpContext.Request.Headers["STX-IsAjaxRequest"] == "True") {
        filterContext.ExceptionHandled = true;

        Exception e = filterContext.Exception;
        var hEx = e as HandledException;
        HttpResponseBase response = filterContext.HttpContext.Response;

        Logger.FatalException("Unhandled Exception", e);

        // Status 901 signals an unexpected error and 902 a HandledException; only a
        // HandledException's own message reaches the client, and stackTrace is always empty.
        response.StatusCode = 901;
        if (hEx != null) {
          response.StatusCode = 902;
        }

        var message = new {
          message = hEx != null ? e.Message : "An unexpected error occurred.",
          stackTrace = string.Empty
        };

        response.Write(JsonUtilsOld.CreateJson(message));
      }
    }
  }
}
