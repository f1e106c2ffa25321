using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
  /// <summary>
  /// Class for User Preference data access
  /// </summary>
  public static class UserPreferenceDAO
  {
    /// <summary>
    /// Populates a <code>UserPreferenceValue</code> instance with data in the database using the specified key
    /// </summary>
    /// <param name="customerId">Customer Id</param>
    /// <param name="userId">User Id</param>
    /// <param name="component">The component the preference refers to</param>
    /// <param name="name">The key for the user preference</param>
    /// <returns>The User Preference value instance</returns>
    public static UserPreferenceValue Get(int customerId, int userId, string component, string name)
    {
      // The select procedure is called with the given component and name; only the first returned
      // row is used, and any further matches are ignored.
      var command = GetSelectCommand(customerId, userId, component, name);

      using (var context = new Core.SqlContext())
      {

        context.InitializeCommand(command);

        using (var rdr = command.ExecuteReader())
        {
          // No matching row returns null rather than an empty value, so callers must check for
          // null.
          if (rdr.Read())
          {
            var id = rdr.GetInt32(rdr.GetOrdinal("UserPreferenceId"));
            var value = rdr.GetString(rdr.GetOrdinal("Value"));

            var preference = new UserPreferenceValue(id, customerId, userId, component, name, value);
            // The instance is freshly built from stored values, so clearing the dirty flag keeps a
            // later Update from writing it straight back.
            preference.ResetIsDirtyFlag();

            return preference;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Retrieves preferences without a component by customer, user, and name. The result is keyed
    /// by the name of each preference.
    /// </summary>
    /// <param name="customerId">Customer to match against</param>
    /// <param name="userId">User to match against</param>
    /// <param name="name">The name of the preferences to load</param>
    /// <returns>A dictionary of organization user preferences</returns>
    public static IDictionary<string,UserPreferenceValue> GetDictionary(int customerId, int userId, string name)
    {
      var dict = new Dictionary<string, UserPreferenceValue>();

      // A null component is passed to the select, and rows that come back with a component are
      // filtered out below.
      var command = GetSelectCommand(customerId, userId, null, name);
      using (var context = new Core.SqlContext())
      {
        context.InitializeCommand(command);

        using (var rdr = command.ExecuteReader())
        {
          var idIndex = rdr.GetOrdinal("UserPreferenceId");
          var nameIndex = rdr.GetOrdinal("Name");
          var componentIndex = rdr.GetOrdinal("Component");
          var valueIndex = rdr.GetOrdinal("Value");

          while (rdr.Read())
          {
            var id = rdr.GetInt32(idIndex);
            var preferenceName = rdr.GetString(nameIndex);
            // A database NULL component is read as null, which is the only case kept by the check
            // that follows.
            var preferenceComponent = rdr.IsDBNull(componentIndex) ? null : rdr.GetString(componentIndex);
            var preferenceValue = rdr.GetString(valueIndex);

            if (preferenceComponent == null)
            {
              var preference = new UserPreferenceValue(id, customerId, userId, preferenceComponent, preferenceName, preferenceValue);
              preference.ResetIsDirtyFlag();

              // The indexer assigns rather than adds, so a duplicate name keeps the last row read
              // instead of throwing.
              dict[preferenceName] = preference;
            }
          }
        }
      }

      return dict;
    }

    /// <summary>
    /// Retrieves a list of user preferences
    /// </summary>
    /// <param name="customerId">Customer id for the preferences</param>
    /// <param name="userId">User id for the preferences</param>
    /// <param name="component">The component to match; passing in null will match all components</param>
    /// <param name="name">The name of the preferences to load; passing in "%" will match all names</param>
    /// <returns>A list of user preferences</returns>
    public static IList<UserPreferenceValue> GetList(int customerId, int userId, string component, string name)
    {
      var list = new List<UserPreferenceValue>();

      var command = GetSelectCommand(customerId, userId, component, name);
      using (var context = new Core.SqlContext())
      {
        context.InitializeCommand(command);

        using (var rdr = command.ExecuteReader())
        {
          var idIndex = rdr.GetOrdinal("UserPreferenceId");
          var nameIndex = rdr.GetOrdinal("Name");
          var componentIndex = rdr.GetOrdinal("Component");
          var valueIndex = rdr.GetOrdinal("Value");

          while (rdr.Read())
          {
            var id = rdr.GetInt32(idIndex);
            var preferenceName = rdr.GetString(nameIndex);
            // Unlike GetDictionary, rows with any component are kept, so the result may hold
            // several entries with the same name.
            var preferenceComponent = rdr.IsDBNull(componentIndex) ? null : rdr.GetString(componentIndex);
            var preferenceValue = rdr.GetString(valueIndex);
  
            var preference = new UserPreferenceValue(id, customerId, userId, preferenceComponent, preferenceName, preferenceValue);
            preference.ResetIsDirtyFlag();

            list.Add(preference);
          }
        }
      }

      return list;
    }

    /// <summary>
    /// Updates the state of the specified <code>UserPreference</code> instance in the database
    /// </summary>
    /// <param name="obj">Instance to update</param>
    public static void Update(UserPreferenceValue obj)
    {
      var connection = Core.SqlConnectionFactory.Instance.Connection;
      var command = CreatePersistCommand(connection);

      connection.Open();
      try
      {
        // Nothing is written unless ShouldPersist is true, but the dirty flag is reset either way.
        if (obj.ShouldPersist)
        {
          Persist(command, obj);
        }

        obj.ResetIsDirtyFlag();
      }
      finally
      {
        // The connection is closed in finally so a failed write does not leave it open.
        connection.Close();
      }
    }

    public static void UpdateData(ICollection<UserPreferenceValue> userPreferences)
    {
      // This query is deferred and is evaluated again by Any and by the loop below, each time
      // reading ShouldPersist afresh.
      var dirtyPreferences = userPreferences.Where(p => p.ShouldPersist);

      // Returning early avoids opening a connection when no preference needs writing.
      if (!dirtyPreferences.Any())
      {
        // no work to do ...
        return;
      }

      var connection = Core.SqlConnectionFactory.Instance.Connection;
      var command = CreatePersistCommand(connection);

      connection.Open();
      try
      {
        foreach (var preference in dirtyPreferences)
        {
          // ShouldPersist is checked again because the filtered sequence is re-evaluated while the
          // loop runs.
          if (preference.ShouldPersist)
          {
            Persist(command, preference);
          }

          preference.ResetIsDirtyFlag();
        }
      }
      finally
      {
        connection.Close();
      }
    }

    /// <summary>
    /// One command is reused for every preference, so each call must set every parameter before it
    /// executes.
    /// </summary>
    private static void Persist(SqlCommand command, UserPreferenceValue preference)
    {
      try
      {
        SetParameterValue(command, "@UserPreferenceId", preference.UserPreferenceId);
        SetParameterValue(command, "@CustomerId", preference.CustomerId);
        SetParameterValue(command, "@UserId", preference.UserId);
        SetParameterValue(command, "@Component", preference.Component);
        SetParameterValue(command, "@Name", preference.Name);
        SetParameterValue(command, "@Value", preference.Value);

        command.ExecuteNonQuery();

        // UserPreferenceId is an input and output parameter; after the call it holds the id the
        // procedure set, or DBNull.
        var val = command.Parameters["@UserPreferenceId"].Value;
        if (val == DBNull.Value)
        {
          // A DBNull id is stored as null on the preference.
          preference.UserPreferenceId = null;
        }
        else
        {
          preference.UserPreferenceId = (int) val;
        }
      }
      catch (SqlException ex)
      {
        // Only a duplicate key error may be handled or ignored here; the preference id is then
        // left unchanged.
        Core.SqlUtil.HandleOrIgnoreSqlException(ex, SqlErrorNumber.DuplicateKey);
      }
    }

    private static void SetParameterValue(SqlCommand command, string parameterName, object value)
    {
      // A null argument becomes DBNull.Value because ADO.NET skips a parameter whose value is
      // null.
      command.Parameters[parameterName].Value = value ?? (object)DBNull.Value;
    }

    private static SqlCommand CreatePersistCommand(SqlConnection connection)
    {
      var cmd = Core.SqlUtil.CreateSqlCommand("dbo.UserPreferenceInsertUpdateDelete");
      // The true flag marks this parameter as output so Persist can read back the id.
      cmd.Parameters.Add(Core.SqlUtil.CreateIntParam("UserPreferenceId", true));
      cmd.Parameters.Add(Core.SqlUtil.CreateIntParam("CustomerId", false));
      cmd.Parameters.Add(Core.SqlUtil.CreateIntParam("UserId", false));
      // The varchar sizes 80, 255 and 1024 set the parameter lengths, so longer values may be cut
      // or rejected.
      cmd.Parameters.Add(Core.SqlUtil.CreateVarcharParam("Component", 80, false));
      cmd.Parameters.Add(Core.SqlUtil.CreateVarcharParam("Name", 255, false));
      cmd.Parameters.Add(Core.SqlUtil.CreateVarcharParam("Value", 1024, false));

      cmd.Connection = connection;
      return cmd;
    }

    private static SqlCommand GetSelectCommand(int customerId, int userId, string component, string name)
    {
      // No connection is set on this command; the SqlContext supplies it through
      // InitializeCommand.
      var cmd = Core.SqlUtil.CreateSqlCommand("dbo.UserPreferenceOldSelect");
      cmd.Parameters.Add(Core.SqlUtil.CreateIntParam("CustomerId", customerId, false));
      cmd.Parameters.Add(Core.SqlUtil.CreateIntParam("UserId", userId, false));
      cmd.Parameters.Add(Core.SqlUtil.CreateVarcharParam("Component", 80, component, false));
      cmd.Parameters.Add(Core.SqlUtil.CreateVarcharParam("Name", 255, name, false));

      return cmd;
    }
  }
}
