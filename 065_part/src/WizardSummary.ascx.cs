/*
 * Runs the setup steps listed on the configuration summary. Most button handlers do one step and
 * then refresh ApplicationContext.ConfigurationStatus and rebind, so the summary shows the new
 * state. Steps that need operating-system rights run impersonated with the typed Username and
 * Password. Database steps use a SqlAuthorizationContext built from the same fields. Creating or
 * patching the database is handed to the BatchProcessManager singleton, and RefreshButton_Click
 * polls that singleton, writing its progress into ProgressPanel until processing finishes.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Db;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Standard;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Core.Batch;
using Table = CymeVik.Web.UI.Controls.Layout.Table;
using CymeVik.Web.UI.Controls.Input.DateTimeControls;
using CymeVik.Web.UI.Controls.Layout;
using Panel = CymeVik.Web.UI.Controls.Standard.Panel;
using System.IO;
using System.Web;
using CymeVik.Common.Core.Logging;
using Label = CymeVik.Web.UI.Controls.Standard.Label;
using CymeVik.Web.UI.Core.Interfaces;

/// <summary>
/// Summary of system configuration status.
/// </summary>
public partial class SystemConfiguration_Controls_WizardSummary: BaseUserControl {
	protected IConfigurationStatus ConfigurationStatus { get { return ApplicationContext.ConfigurationStatus; } }
	protected IDatabaseConfigurationStatus DatabaseConfigurationStatus { get { return ApplicationContext.ConfigurationStatus.DatabaseConfigurationStatus; } }
	/// <summary>
	/// Checks the configured path as it is now, on each read, rather than using a cached status
	/// flag.
	/// </summary>
	protected bool DoesLogDirectoryExist { get { string directory = ApplicationContext.CymeVikSettings.LogDirectory; return Directory.Exists (directory); } }

	/// <summary>
	/// Starts the create in the background and returns at once. The registered startTimer() runs on
	/// page load to begin the client-side progress cycle that RefreshButton_Click keeps alive.
	/// </summary>
	protected void CreateDatabaseButton_Click(object sender, EventArgs e) {		
		SqlAuthorizationContext context = GetSqlAuthorizationContext ();
		BatchProcessManager.Instance.StartDatabaseCreate (context);				
		ExecuteJavascript ("pageLoad", "startTimer();");
	}

	protected void CreateLogDirectoryButton_Click(object sender, EventArgs e) {		
		// Impersonate returns null on success and an error message otherwise. That message is
		// shown as a validation error and the directory is not touched.
		ImpersonationHelper impersonationHelper = new ImpersonationHelper (Username.Text, Password.Text);			
		string validationResult = impersonationHelper.Impersonate ();
		if (validationResult == null) {				
			string directory = ApplicationContext.CymeVikSettings.LogDirectory;
			try {
				Directory.CreateDirectory (directory);
			}
			finally {
				// Unimpersonate runs even if CreateDirectory throws.
				impersonationHelper.Unimpersonate ();
			}
			// The status is refreshed only after impersonation has ended, so the check runs as the
			// application's own identity.
			ApplicationContext.ConfigurationStatus.Refresh ();
			ReDataBind ();
		}
		else 
			Page.Validators.Add (FailedValidation.CreateExplicit (validationResult));
	}

	/// <summary>
	/// Creates a database user for the executor's login and adds it to the cymevik_executor role.
	/// Any failure in either step is reported as a validation error, and the status refresh below
	/// still runs.
	/// </summary>
	protected void GrantDatabasePermissionButton_Click(object sender, EventArgs e) {	
		SqlAuthorizationContext context = GetSqlAuthorizationContext ();
		SqlExecutor executor = new SqlExecutor ();

		try {
			executor.SetSecurity (context);
			executor.CreateDatabaseUser (executor.LoginName);
			executor.GrantRole (executor.LoginName, "cymevik_executor");
		}
		catch (Exception exception) {
			Page.Validators.Add (FailedValidation.CreateExplicit (exception.Message));
		}
		finally {
			executor.UnsetSecurity ();
		}

		ApplicationContext.ConfigurationStatus.Refresh ();
		ReDataBind ();
	}

	protected void GrantFilePermissionsButton_Click(object sender, EventArgs e) {	
		// Captured before impersonating, so the grants below name the application's own account
		// while the impersonated user, who presumably has the rights, changes the ACLs.
		WindowsIdentity identity = WindowsIdentity.GetCurrent ();
		
		// Impersonate the appropriate account.
		ImpersonationHelper impersonationHelper = new ImpersonationHelper(Username.Text, Password.Text);			
		string validationResult = impersonationHelper.Impersonate ();
		if (validationResult == null) {			
			try {
			// Perform the directory operation
			if (!ApplicationContext.ConfigurationStatus.LogDirectoryWritable)
				FileUtils.GrantFileSecurity (identity, ApplicationContext.CymeVikSettings.LogDirectory, FileSystemRights.FullControl, AccessControlType.Allow);		

			// Each target gets FullControl only when ConfigurationStatus reports it unwritable.
			// Targets that are already writable are left as they are.
			if (!ApplicationContext.ConfigurationStatus.CymeVikConfigWritable)
				FileUtils.GrantFileSecurity (identity, ApplicationContext.ConfigurationStatus.CymeVikConfigurationFile, FileSystemRights.FullControl, AccessControlType.Allow);
			
			if (!ApplicationContext.ConfigurationStatus.TempDirectoryWritable)
				FileUtils.GrantFileSecurity (identity, ApplicationContext.CymeVikSettings.TempDirectory, FileSystemRights.FullControl, AccessControlType.Allow);
			
			if (!ApplicationContext.ConfigurationStatus.WebConfigWritable) {
				// MapPath resolves the application-relative web.config to a physical path, which
				// the ACL call needs.
				string webConfig = HttpContext.Current.Server.MapPath ("~/web.config");			
				FileUtils.GrantFileSecurity (identity, webConfig, FileSystemRights.FullControl, AccessControlType.Allow);
			}			
			}
			finally {
				impersonationHelper.Unimpersonate ();
			}
			ApplicationContext.ConfigurationStatus.Refresh ();
			ReDataBind ();
		}
		else 
			Page.Validators.Add (FailedValidation.CreateExplicit (validationResult));
	}

	/// <summary>
	/// Does the same as CreateDatabaseButton_Click: both start StartDatabaseCreate with the typed
	/// credentials.
	/// </summary>
	protected void InitializeDatabaseButton_Click(object sender, EventArgs e) {
		SqlAuthorizationContext context = GetSqlAuthorizationContext ();
		BatchProcessManager.Instance.StartDatabaseCreate (context);		
		ExecuteJavascript ("pageLoad", "startTimer();");
	}

	protected void PatchDatabaseButton_Click(object sender, EventArgs e) {
		SqlAuthorizationContext context = GetSqlAuthorizationContext ();
		BatchProcessManager.Instance.StartDatabasePatch (context);		
		ExecuteJavascript ("pageLoad", "startTimer();");
	}

	protected void RefreshButton_Click(object sender, EventArgs e) {
		BatchProcessManager instance = BatchProcessManager.Instance;
		// Everything is read under a lock on the shared manager instance, so Actions,
		// IsFinishedProcessing and Error are taken together.
		lock (instance) {
			if (instance.Actions == null)
				return;

			// AddAt(0, …) puts each entry at the top, so the newest message shows first. For
			// example, actions A then B give B, br, A, br, and a finished batch adds "Finished."
			// above them.
			foreach (SqlScriptProcessorAction processorAction in instance.Actions) {
				ProgressPanel.Controls.AddAt (0, new LiteralControl ("<br>"));								
				ProgressPanel.Controls.AddAt(0, new LiteralControl (FormatMessage (processorAction)));
			}

			// The timer is restarted only while processing continues, so polling stops once the
			// batch is done.
			if (!instance.IsFinishedProcessing)
				ExecuteJavascript ("pageLoad", "startTimer();");
			else {
				ProgressPanel.Controls.AddAt(0, new LiteralControl ("<br>"));								
				ProgressPanel.Controls.AddAt(0, new LiteralControl ("Finished."));
			}

			if (instance.Error != null) {
				Page.Validators.Add (FailedValidation.CreateExplicit (instance.Error.Message));
				// Clearing the error after showing it keeps later refreshes from reporting it
				// again.
				instance.ClearError ();
			}
		}

		ReDataBind ();
	}

	private string FormatMessage(SqlScriptProcessorAction action) {
		string result = "";
		// Every handled action prints its verb, object type and name. Any SqlAction not listed
		// here yields an empty message.
		switch (action.SqlAction) {
			case SqlAction.Started:
				result = String.Format ("Started {0} {1}", action.ObjectType, action.Name);
				break;
			case SqlAction.Created:
				result = String.Format ("Created {0} {1}", action.ObjectType, action.Name);
				break;
			case SqlAction.Executed:
				result = String.Format ("Executed {0} {1}", action.ObjectType, action.Name);
				break;
			case SqlAction.Granted:
				result = String.Format ("Granted {0} {1}", action.ObjectType, action.Name);
				break;
			case SqlAction.Skipped:
				result = String.Format ("Skipped {0} {1}", action.ObjectType, action.Name);
				break;
		}

		return result;
	}

	/// <summary>
	/// Unlike the credentials helper on the other controls, this always builds a context, even when
	/// the password is blank.
	/// </summary>
	private SqlAuthorizationContext GetSqlAuthorizationContext() {
		return new SqlAuthorizationContext (Username.Text, Password.Text, AccountType.SelectedValue == "Windows");
	}

	protected void TestSmtpServer_Click(object sender, EventArgs e) {
		SmtpConfig smtpConfig = ApplicationContext.CymeVikSettings.SmtpConfig;
		// Stores the test result on the SMTP settings and saves them, so the summary's SMTP status
		// survives beyond this request.
		smtpConfig.AreSettingsValid = smtpConfig.TestSettings ();
		ApplicationContext.CymeVikSettings.Save ();
		ConfigurationStatus.Refresh ();
		ReDataBind ();
	}

	protected void GrantExecutorRoleButton_Click(object sender, EventArgs e) {
		SqlAuthorizationContext context = GetSqlAuthorizationContext ();
		SqlExecutor executor = new SqlExecutor ();
		// The login name comes from parsing the executor's connection string, not from
		// executor.LoginName as in GrantDatabasePermissionButton_Click.
		SqlServerConnectionStringManager connectionManager = new SqlServerConnectionStringManager(executor.ConnectionString);
		executor.SetSecurity (context);
		executor.CreateDatabaseUser (connectionManager.LoginName );
		executor.GrantRole (connectionManager.LoginName , "cymevik_executor");
		ApplicationContext.ConfigurationStatus.Refresh ();
		ReDataBind ();
	}

	protected void RegisterMimeTypesButton_Click(object sender, EventArgs e) {
		// Impersonate the appropriate account.
		ImpersonationHelper impersonationHelper = new ImpersonationHelper (Username.Text, Password.Text);			
		string validationResult = impersonationHelper.Impersonate ();
		if (validationResult == null) {
			try {
				// Each extension is registered only if it is not already, so pressing the button
				// again does nothing more.
				IisUtils.AddIfNotRegistered (".xap", "application/x-silverlight-app");
				IisUtils.AddIfNotRegistered (".xaml", "application/xaml+xml");
				IisUtils.AddIfNotRegistered (".xbap", "application/x-ms-xbap");
			}
			finally {
				impersonationHelper.Unimpersonate ();
			}
			ApplicationContext.ConfigurationStatus.Refresh ();
			ReDataBind ();
		}
		else 
			Page.Validators.Add (FailedValidation.CreateExplicit (validationResult));
	}

	protected void CreateDatabaseLoginButton_Click(object sender, EventArgs e) {	
		SqlAuthorizationContext context = GetSqlAuthorizationContext ();
		SqlExecutor executor = new SqlExecutor ();
		SqlServerConnectionStringManager connectionManager = new SqlServerConnectionStringManager(executor.ConnectionString);
		// The login created is the one named in the application's connection string, while the
		// typed credentials supply the rights to create it.
		string loginName = connectionManager.LoginName;
		executor.SetSecurity (context);
		executor.CreateDatabaseLogin (loginName);
		
		ApplicationContext.ConfigurationStatus.Refresh ();
		ReDataBind ();
	}
}
