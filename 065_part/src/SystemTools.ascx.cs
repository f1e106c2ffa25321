/*
 * Handles the system tools buttons. Deleting the database runs under credentials taken from the
 * Username, Password and AccountType fields, then restarts the application. The web service mode
 * is switched to HTTP, HTTPS or both. DatabaseLogin reports which login the configured connection
 * string uses.
 */
using System;
using System.Security.Principal;
using System.Web.Configuration;
using System.Web.UI.WebControls;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Db;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Layout;
using CymeVik.Web.UI.Controls.Standard;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Core.Batch;
using Panel = CymeVik.Web.UI.Controls.Standard.Panel;

/// <summary>
/// System tools.
/// </summary>
public partial class SystemConfiguration_ControlsSystemTools: BaseUserControl {
	/// <summary>
	/// Drop failures become page validation errors instead of exceptions. The restart and rebind
	/// below run whether or not the drop succeeded.
	/// </summary>
	protected void DeleteDatabaseButton_Click (object sender, EventArgs e) {
		SqlAuthorizationContext context = GetSqlAuthorizationContext ();	
		SqlExecutor executor = new SqlExecutor ();

		try {
			executor.SetSecurity (context);
			executor.DropDatabase ();
		}
		catch (Exception exception) {
			Page.Validators.Add (FailedValidation.CreateExplicit (exception.Message));
		}
		finally {
			// Runs on success and failure alike, so the executor leaves no security context set
			// after this handler.
			executor.UnsetSecurity ();
		}

		ApplicationContext.RestartApplication ();
		ReDataBind ();
	}

	private SqlServerConnectionStringManager _connectionStringManager;
	/// <summary>
	/// Uses the User Id from the stored connection string when it has one. Otherwise it falls back
	/// to the name of the Windows identity the current thread runs as.
	/// </summary>
	public string DatabaseLogin {
		get {
			if (ConnectionStringManager.UserId != null)
				return ConnectionStringManager.UserId;

			return WindowsIdentity.GetCurrent ().Name;
		}
	}
	/// <summary>
	/// Parses the stored connection string once per control instance and reuses the manager for
	/// later reads.
	/// </summary>
	protected SqlServerConnectionStringManager ConnectionStringManager {
		get {
			if (_connectionStringManager == null)
				_connectionStringManager = new SqlServerConnectionStringManager (ApplicationContext.CymeVikSettings.DbConnectionString);

			return _connectionStringManager;
		}
	}

	private SqlAuthorizationContext GetSqlAuthorizationContext ()
	{
		// An empty password yields a null context rather than credentials with a blank password.
		if (String.IsNullOrEmpty (Password.Text))
			return null;

		return new SqlAuthorizationContext (Username.Text, Password.Text, AccountType.SelectedValue == "Windows");
	}

	protected void ConfigureHttp_Click(object sender, EventArgs e)	{		
		WebConfigUtils.SetServiceType (WebApplicationSecurityMode.HTTP);
	}

	protected void ConfigureHttps_Click(object sender, EventArgs e) {			
		WebConfigUtils.SetServiceType (WebApplicationSecurityMode.HTTPS);
	}

	protected void ConfigureBoth_Click(object sender, EventArgs e) {			
		WebConfigUtils.SetServiceType (WebApplicationSecurityMode.BOTH);
	}
}
