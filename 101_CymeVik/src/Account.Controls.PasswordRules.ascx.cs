/*
 * Keeps four password-policy numbers for this user control in view state, so values set once
 * survive postbacks. Each getter unboxes the stored object to int, so reading a value that was
 * never set throws instead of returning a default.
 */
using System.Web.UI;

public partial class Account_Controls_PasswordRules : UserControl
{

    public int FailedLoginAttemptsAllowed
    {
        get
        {
            return (int)ViewState["FailedLoginAttemptsAllowed"];
        }
        set
        {
            ViewState["FailedLoginAttemptsAllowed"] = value;
        }
    }


    public int MinimumPasswordLength
    {
        get
        {
            return (int)ViewState["MinimumPasswordLength"];
        }
        set
        {
            ViewState["MinimumPasswordLength"] = value;
        }
    }
    public int DaysPasswordIsValid
    {
        get
        {
            return (int)ViewState["DaysPasswordIsValid"];
        }
        set
        {
            ViewState["DaysPasswordIsValid"] = value;
        }
    }
    public int PasswordNonRepeatCount
    {
        get
        {
            return (int)ViewState["PasswordNonRepeatCount"];
        }
        set
        {
            ViewState["PasswordNonRepeatCount"] = value;
        }
    }
}
