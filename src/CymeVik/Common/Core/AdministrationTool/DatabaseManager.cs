/*
 * Builds, patches and inspects a SQL Server database for the application, and reads and edits
 * customer rows through stored procedures. A DatabaseManager holds the connection string, the
 * target database name and a DatabaseUtils instance that runs every command. Progress and failures
 * go out through the OnMessage, OnError and OnComplete events, or to the console when no handler
 * is attached. CreateDatabase drives full setup in a fixed order: refuse or drop an existing
 * database, create it, run the DDL file split on GO lines, load the stored procedures file split
 * on a header marker, load system data, create the executor role, then grant the configured login
 * access. Server info messages are relayed as progress messages unless suppressed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.AdministrationTool
{
    /// <summary>
    /// Signature of OnComplete, raised at the end of CreateDatabase and PatchDatabase even after a
    /// reported failure, and by the Load methods only when they are asked to and finish without
    /// throwing.
    /// </summary>
    public delegate void DatabaseEventComplete();
    /// <summary>
    /// The bool an OnError handler returns is read only when CreateDatabase finds an existing
    /// database with overwriting off: true drops and recreates it, false stops. Every other error
    /// report ignores it.
    /// </summary>
    public delegate bool DatabaseError(DatabaseManagerError error, string message);
    public delegate void DatabaseMessage(string message);

    public class DatabaseManager
    {
        #region Members and Constants

        /// <summary>
        /// These EXEC strings call procedures inside the target database, which is why
        /// CreateDatabase runs them only after the stored procedures file has been loaded.
        /// </summary>
        public const string CMD_ADD_SYSTEM_DATA              = "EXEC AddSystemData";
        public const string CMD_CREATE_EXECUTOR_ROLE         = "EXEC CreateExecutorRole";
        public const string CMD_GRANT_USER_ACCESS            = "EXEC CreateExecutorRole";
        /// <summary>
        /// Templates with {0} or {1} are filled by WriteMessage or WriteError through
        /// String.Format.
        /// </summary>
        public const string ERROR_DATABASE_EXIST             = "Database ({0}) already exist.";
        public const string MSG_ADD_SYSTEM_DATA              = "Loading system data.";
        public const string MSG_CREATING_OBJECT              = "Creating {0} {1}.";
        public const string MSG_CREATING_DATABASE            = "Creating database: {0}.";
        public const string MSG_CREATING_CYMEVIKROLE       = "Creating cymevik_executor role.";
        public const string MSG_DROPPING_DATABASE            = "Dropping database: {0}.";
        public const string MSG_EXECUTING                    = "Executing {0}.";
        public const string MSG_INVALID_CREDENTIALS          = "Invalid credentials.  Could not login to the database.";
        public const string MSG_LOADING_STORED_PROCEDURES    = "Loading stored procedures.";
        public const string MSG_LOADING_STORED_PROCEDURE     = "Loading stored procedure: {0}.";
        public const string MSG_MUST_HAVE_SYSADMIN_ROLE      = "User must have the 'sysadmin' server role.";
        public const string MSG_PARSING_DDL                  = "Parsing DDL.";
        public const string MSG_PARSING_STORED_PROCEDURES    = "Parsing stored procedures.";
        public const string MSG_READING_DDL_FILE             = "Reading DDL file: {0}.";
        public const string MSG_READING_PATCH_FILE           = "Reading patch file: {0}.";
        public const string MSG_READING_STORED_PROCEDURE_FILE= "Reading stored procedure file: {0}.";
        public const string MSG_UPDATING_OBJECT              = "Updating {0} {1}";
        public const string CYMEVIK_EXECUTOR_ROLE          = "cymevik_executor";

        /// <summary>
        /// Defaults come from CymeVikFilePaths; set the matching properties before calling LoadDdl,
        /// LoadStoredProcedures or PatchDatabase to use other files.
        /// </summary>
        private string                 _ddlFile              = CymeVikFilePaths.DdlFile;
        private string                 _patchFile            = CymeVikFilePaths.PatchFile;
        private string                 _storedProceduresFile = CymeVikFilePaths.StoredProceduresFile;

        /// <summary>
        /// Group 1 is the first word (the action), group 2 the object kind, group 3 the object
        /// name, which may hold dots and quotes. For "CREATE TABLE dbo.Users (Id int" the groups
        /// are CREATE, TABLE and dbo.Users.
        /// </summary>
        private const string REGEX_ENTRY_PATTERN             = @"\s*(?<1>.+?)\s(?<2>[a-zA-Z0-9._]+?)\s(?<3>[a-zA-Z0-9._']+)[\s\w\b(,]+";
        /// <summary>
        /// Captures a procedure name from a marker comment, so "-- SP: UserSelect.sp" yields
        /// UserSelect.
        /// </summary>
        private const string REGEX_STORED_PROCEDURE_PATTERN  = @"-- SP: (?<1>.*?)\.sp";
        /// <summary>
        /// The header includes CRLF, so a procedures file saved with bare LF line endings is not
        /// split and goes through as a single chunk.
        /// </summary>
        private const string STORED_PROCEDURE_HEADER         = "-- BEGIN STORED PROCEDURE\r\n";
        /// <summary>
        /// Stripped case-insensitively from object names in DescribeQuery, so dbo.Users is reported
        /// as Users.
        /// </summary>
        private const string TABLE_OWNER_PREFIX              = "DBO.";

        private string _connectionString;
        private LoginCredentials _databaseCredentials;
        private string _databaseName;
        private DatabaseUtils _databaseUtils;
        private string _directory;
        /// <summary>
        /// Passed unchanged to DatabaseUtils.CreateDatabase along with _directory.
        /// </summary>
        private int _initialSize;
        private bool _overwriteDatabase;
        private bool _suppressInfoMessages = false;
        #endregion // Members and Constants

        #region Events

        public event DatabaseMessage OnMessage;
        public event DatabaseError OnError;
        public event DatabaseEventComplete OnComplete;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the database utilities.
        /// </summary>
        protected DatabaseUtils DatabaseUtils
        {
            // Protected so subclasses can run raw commands on the same connection settings and
            // timeout.
            get { return _databaseUtils; }
        }

        /// <summary>
        /// Gets the connection string.
        /// </summary>
        public string ConnectionString
        {
            get { return _connectionString;  }
        }

        /// <summary>
        /// Gets the login credentials.
        /// </summary>
        public LoginCredentials DatabaseCredentials
        {
            get { return _databaseCredentials; }
        }

        /// <summary>
        /// Gets or sets the name of the database.
        /// </summary>
        /// <value>The name of the database.</value>
        public string DatabaseName
        {
            get { return _databaseName; }
            set { _databaseName = value; }
        }

        /// <summary>
        /// Gets or sets the ddl file.
        /// </summary>
        /// <value>The ddl file.</value>
        public string DdlFile
        {
            get { return _ddlFile; }
            set { _ddlFile = value; }
        }

        /// <summary>
        /// Gets or sets the directory.
        /// </summary>
        /// <value>The directory.</value>
        public string Directory
        {
            get { return _directory; }
            set { _directory = value; }
        }

        /// <summary>
        /// Gets or sets the initial size.
        /// </summary>
        /// <value>The initial size.</value>
        public int InitialSize
        {
            get { return _initialSize; }
            set { _initialSize = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [overwrite database].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [overwrite database]; otherwise, <c>false</c>.
        /// </value>
        public bool OverwriteDatabase
        {
            get { return _overwriteDatabase; }
            set { _overwriteDatabase = value; }
        }

        /// <summary>
        /// Gets or sets the patch file.
        /// </summary>
        /// <value>The patch file.</value>
        public string PatchFile
        {
            get { return _patchFile; }
            set { _patchFile = value; }
        }

        /// <summary>
        /// Gets or sets the stored procedures file.
        /// </summary>
        /// <value>The stored procedures file.</value>
        public string StoredProceduresFile
        {
            get { return _storedProceduresFile; }
            set { _storedProceduresFile = value; }
        }

        /// <summary>
        /// Gets or sets the suppress info messages.
        /// </summary>
        /// <value>The suppress info messages.</value>
        public bool SuppressInfoMessages
        {
            get { return _suppressInfoMessages; }
            set { _suppressInfoMessages = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves credentials, directory and initial size unset, so this form suits queries and
        /// customer work; the setup steps of CreateDatabase read DatabaseCredentials and need the
        /// other constructor.
        /// </summary>
        public DatabaseManager(string connectionString, string databaseName, int commandTimeout)
        {
            _connectionString = connectionString;
            _databaseName = databaseName;
            _databaseUtils = new DatabaseUtils(connectionString, commandTimeout);
            // Routes server info messages raised during commands into OnMessage through
            // DatabaseUtils_InfoMessage.
            _databaseUtils.InfoMessage += new SqlInfoMessageEventHandler(DatabaseUtils_InfoMessage);
        }

        public DatabaseManager(LoginCredentials databaseCredentials, string connectionString, string databaseName, string directory, int initialSize, int commandTimeout)
        {
            _databaseCredentials = databaseCredentials;
            _connectionString = connectionString;
            _databaseName = databaseName;
            _databaseUtils = new DatabaseUtils(connectionString, commandTimeout);
            _databaseUtils.InfoMessage += new SqlInfoMessageEventHandler(DatabaseUtils_InfoMessage);
            _directory = directory;
            _initialSize = initialSize;
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Turns one DDL statement into a progress line. "CREATE TABLE dbo.Users (Id int" fills
        /// MSG_CREATING_OBJECT with the proper-cased kind and Users. If the pattern does not match,
        /// all three groups are empty strings and the default branch formats those.
        /// </summary>
        public static string DescribeQuery(string query)
        {
            Match m = Regex.Match(query, REGEX_ENTRY_PATTERN, RegexOptions.IgnoreCase);

            string action = m.Groups[1].Value;
            string entity = m.Groups[2].Value;
            string entityName = m.Groups[3].Value;
            // Only the owner prefix is removed, so a name with another schema prefix is shown as
            // written.
            if (entityName.ToUpper().StartsWith(TABLE_OWNER_PREFIX))
                entityName = entityName.Substring(TABLE_OWNER_PREFIX.Length);
            switch (action.ToUpper())
            {
                case "CREATE":
                    return String.Format(MSG_CREATING_OBJECT, StringUtils.ProperCase(entity), entityName);
                case "UPDATE":
                    return String.Format(MSG_UPDATING_OBJECT, StringUtils.ProperCase(entity), entityName);
                // For EXEC statements group 2 holds the procedure name, so only that is reported.
                case "EXEC":
                    return String.Format(MSG_EXECUTING, entity);
                default:
                    return String.Format(StringUtils.ProperCase(action) + " {0} {1}", StringUtils.ProperCase(entity), entityName);
            }
        }
        /// <summary>
        /// Reports whether a server can be reached with these credentials. Per the codes noted
        /// below, 233 and 4060 also count as success. Any other SqlException gives false, and
        /// exceptions of other types are not caught and reach the caller.
        /// </summary>
        public static bool CanLogin(string connectionString, int timeoutSeconds)
        {
            try
            {
                // Turning pooling off forces a new physical connection, so the check reflects the
                // current credentials rather than a reused pooled connection.
                connectionString += ";Pooling=false;Connection Timeout=" + timeoutSeconds;
                SqlConnection myConnection = new SqlConnection(connectionString);
                myConnection.Open();
                myConnection.Close();
                return true;
            }
            catch (SqlException e)
            {   //233 = Not authorized
                //4060 = Server exists but database doesn't yet exist.
                if (e.Number == 233 || e.Number == 4060)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Returns null when the connection string is usable and otherwise the error text. Unlike
        /// CanLogin it catches every exception type, so a malformed string returns its message, and
        /// error 233 is reported instead of accepted.
        /// </summary>
        public static string ValidateConnectionString(string connectionString, int timeoutSeconds)
        {
            try
            {
                connectionString += ";Pooling=false;Connection Timeout=" + timeoutSeconds;
                SqlConnection myConnection = new SqlConnection(connectionString);
                myConnection.Open();
                myConnection.Close();
                return null;
            }
            catch (SqlException e)
            {   //4060 = Server exists but database doesn't yet exist.
                if (e.Number == 4060)
                    return null;
                return e.Message;
            }
            catch (Exception e)
            {
                return e.Message;
            }            
        }

        /// <summary>
        /// Escapes a value for use inside a single-quoted SQL string literal.
        /// </summary>
        protected static string EscapeSqlString(string value)
        {
            // Doubling single quotes keeps a value inside its literal, e.g. O'Brien becomes
            // O''Brien. A null input stays null, which concatenates as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion // Static Methods

        #region Main Functions

        public void AddSystemData()
        {
            WriteMessage(MSG_ADD_SYSTEM_DATA);
            _databaseUtils.ExecuteNonQuery(CMD_ADD_SYSTEM_DATA, DatabaseName);
        }

        public void CreateCustomer(CustomerValue customerValue)
        {
            // The parameter names here must match those declared by dbo.CreateNewCustomer; values
            // are copied straight from customerValue without conversion.
            SqlCommand command = new SqlCommand("dbo.CreateNewCustomer");
            command.CommandType = CommandType.StoredProcedure;

            // add controls to stored procedure call
            command.Parameters.Add(new SqlParameter("@CustomerName", SqlDbType.VarChar, 80));
            command.Parameters.Add(new SqlParameter("@DaysPasswordValid", SqlDbType.Int, 16));
            command.Parameters.Add(new SqlParameter("@MinPasswordLength", SqlDbType.Int, 16));
            command.Parameters.Add(new SqlParameter("@PasswordNonRepeatCount", SqlDbType.Int, 16));
            command.Parameters.Add(new SqlParameter("@FailedLoginAttemptsAllowed", SqlDbType.Int, 16));
            command.Parameters.Add(new SqlParameter("@HideInaccessibleUniversalVariables", SqlDbType.TinyInt, 16));
            command.Parameters.Add(new SqlParameter("@LicenseKey", SqlDbType.VarChar, 256));

            // set controls values
            command.Parameters["@CustomerName"].Value = customerValue.CustomerName;
            command.Parameters["@DaysPasswordValid"].Value = customerValue.DaysPasswordIsValid;
            command.Parameters["@MinPasswordLength"].Value = customerValue.MinimumPasswordLength;
            command.Parameters["@PasswordNonRepeatCount"].Value = customerValue.PasswordNonRepeatCount;
            command.Parameters["@FailedLoginAttemptsAllowed"].Value = customerValue.FailedLoginAttemptsAllowed;
            command.Parameters["@HideInaccessibleUniversalVariables"].Value = customerValue.HideInaccessibleUniversalVariables;
            command.Parameters["@LicenseKey"].Value = customerValue.LicenseKey;

            // execute

            _databaseUtils.ExecuteNonQuery(command, DatabaseName);
        }

        public void CreateDatabase()
        {
            CreateDatabase(false);
        }

        /// <summary>
        /// Every exception inside the outer try is caught and reported as Unknown, and OnComplete
        /// is raised on the early stop, on success and after a caught failure, so callers can rely
        /// on that event to end a run.
        /// </summary>
        public void CreateDatabase(bool createOnly)
        {
            try
            {
                bool go;

                if (_databaseUtils.DoesDatabaseExist(DatabaseName))
                {
                    // With OverwriteDatabase true no error is raised and the existing database is
                    // dropped at once.
                    if (OverwriteDatabase == false)
                    {
                        // WriteError returns true when no OnError handler is attached, so without
                        // a handler an existing database is dropped and recreated anyway.
                        go = WriteError( DatabaseManagerError.DatabaseExist, ERROR_DATABASE_EXIST, DatabaseName);
                        if (!go) 
                        {
                            HandleOnComplete();
                            return;
                        }
                    }
                    
                    WriteMessage(MSG_DROPPING_DATABASE, DatabaseName);
                    _databaseUtils.DropDatabase(DatabaseName);
                }

                WriteMessage(MSG_CREATING_DATABASE, DatabaseName);
                try
                {
                    _databaseUtils.CreateDatabase(_directory, _databaseName, _initialSize);
                }
                catch (CodeException ce)
                {
                    // Server error 5133 is turned into a DirectoryNotFoundException naming
                    // _directory. Any other CodeException is rewrapped, and both end in the outer
                    // catch, which reports only the message.
                    if (ce.InnerException is SqlException && ((SqlException)ce.InnerException).Number == 5133)
                    {
                        throw new DirectoryNotFoundException("Invalid directory: " + _directory);
                    }

                    throw new Exception(ce.Message, ce);
                }
                
                // With createOnly true the database is left empty, with no tables, procedures,
                // data or role.
                if (!createOnly)
                {
                    // False keeps each step from raising OnComplete itself, so the event fires
                    // once at the end. The order matters: the role must exist before
                    // GrantUserDbAccess adds the login to it.
                    LoadDdl(false);
                    LoadStoredProcedures(false);
                    AddSystemData();
                    CreateCymeVikExecutorRole();
                    GrantUserDbAccess(this.DatabaseCredentials, CYMEVIK_EXECUTOR_ROLE);
                }
            }
            catch (Exception e)
            {
                WriteError(DatabaseManagerError.Unknown, e.Message);
            }
            HandleOnComplete();
        }

        public void CreateCymeVikExecutorRole()
        {
            WriteMessage(MSG_CREATING_CYMEVIKROLE);
            _databaseUtils.ExecuteNonQuery(CMD_CREATE_EXECUTOR_ROLE, DatabaseName);
        }

        /// <summary>
        /// Errors meaning the user already exists are ignored, so repeated setup runs succeed.
        /// Other SqlExceptions are rethrown, and a CodeException whose inner exception is not a
        /// SqlException is swallowed.
        /// </summary>
        public void GrantDbAccess(LoginCredentials databaseCredentials)
        {
            string query = "EXEC SP_GRANTDBACCESS '" + EscapeSqlString(databaseCredentials.DomainAndUserName) + "'";
            try
            {
                _databaseUtils.ExecuteNonQuery(query, _databaseName);
            }
            catch (CodeException ce)
            {
                SqlException se = ce.InnerException as SqlException;
                if (se != null && se.Number != 15405 // [Microsoft][ODBC SQL Server Driver][SQL Server]The server principal '%ls' already exists.
                    && se.Number != 15063 // [Microsoft][ODBC SQL Server Driver][SQL Server]The login already has an account under a different user name.
                    && se.Number != 15023 // [Microsoft][ODBC SQL Server Driver][SQL Server]User or role '%ls' already exists in the current database.
                    && se.Number != 15024) // [Microsoft][ODBC SQL Server Driver][SQL Server]The database principal '%ls' already exists in this database.
                    throw ce;
            }
        }

        public void DeleteCustomer(int customerId)
        {
            SqlCommand command = new SqlCommand("dbo.CustomerDelete");
            command.CommandType = CommandType.StoredProcedure;

            command.Parameters.Add(new SqlParameter("@CustomerId", SqlDbType.Int, 16));
            command.Parameters["@CustomerId"].Value = customerId;

            _databaseUtils.ExecuteNonQuery(command, DatabaseName);
        }

        /// <summary>
        /// Runs in master, where DB_ID returns NULL for an unknown name. Any failure, including an
        /// unreachable server, yields false rather than an exception.
        /// </summary>
        public bool DoesDatabaseExist()
        {
            string dbExistQuery = "IF DB_ID('"+ EscapeSqlString(DatabaseName) + "') IS NULL SELECT 0 ELSE SELECT 1";
            try
            {
                return (_databaseUtils.ExecuteQuery(dbExistQuery, "master") == "1");
            }
            catch 
            {
                return false;
            }
        }

        public bool DoesEmailExist(string emailAddress)
        {
            // Delegates to the business-layer DAO with a null first argument; any matching user
            // makes the result true.
            return CymeVik.Business.Data.Dao.Security.UsersDAO.GetUsersByEmailAddress(null, emailAddress).Count > 0; // to reuse logic in the business layer.
        }

        public bool DoesUserHaveDbAccess(string userName)
        {
            return DoesUserHaveDbAccess(userName, false);
        }

        /// <summary>
        /// Login "sa" in any casing short-circuits to true. Otherwise the second result set of
        /// SP_HELPLOGINS is filtered to this database's MemberOf rows, whose UserName column holds
        /// a role. Because &amp;&amp; binds tighter than ||, db_owner always grants access, while
        /// cymevik_executor counts only when dboOnly is false.
        /// </summary>
        public bool DoesUserHaveDbAccess(string userName, bool dboOnly)
        {
            if (userName.ToLower() == "sa")
                return true;
            string query = "EXEC SP_HELPLOGINS '" + EscapeSqlString(userName) + "'";

            DataSet userDs = _databaseUtils.SelectData(query, _databaseName);
            string filter = String.Format("DBName='{0}' AND UserOrAlias='MemberOf'", _databaseName);
            DataRow[] results = userDs.Tables[1].Select(filter);
            foreach (DataRow row in results)
            {
                string role = (string)row["UserName"];
                if (role == "db_owner" || role == CYMEVIK_EXECUTOR_ROLE && !dboOnly)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// SP_HELPSRVROLEMEMBER lists the members of one server role in its first result set; the
        /// user counts as a member when any row's MemberName matches.
        /// </summary>
        public bool DoesUserHaveServerRole(string userName, string roleName)
        {
            string query = "SP_HELPSRVROLEMEMBER '" + EscapeSqlString(roleName) + "'"; 
            DataSet userDs = _databaseUtils.SelectData(query, _databaseName);

            string filter = String.Format("MemberName='{0}'", userName);
            DataRow[] results = userDs.Tables[0].Select(filter);
            return results.Length > 0;
        }

        /// <summary>
        /// Returns null when valid, otherwise one of the message constants. The login test uses the
        /// stored connection string with a 2 second timeout, and userName is used only for the
        /// sysadmin lookup.
        /// </summary>
        public string ValidateSqlServerCredentials(string userName, string password)
        {
            if (!CanLogin(_connectionString, 2))
                return MSG_INVALID_CREDENTIALS;

            if (!DoesUserHaveServerRole(userName, "sysadmin"))
                return MSG_MUST_HAVE_SYSADMIN_ROLE;

            return null;
        }

        public void DropDatabase()
        {
            _databaseUtils.DropDatabase(DatabaseName);
        }

        /// <summary>
        /// If the procedure returns several rows, the last one wins. If it returns none, a default
        /// CustomerValue is returned. The connection is closed in finally even when reading fails.
        /// </summary>
        public CustomerValue GetCustomer(int customerId)
        {
            CustomerValue cv = new CustomerValue();

            SqlCommand command = new SqlCommand("dbo.CustomerSelect");
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add(new SqlParameter("@CustomerId", SqlDbType.Int, 16));
            command.Parameters["@CustomerId"].Value = customerId;

            SqlConnection conn = _databaseUtils.GetConnection(DatabaseName);
            command.Connection = conn;
            try
            {
                conn.Open();
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        cv.CustomerId = reader.GetInt32(reader.GetOrdinal("CustomerId"));
                        cv.CustomerName = reader.GetString(reader.GetOrdinal("CustomerName"));
                        cv.HideInaccessibleUniversalVariables = (reader.GetByte(reader.GetOrdinal("HideInaccessibleUniversalVariables")) == 1);
                        cv.MinimumPasswordLength = reader.GetInt32(reader.GetOrdinal("MinPasswordLength"));
                        cv.DaysPasswordIsValid = reader.GetInt32(reader.GetOrdinal("DaysPasswordValid"));
                        cv.FailedLoginAttemptsAllowed = reader.GetInt32(reader.GetOrdinal("FailedLoginAttemptsAllowed"));
                        cv.PasswordNonRepeatCount = reader.GetInt32(reader.GetOrdinal("PasswordNonRepeatCount"));
                        cv.LicenseKey = reader.GetString(reader.GetOrdinal("LicenseKey"));
                        cv.NumberOfUsers = (int)reader.GetInt32(reader.GetOrdinal("NumberOfUsers"));
                    }
                }
                return cv;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Returns null on a CodeException, so callers must check for null. Other exception types
        /// propagate.
        /// </summary>
        public DataSet GetCustomers()
        {
            try
            {
                return _databaseUtils.SelectData("dbo.CustomerSelect", DatabaseName);
            }
            catch (CodeException)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the DbVersion attribute row from CymeVikSystem in the target database.
        /// </summary>
        public string GetDatabaseVersion()
        {
            string versionQuery = "SELECT Value FROM CymeVikSystem WHERE Attribute='DbVersion'";
            return _databaseUtils.ExecuteQuery(versionQuery, DatabaseName);
        }

        /// <summary>
        /// Grants the user database access.
        /// </summary>
        /// <param name="databaseCredentials">The database credentials.</param>
        /// <param name="roleName">The role name.</param>
        public void GrantUserDbAccess(LoginCredentials databaseCredentials, string roleName)
        {
            // Order: the server login (Windows accounts only), then the database user, then role
            // membership, which needs the user to exist.
            GrantLogin(databaseCredentials);
            GrantDbAccess(databaseCredentials);
            AddRoleMember(databaseCredentials, roleName);
        }

        public void LoadDdl()
        {
            LoadDdl(true); // by default send oncomplete event...
        }
        /// <summary>
        /// A failing statement throws out of the loop. Statements already executed stay applied,
        /// and OnComplete is not raised.
        /// </summary>
        public void LoadDdl(bool sendOnComplete)
        {
            WriteMessage(MSG_READING_DDL_FILE, DdlFile);
            string ddl = FileUtils.GetFileText(DdlFile);

            WriteMessage(MSG_PARSING_DDL, DdlFile);
            // ParseDdl already runs DescribeQuery on each statement, so one that makes it throw
            // stops the load before any statement runs.
            IList<string> ddlStatements = ParseDdl(ddl);
            foreach (string query in ddlStatements)
            {
                WriteMessage(DescribeQuery(query));
                _databaseUtils.ExecuteNonQuery(query, DatabaseName);
            }
            if (sendOnComplete)
                HandleOnComplete();
        }

        /// <summary>
        /// Each chunk goes to ExecuteBatch2 whole. A name is reported only when the chunk carries
        /// an "-- SP:" marker, and the text before the first header is passed on as a chunk too. A
        /// failure stops the loop and skips OnComplete.
        /// </summary>
        public void LoadStoredProcedures(bool sendOnComplete)
        {
            WriteMessage(MSG_READING_STORED_PROCEDURE_FILE, StoredProceduresFile);
            string procedures = FileUtils.GetFileText(StoredProceduresFile);

            WriteMessage(MSG_PARSING_STORED_PROCEDURES, StoredProceduresFile);
            IList<string> sprocs = ParseStoredProcedures(procedures);

            WriteMessage(MSG_LOADING_STORED_PROCEDURES, StoredProceduresFile);
            foreach (string sproc in sprocs)
            {
                Match m = Regex.Match(sproc, REGEX_STORED_PROCEDURE_PATTERN);

                string sprocName = m.Groups[1].Value;
                if (!String.IsNullOrEmpty(sprocName))
                    WriteMessage(MSG_LOADING_STORED_PROCEDURE, sprocName);
                _databaseUtils.ExecuteBatch2(sproc, DatabaseName);
            }
            if (sendOnComplete)
                HandleOnComplete();
        }

        /// <summary>
        /// Runs the whole patch file as one batch, then reloads every stored procedure and reruns
        /// the role step. Any failure is reported as Unknown, and OnComplete is still raised.
        /// </summary>
        public void PatchDatabase()
        {
            try
            {
                WriteMessage(MSG_READING_PATCH_FILE, PatchFile);
                string patch = FileUtils.GetFileText(PatchFile);
                _databaseUtils.ExecuteBatch2(patch, DatabaseName);
                LoadStoredProcedures(false);
                CreateCymeVikExecutorRole();
            }
            catch (Exception e)
            {
                WriteError(DatabaseManagerError.Unknown, e.Message);
            }
            HandleOnComplete();
        }
        /// <summary>
        /// Splits on a line holding only "go" in any case between CRLFs. "CREATE TABLE A (x
        /// int)\r\nGO\r\nCREATE TABLE B (y int)" gives two statements, while a final GO with no
        /// CRLF after it stays in the last one. Each piece is trimmed and stripped of comments, and
        /// empty pieces are dropped.
        /// </summary>
        public static IList<string> ParseDdl(string ddl)
        {
            string DELIMITER = "\r\ngo\r\n";

            string[] rawQueries = Regex.Split(ddl, DELIMITER, RegexOptions.Multiline | RegexOptions.IgnoreCase);
            List<string> queries = new List<string>();
            for (int i = 0; i < rawQueries.Length; i++)
            {
                StringBuilder sb = new StringBuilder(rawQueries[i].Trim());
                DatabaseUtils.RemoveComments(sb);
                string query = sb.ToString();
                DescribeQuery(query); // just to make sure we don't throw any exceptions before processing.
                if (!StringUtils.IsEmpty(query))
                    queries.Add(query);
            }
            return queries;
        }

        /// <summary>
        /// Parses the stored procedures.
        /// </summary>
        /// <param name="storedProcedures">The stored procedures.</param>
        /// <returns></returns>
        public static IList<string> ParseStoredProcedures(string storedProcedures)
        {
            // Unlike ParseDdl, pieces are neither trimmed nor filtered, so empty chunks stay in
            // the list.
            string[] rawQueries = Regex.Split(storedProcedures, STORED_PROCEDURE_HEADER, RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase);
            return rawQueries;
        }

        /// <summary>
        /// Unlike CreateCustomer, the bool flag is turned into 1 or 0 for the TinyInt parameter,
        /// and LastUpdateUserId is always sent as -1.
        /// </summary>
        public void UpdateCustomer(CustomerValue customerValue)
        {
            SqlCommand command = new SqlCommand("dbo.CustomerUpdate");
            command.CommandType = CommandType.StoredProcedure;

            command.Parameters.Add(new SqlParameter("@CustomerId", SqlDbType.Int, 16));
            command.Parameters.Add(new SqlParameter("@CustomerName", SqlDbType.VarChar, 80));
            command.Parameters.Add(new SqlParameter("@DaysPasswordValid", SqlDbType.Int, 16));
            command.Parameters.Add(new SqlParameter("@HideInaccessibleUniversalVariables", SqlDbType.TinyInt, 4));
            command.Parameters.Add(new SqlParameter("@MinPasswordLength", SqlDbType.Int, 16));
            command.Parameters.Add(new SqlParameter("@PasswordNonRepeatCount", SqlDbType.Int, 16));
            command.Parameters.Add(new SqlParameter("@FailedLoginAttemptsAllowed", SqlDbType.Int, 16));
            command.Parameters.Add(new SqlParameter("@LastUpdateUserId", SqlDbType.Int, 16));
            command.Parameters.Add(new SqlParameter("@LicenseKey", SqlDbType.VarChar, 256));

            // set controls values
            command.Parameters["@CustomerId"].Value = customerValue.CustomerId;
            command.Parameters["@CustomerName"].Value = customerValue.CustomerName;
            command.Parameters["@DaysPasswordValid"].Value = customerValue.DaysPasswordIsValid;
            command.Parameters["@HideInaccessibleUniversalVariables"].Value = customerValue.HideInaccessibleUniversalVariables?1:0;
            command.Parameters["@MinPasswordLength"].Value = customerValue.MinimumPasswordLength;
            command.Parameters["@PasswordNonRepeatCount"].Value = customerValue.PasswordNonRepeatCount;
            command.Parameters["@FailedLoginAttemptsAllowed"].Value = customerValue.FailedLoginAttemptsAllowed;
            command.Parameters["@LicenseKey"].Value = customerValue.LicenseKey;
            command.Parameters["@LastUpdateUserId"].Value = -1;

            // execute
            _databaseUtils.ExecuteNonQuery(command, DatabaseName);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Skipped for the sa account. SP_ADDROLEMEMBER takes the role first and then the member.
        /// </summary>
        protected void AddRoleMember(LoginCredentials databaseCredentials, string roleName)
        {
            if (databaseCredentials.IsSaAccount)
                return;

            string query = @"EXEC SP_ADDROLEMEMBER '" + EscapeSqlString(roleName) + "', '"
                                                  + EscapeSqlString(databaseCredentials.DomainAndUserName) + "'";
            _databaseUtils.ExecuteNonQuery(query, _databaseName);
        }

        /// <summary>
        /// Runs only for Windows credentials; SQL logins are left untouched by this step.
        /// </summary>
        protected void GrantLogin(LoginCredentials databaseCredentials)
        {
            string query = "EXEC SP_GRANTLOGIN '" + EscapeSqlString(databaseCredentials.DomainAndUserName) + "'";
            if (databaseCredentials.IsWindowsCredentials)
                _databaseUtils.ExecuteNonQuery(query, _databaseName);
        }

        #endregion

        #region Event Handling Functions

        private void HandleOnComplete()
        {
            if (OnComplete != null)
                OnComplete();
        }

        /// <summary>
        /// Formats the message, then defers to OnError. With no handler it prints to the console
        /// and returns true, which CreateDatabase reads as "continue".
        /// </summary>
        private bool WriteError(DatabaseManagerError error, string message, params string[] options)
        {
            string msg = String.Format(message, options);

            if (this.OnError == null)
            {
                Console.WriteLine(msg);
                return true;
            }

            return this.OnError(error, msg);
        }

        /// <summary>
        /// Every message goes through String.Format, so text containing literal braces, such as a
        /// relayed server message, raises a FormatException.
        /// </summary>
        private void WriteMessage(string message, params string[] options)
        {
            string msg = String.Format(message, options);

            if (this.OnMessage == null)
            {
                Console.WriteLine(msg);
                return;
            }

            this.OnMessage(msg);
        }
        /// <summary>
        /// When SuppressInfoMessages is set, every server info message is dropped before any other
        /// check.
        /// </summary>
        private void DatabaseUtils_InfoMessage(object sender, SqlInfoMessageEventArgs e)
        {
            if (SuppressInfoMessages)
                return;
            // hide "warning:" from Exec warnings, because there's not always a warning.
            string s = e.Message;
            if (s.ToUpper().StartsWith("WARNING:"))
                return;

            WriteMessage(e.Message);
        }

        #endregion
    }
}
