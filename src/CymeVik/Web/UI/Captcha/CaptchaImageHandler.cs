/*
 * Serves the image for a cached captcha. The guid query parameter selects the captcha, which is
 * rendered into the response body; a 404 is returned when the guid is empty or no captcha comes
 * back for it.
 */
using System.Drawing.Imaging;
using System.Web;

namespace Cymevik.Web.UI.Captcha
{
    public class CaptchaImageHandler : IHttpHandler
    {
        /// <summary>
        /// Returns true because the handler keeps no per-request fields, so ASP.NET may reuse one
        /// instance.
        /// </summary>
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            // retrieve the captcha object back from cache from the guid
            var guid = context.Request.QueryString["guid"];
            var captcha = CaptchaImage.GetCachedCaptcha(guid);

            // verify captcha
            if (string.IsNullOrEmpty(guid) || captcha == null)
            {
                context.Response.StatusCode = 404;
                context.Response.StatusDescription = "Not Found";
                // Ends the request here so the later pipeline events do not run.
                context.ApplicationInstance.CompleteRequest();
                return;
            }

            // render the image
            using (var image = captcha.RenderImage())
                image.Save(context.Response.OutputStream, ImageFormat.Gif);

            // output the image
            context.Response.ContentType = "image/png";
            context.Response.StatusCode = 200;
            context.Response.StatusDescription = "OK";
            context.ApplicationInstance.CompleteRequest();
        }
    }
}
