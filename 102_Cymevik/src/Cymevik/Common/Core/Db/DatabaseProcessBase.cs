/*
 * Shared driver for the database creation and patch processes. Run optionally switches the
 * connection string to explicit SQL or Windows credentials, impersonating for the latter. It then
 * builds Executor and calls the subclass's Process, and restores the original connection string
 * afterwards. Exceptions are reported through the Error event rather than rethrown. Completed is
 * raised at the end of each Run. GrantCymeVikExecutorRole gives the role to the account the
 * application normally connects as, which is worked out from the connection string in place before
 * the switch.
 */
using System;
using System.Data.SqlClient;
using System.Security.Principal;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Common.Core.Db
{
  public abstract class DatabaseProcessBase
  {
    /// <summary>
    /// Captured in SetSecurity before impersonation starts, so it holds the process account rather
    /// than the impersonated one.
    /// </summary>
    private string AspNetProcessUsername;
    private ImpersonationHelper _impersonationHelper;
    /// <summary>
    /// Set only when a LoginContext is given. It lets the role grant and UnsetSecurity see the
    /// pre-switch connection string.
    /// </summary>
    private string _originalConnectionString;

    protected string ConnectionString { get; private set; }
    protected SqlExecutor Executor { get; private set; }
    private SqlLoginContext LoginContext { get; set; }
    protected IDatabaseConfigurationStatus ConfigurationStatus { get; private set; }

    public event EventHandler<SqlScriptProcessorEventArgs> Completed;
    public event EventHandler<SqlScriptProcessorEventArgs> Error;
    public event EventHandler<SqlScriptProcessorEventArgs> ItemProcessed;

    protected abstract void Process();

    public void Run()
    {
      try
      {
        SetSecurity();
        // Built after SetSecurity so that subclass calls through Executor use the switched
        // credentials.
        Executor = new SqlExecutor(ConnectionString);

        try
        {
          Process();
        }
        catch (Exception ex)
        {
          // Catching here lets UnsetSecurity still run after a failure inside Process.
          OnError(this, new SqlScriptProcessorEventArgs(ex));
        }

        UnsetSecurity();
      }
      catch (Exception ex)
      {
        OnError(this, new SqlScriptProcessorEventArgs(ex));
      }

      try
      {
        // Reached whether or not errors were reported, so subscribers always get a completion
        // notice from Run.
        OnCompleted(this, new SqlScriptProcessorEventArgs(new SqlScriptProcessorAction(SqlAction.Create, SqlObjectType.Database, "Complete")));
      }
      catch (Exception ex)
      {
        OnError(this, new SqlScriptProcessorEventArgs(ex));
      }
    }

    protected DatabaseProcessBase(string connectionString, SqlLoginContext loginContext, IDatabaseConfigurationStatus configurationStatus)
    {
      ConfigurationStatus = configurationStatus;
      ConnectionString = connectionString;
      LoginContext = loginContext;
    }

    /// <summary>
    /// Creates a database user for the application's normal login and adds it to cymevik_executor.
    /// It then reports the grant as a processed item.
    /// </summary>
    protected void GrantCymeVikExecutorRole()
    {
      var userName = GetDatabaseConnectionUsername();
      Executor.CreateDatabaseUser(userName);
      Executor.GrantRole(userName, "cymevik_executor");

      OnItemProcessed(this,
        new SqlScriptProcessorEventArgs(new SqlScriptProcessorAction(SqlAction.Grant, SqlObjectType.Role, "cymevik_executor",
          "Granted cymevik_executor to user " + userName)));
    }

    private void OnCompleted(object sender, SqlScriptProcessorEventArgs eventArgs)
    {
      if (Completed != null)
      {
        Completed(sender, eventArgs);
      }
    }

    protected void OnItemProcessed(object sender, SqlScriptProcessorEventArgs eventArgs)
    {
      if (ItemProcessed != null)
      {
        ItemProcessed(sender, eventArgs);
      }
    }

    private string GetDatabaseConnectionUsername()
    {
      // Reads the original string when one was saved, so the grant targets the usual application
      // login and not the LoginContext credentials. With integrated security it uses the
      // pre-impersonation process name, or the current identity if no LoginContext was given.
      var builder = new SqlConnectionStringBuilder(_originalConnectionString ?? ConnectionString);
      return builder.IntegratedSecurity ? (AspNetProcessUsername ?? WindowsIdentity.GetCurrent().Name) : builder.UserID;
    }

    /// <summary>
    /// When LoginContext is null, nothing changes and the supplied connection string is used as is.
    /// </summary>
    private void SetSecurity()
    {
      if (LoginContext == null)
      {
        return;
      }

      _originalConnectionString = ConnectionString;
      var builder = new SqlConnectionStringBuilder(ConnectionString);
      AspNetProcessUsername = WindowsIdentity.GetCurrent().Name;

      if (LoginContext.IsWindowsCredentials)
      {
        _impersonationHelper = new ImpersonationHelper(LoginContext.Username, LoginContext.Password);
        var error = _impersonationHelper.ImpersonateLocalAdministrator();
        if (error != null)
        {
          // Impersonation failure stops Run here, before Process is called.
          throw new WebApiException(error);
        }

        // Windows credentials are applied through impersonation, so the SQL user and password are
        // cleared and integrated security is switched on.
        builder.UserID = "";
        builder.Password = "";
        builder.IntegratedSecurity = true;
      }
      else
      {
        builder.UserID = LoginContext.Username;
        builder.Password = LoginContext.Password;
        builder.IntegratedSecurity = false;
      }

      ConnectionString = builder.ConnectionString;
    }

    private void UnsetSecurity()
    {
      if (LoginContext == null)
      {
        return;
      }

      // Puts back the string saved in SetSecurity before impersonation is undone.
      ConnectionString = _originalConnectionString;

      if (_impersonationHelper != null)
      {
        _impersonationHelper.Unimpersonate();
      }
    }

    /// <summary>
    /// Subscribers are optional; with none attached, errors are silently dropped.
    /// </summary>
    protected void OnError(object sender, SqlScriptProcessorEventArgs eventArgs)
    {
      if (Error != null)
      {
        Error(sender, eventArgs);
      }
    }
  }
}
