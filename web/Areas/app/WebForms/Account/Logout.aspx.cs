/*
 * Logs out on load and sends the browser to the login page; the Profile and ApplicationInstance
 * accessors are typed casts over the context's values.
 */
using System;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Resources;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;

public partial class Account_Logout : System.Web.UI.Page
{
    #region Event Handlers
    protected void Page_Load(Object sender, EventArgs e) 
        {
        // Unlike the other account pages' logout calls, this one passes true.
        SecurityUtils.PerformLogout(true);
        PageLinks.Account.Login.UrlCreator().Redirect();
        }
    #endregion

    #region ASP.net Components
    protected new System.Web.Profile.DefaultProfile Profile
        {
        get { return ((System.Web.Profile.DefaultProfile)(Context.Profile)); }
        }
    protected new ASP.global_asax ApplicationInstance
        {
        get { return ((ASP.global_asax)(Context.ApplicationInstance)); }
        }
    #endregion
    }
