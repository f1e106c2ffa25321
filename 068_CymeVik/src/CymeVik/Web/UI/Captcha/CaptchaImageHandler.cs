using System;
using System.Web;
using System.Drawing.Imaging;

namespace Cymevik.Web.UI.Captcha
{
    /// <summary>
    /// Serves a cached captcha as a GIF, looked up by its "guid" query id. It leaves the cache
    /// entry in place, so the image can be reloaded until the post is validated.
    /// </summary>
    public class CaptchaImageHandler : IHttpHandler
    {
        public bool IsReusable
        {
            // Reusable because the handler keeps no per-request state in fields.
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            string guid = context.Request.QueryString["guid"];
            CaptchaImage image = CaptchaImage.GetCachedCaptcha(guid);

            // test that there was an id and it matched an existing captcha in the cache
            if (String.IsNullOrEmpty(guid) || image == null)
            {
                // Unknown or expired ids get a 404 with no image body.
                context.Response.StatusCode = 404;
                context.Response.StatusDescription = "Not Found";
                context.ApplicationInstance.CompleteRequest();
                return;
            }
            
            // The bitmap is disposed as soon as it is written to the output stream.
            using (System.Drawing.Bitmap bitmap = image.RenderImage())
            {
                // write the data to the response.
                bitmap.Save(context.Response.OutputStream, ImageFormat.Gif);
            }

            // it is generally NOT a good idea to remove this from the cache unless the final page the user goes to requires clicking on the image directly (or via js)
            // we remove it from the cache explictly from the attribute

            context.Response.ContentType = "image/gif";
            context.Response.StatusCode = 200;
            context.Response.StatusDescription = "OK";
            context.ApplicationInstance.CompleteRequest();
        }
    }
}
