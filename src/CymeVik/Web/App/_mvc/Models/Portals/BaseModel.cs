/*
 * Base view model that stores where the request came from as ReturnUrl, for pages that need a way
 * back.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;
using CymeVik.Business.Config;
using CymeVik.Business.Encounters;
using CymeVik.Business.Subjects;

namespace CymeVik.Web.App._mvc.Models.Portals
{
    public class BaseModel
    {
        public string ReturnUrl{ get; set; }

        public BaseModel()
        {
        }

        public BaseModel(HttpRequestBase request)
        {
            // Starts as an empty string rather than null, so a request without a referrer still
            // yields a usable value.
            ReturnUrl = "";
            if (request.UrlReferrer != null)
            {
                ReturnUrl = request.UrlReferrer.ToString();
            }
        }
    }
}
