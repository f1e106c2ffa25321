/*
 * Script-callable service that stores one named preference value for the user of the current
 * session through the session manager.
 */
using System.Web;
using System.Web.Script.Services;
using System.Web.Services;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.App
{
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
	[System.Web.Script.Services.ScriptService]
	public class UserPreferenceService : WebService
	{
		[WebMethod(EnableSession = true)]
		public void SetPreference(string name, string value)
		{
			ContextManager.Current.SessionManager.UserPreference.SetValue(name, value);
		}
	}
}
