/*
 * Action filter that lets a response value redact itself: when the ObjectContent value implements
 * IRedactor, its Redact result replaces the value.
 */
using System.Web.Http.Filters;

namespace CymeVik.Web.Services.Core
{
    public class RedactionFilter : ActionFilterAttribute
    {
        public override void OnActionExecuted(HttpActionExecutedContext context)
        {
            if (context.Response == null || context.Response.Content == null)
                return;

            // Responses with non-object content, or whose value is not a redactor, pass through
            // unchanged, unlike RedactAttribute, which throws.
            var content = context.Response.Content as System.Net.Http.ObjectContent;
            if (content != null)
            {
                var redactor = content.Value as IRedactor;
                if (redactor != null)
                {
                    content.Value = redactor.Redact(context, content.Value);
                }
            }
        }
    }
}
