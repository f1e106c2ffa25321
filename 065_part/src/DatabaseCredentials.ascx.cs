/*
 * Turns the credentials typed on the SystemConfiguration page into a SqlAuthorizationContext for
 * database work run with those rights.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Db;
using CymeVik.Web.UI.Controls.Standard;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using Panel = CymeVik.Web.UI.Controls.Standard.Panel;
using System.Web.Configuration;
using CymeVik.Web.UI.Core;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Web;
using CymeVik.Web.UI.Core.Batch;
using ConnectionStringSettings = System.Configuration.ConnectionStringSettings;
using Table = CymeVik.Web.UI.Controls.Layout.Table;
using TableCell = System.Web.UI.WebControls.TableCell;
using TableRow = System.Web.UI.WebControls.TableRow;

/// <summary>
/// User control for common code between controls on the SystemConfiguration page.
/// </summary>
public partial class SystemConfiguration_Controls_DatabaseCredentials : BaseUserControl
{
	/// <summary>
	/// Returns null when no password was typed, so callers fall back to whatever default security
	/// they use for a null context. Otherwise the AccountType choice "Windows" marks the
	/// credentials as a Windows account, and any other value marks them as a SQL login.
	/// </summary>
	public SqlAuthorizationContext GetSqlAuthorizationContext ()
	{
		if (String.IsNullOrEmpty (Password.Text))
			return null;

		return new SqlAuthorizationContext (Username.Text, Password.Text, AccountType.SelectedValue == "Windows");
	}
}
