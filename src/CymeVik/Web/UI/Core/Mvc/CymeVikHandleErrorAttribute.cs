using System;
using System.Web.Mvc;
using NLog;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core.Mvc
{
    // ReSharper disable ClassNeverInstantiated.Global
    public class CymeVikHandleErrorAttribute : HandleErrorAttribute
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Non-ajax requests fall through untouched, so MVC's normal error handling still applies
        /// to them.
        /// </summary>
        public override void OnException(ExceptionContext filterContext)
        {
            //If it's an ajax request, then send back a json error.
            if (filterContext.HttpContext.Request.Headers["STX-IsAjaxRequest"] == "True")
            {
                //Indicate we handled the exception and prevent MVC from generating it's default error message
                filterContext.ExceptionHandled = true;

                //Get the exception and the response.
                var e = filterContext.Exception;
                var httpResponse = filterContext.HttpContext.Response;

                //Log the error.
                Logger.FatalException("Unhandled Exception", e);

                //Set the default error code on the response
                httpResponse.StatusCode = 901;

                //Cast into a handled exception. If it's a handled exception, we should set a different error code.
                var handledException = e as HandledException;
                // 902 marks a HandledException, whose message is always shown; any other exception
                // keeps 901.
                if (handledException != null)
                {
                    httpResponse.StatusCode = 902;
                }

                //Write the exception info to the response. Full details are only included when custom errors are disabled.
                var showDetails = !filterContext.HttpContext.IsCustomErrorEnabled;
                // With custom errors on, an unhandled exception yields only a generic message and
                // a null stack trace.
                var exception = new
                                    {
                                        Message = (handledException != null || showDetails) ? e.Message : "An unexpected error occurred.",
                                        StackTrace = showDetails ? e.StackTrace : null
                                    };

                var r = JsonUtilsOld.CreateJson(exception);
                httpResponse.Write(r);
            }
        }
    }
}
