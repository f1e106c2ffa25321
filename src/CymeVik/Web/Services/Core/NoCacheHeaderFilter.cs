using System.Net.Http.Headers;
using System.Web.Http.Filters;

namespace CymeVik.Web.Services.Core
{
    /// <summary>
    /// Used to persist that a resource should not allow browser caching.
    /// </summary>
    /// <remarks>
    /// We have seen an instance in IE11 while developing CymeVik where it was caching an ETag aggressively causing
    /// data to not reflect updated information reliably.
    /// </remarks>
    public class NoCacheHeaderFilter : ActionFilterAttribute
    {
        /// <summary>
        /// The default ActionFilterAttribute implementation
        /// </summary>
        public override void OnActionExecuted(HttpActionExecutedContext context)
        {
            // The filter leaves the response untouched when there is no response or no headers to
            // change.
            if (context?.Response?.Headers == null)
            {
                return;
            }

            EntityTagHeaderValue etag = context.Response.Headers.ETag;
            // Responses that carry an ETag keep their caching headers; only the others are marked
            // as not cacheable.
            if (etag?.Tag == null)
            {
                // Any existing Cache-Control header is removed first, so the values are replaced
                // instead of being appended.
                context.Response.Headers.Remove("Cache-Control");
                context.Response.Headers.Add("Cache-Control", "no-cache, no-store, must-revalidate, pre-check=0, post-check=0, max-age=0, s-maxage=0, private");
            }
        }
    }
}
