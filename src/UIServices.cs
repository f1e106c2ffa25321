/*
 * Script-callable session endpoints. RenewSession passes the given seconds to
 * ISessionServices.UpdateExpiration for the current principal's session id, and does nothing when
 * there is no principal or session. ClearSession empties the ASP.NET session state.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.Services;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.Security;
using System.Web.UI.WebControls;
using CymeVik.Business.Projects;
using System.Web.Script.Serialization;
using System.Web.Services.Protocols;
using System.Web.Script.Services;

[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[ScriptService]
public class UIServices : System.Web.Services.WebService
{

    [WebMethod(EnableSession = true)]
    public string RenewSession(int remainingSeconds)
    {
        CymeVikPrincipal principal = CymeVikPrincipal.Current;
        if (principal?.Session != null)
        {
            ServiceLocator<ISessionServices>.Instance.UpdateExpiration(principal.Session.SessionId, remainingSeconds, null); //extend the session
        }

        // Returns null on every call, whether or not a session was found.
        return null;
    }

    [WebMethod(EnableSession = true)]
    public void ClearSession()
    {
        Session.Clear();
    }
}
