/*
 * Holds four password policy numbers in ViewState so that they persist across postbacks for the
 * control to show. It has no logic beyond reading and writing these values.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Profile;
using CymeVik.Common.Core;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.Standard;

/// <summary>
/// Codefile for /_Page_Controls_UserAccount/Controls/PasswordRules.ascx
/// This module is a UserControl for displying password rules information
/// </summary> 
public class Account_Controls_PasswordRules : System.Web.UI.UserControl
{
    #region Properties
    public int FailedLoginAttemptsAllowed
    {
        // Each value must be assigned before it is read: a missing ViewState entry is null, and
        // casting null to int throws a NullReferenceException.
        get { return (int)ViewState["FailedLoginAttemptsAllowed"]; }
        set { ViewState["FailedLoginAttemptsAllowed"] = value; }
    }

    public int MinimumPasswordLength
    {
        get { return (int)ViewState["MinimumPasswordLength"]; }
        set { ViewState["MinimumPasswordLength"] = value; }
    }

    public int DaysPasswordIsValid
    {
        get { return (int)ViewState["DaysPasswordIsValid"]; }
        set { ViewState["DaysPasswordIsValid"] = value; }
    }

    public int PasswordNonRepeatCount
    {
        get { return (int)ViewState["PasswordNonRepeatCount"]; }
        set { ViewState["PasswordNonRepeatCount"] = value; }
    }

    #endregion
}
