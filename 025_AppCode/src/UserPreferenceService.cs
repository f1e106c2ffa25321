/*
 * Script-callable web service. Its one method stores a string preference under the given name on
 * the current session manager's user preference object, with session state enabled for the call.
 */
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using System.Web.Services.Protocols;
using CymeVik.Business.Preferences;
using CymeVik.Core.Entities;
using CymeVik.Web.UI.Core;

[WebService( Namespace = "http://tempuri.org/" )]
[WebServiceBinding( ConformsTo = WsiProfiles.BasicProfile1_1 )]
[ScriptService]
public class UserPreferenceService : WebService
{
  [WebMethod( EnableSession = true )]
  public void SetPreference(string name, string value)
  {
    var userPreference = ContextManager.Current.SessionManager.UserPreference;
    userPreference.SetValue<string>( name, value);
  }
}
