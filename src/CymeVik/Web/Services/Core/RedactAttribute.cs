/*
 * Action filter that passes an action's object result through the redactor type named on the
 * attribute and puts the returned value back into the response.
 */
using System;
using System.Web.Http.Filters;
using static CymeVik.Common.Core.Loggers;

namespace CymeVik.Web.Services.Core
{
    public class RedactAttribute : ActionFilterAttribute
    {
        private readonly IRedactor Redactor;

        public RedactAttribute(Type redactor)
        {
            // The redactor is built once per attribute instance through its parameterless
            // constructor; a type that does not implement IRedactor fails this cast.
            Redactor = (IRedactor)redactor.Assembly.CreateInstance(redactor.FullName);
        }

        public override void OnActionExecuted(HttpActionExecutedContext context)
        {
            // No response, as when the action threw, leaves nothing to redact.
            if (context.Response == null)
            {
                return;
            }
            var content = context.Response.Content as System.Net.Http.ObjectContent;
            if (content != null)
            {
                content.Value = Redactor.Redact(context, content.Value);
                return;
            }
            // Any content that is not ObjectContent, including no content, is an error here.
            throw new Exception("Unable to redact object because there was no content in the request");
        }
    }
}
