/*
 * Builds SQL login details from a username, password and account type form, and returns null when
 * the password box is empty, so a blank password yields no explicit credentials.
 */
using System;
using CymeVik.Common.Core.Db;
using CymeVik.Web.UI.Core.UserControls;
using TextBox = CymeVik.Web.UI.Controls.Input.Generic.TextBox;


public class SystemConfiguration_Controls_DatabaseCredentials : BaseUserControl
{
    #region Public Methods

    public SqlLoginContext GetSqlAuthorizationContext()
    {
        if (String.IsNullOrEmpty(Password.Text)) return null;
        // The login counts as Windows only when the radio list value is exactly "Windows".
        return new SqlLoginContext(Username.Text, Password.Text, AccountType.SelectedValue == "Windows");
    }

    #endregion

    #region Controls

    protected TextBox Username;

    protected TextBox Password;

    protected System.Web.UI.WebControls.RadioButtonList AccountType;

    #endregion
}
