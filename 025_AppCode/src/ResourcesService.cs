/*
 * Script-callable web method that returns a global resource string for a resource class, key and
 * culture name. The language is passed to CultureInfo, so an unknown culture name throws rather
 * than falling back.
 */
using System.Web;
using System.Web.UI;
using System.Web.Services;
using System.Globalization;
using System.Web.UI.WebControls;
using CymeVik.Business.Projects;
using CymeVik.Common.Core.Pagination;
using System.Web.Script.Serialization;
using System.Web.Services.Protocols;
using System.Web.Script.Services;

[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[ScriptService]
public class ResourcesService : System.Web.Services.WebService
{
    [WebMethod]
    public string GetResource(string className, string resourceName, string language)
    {
        return (string)HttpContext.GetGlobalResourceObject(className, resourceName, new CultureInfo(language)); 
    }
    
}
