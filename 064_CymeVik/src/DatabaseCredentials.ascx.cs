/*
 * Builds a SQL login context from the entered username and password, marking it as Windows
 * authentication when the selected account type is "Windows".
 */
using CymeVik.Common.Core.Db;
using CymeVik.Web.UI.Core.UserControls;

/// <summary>
/// Summary description for SystemConfiguration_Controls_DatabaseCredentials
/// </summary>
public partial class SystemConfiguration_Controls_DatabaseCredentials : BaseUserControl
{
    public SqlLoginContext GetSqlAuthorizationContext()
    {
        // An empty password yields null, even when a username is filled in.
        if(string.IsNullOrEmpty(Password.Text))
        {
            return null;
        }

        return new SqlLoginContext(Username.Text, Password.Text, AccountType.SelectedValue == "Windows");
    }
}
