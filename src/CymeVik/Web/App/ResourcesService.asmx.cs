/*
 * Script-callable service that returns a global resource string for a resource class and key, in
 * the culture named by the language argument (for example "fr-FR").
 */
using System.Globalization;
using System.Web;
using System.Web.Services;

namespace CymeVik.Web.App
{

	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
	[System.Web.Script.Services.ScriptService]
	public class ResourcesService : WebService
	{
		[WebMethod]
		public string GetResource(string className, string resourceName, string language)
		{
			// An unrecognised culture name makes the CultureInfo constructor throw.
			return (string)HttpContext.GetGlobalResourceObject(className, resourceName, new CultureInfo(language));
		}
	}
}
