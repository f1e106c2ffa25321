using System.Collections.Generic;
using System.DirectoryServices;
using System.Xml.Serialization;

namespace CymeVik.Common.Core.Web
{
    /// <summary>
    /// This class can be used to Create/Modify an Application Pool in IIS.
    /// </summary>
    /// <seealso>Class ApplicationPool2</seealso>
    [System.Obsolete]
    public class ApplicationPool2
    {
        #region Member Variables

        /// <summary>
        /// ADSI path of the IIS metabase node that holds every application pool. Each lookup and
        /// create binds a fresh DirectoryEntry here.
        /// </summary>
        private const string metabasePath = "IIS://localhost/W3SVC/AppPools";

        // *** Hold an internal reference to the pool entry in the metabase
        private DirectoryEntry _applicationPoolEntry;


        /// <summary>
        /// Read from and written back to the metabase as the AppPoolIdentityType integer. The
        /// enum's explicit values 0 to 3 let the cast in Initialize map straight across.
        /// </summary>
        private ApplicationPoolIdentityType _identityType;

        /// <summary>
        /// Application pool descriptive name
        /// </summary>
        private string _name;

        /// <summary>
        /// Holds the stored WAMUserPass as read in Initialize. Commit writes it back unchanged
        /// unless Password was set.
        /// </summary>
        private string _password;


        /// <summary>
        /// Raw WAMUserName from the metabase. The UserName getter hides it for built-in identities,
        /// but Commit always writes this field.
        /// </summary>
        private string _userName;

        #endregion

        #region Properties

        /// <summary>
        /// Pick from a pre-defined list of built in user accounts defined in the IIS metabase
        /// or manually enter a User (Domain\UserName)
        /// </summary>
        [XmlIgnore]
        public ApplicationPoolIdentityType IdentityType
        {
            get { return _identityType; }
            set { _identityType = value; }
        }

        /// <summary>
        /// The name of the Application Pool that shows up in IIS
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// The password assigned for the Application Pool User
        /// </summary>
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// The User account associated with this application pool.
        /// </summary>
        public string UserName
        {
            get
            {
                // For the three built-in identities the getter returns a fixed account name,
                // whatever is stored. Only SpecificUser returns the stored user. Setting UserName
                // still updates the stored value, and Commit writes that value.
                if (IdentityType == ApplicationPoolIdentityType.NetworkService)
                    return "NETWORK SERVICE";

                if (IdentityType == ApplicationPoolIdentityType.LocalService)
                    return "LOCAL SERVICE";

                if (IdentityType == ApplicationPoolIdentityType.LocalSystem)
                    return "LOCAL SYSTEM";

                return _userName;
            }
            set { _userName = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Static method that creates a new application pool of the specified name.
        /// If this method fails an exception is thrown
        /// </summary>
        public static ApplicationPool2 CreateNewPool(string name)
        {
            // "Create" is called through ADSI on the pools container. The new entry exists in the
            // metabase only after CommitChanges.
            var applicationPools = new DirectoryEntry(metabasePath);

            // throws on error
            var createdAppPool = applicationPools.Invoke("Create", "IIsApplicationPool", name) as DirectoryEntry;
            createdAppPool.CommitChanges();

            // The instance is built by looking the pool up again, so its identity fields hold
            // whatever the metabase assigned to the new pool.
            return new ApplicationPool2(name);
        }

        /// <summary>
        /// Checks to see if a pool exists
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool DoesExist(string name)
        {
            // Any exception during lookup makes this return false, not only a missing pool.
            return GetPool(name) != null;
        }

        /// <summary>
        /// Static method that accepts a name of an application pool and returns a new <see cref="ApplicationPool2">ApplicationPool2</see>
        /// if the pool exists.
        /// </summary>
        public static ApplicationPool2 GetPool(string name)
        {
            var de = new DirectoryEntry(metabasePath);
            try
            {
                // Children.Find throws rather than returning null when no child has this name and
                // schema class.
                de.Children.Find(name, "IIsApplicationPool");
                return new ApplicationPool2(name);
            }
            catch (System.Exception)
            {
                // Failures inside Initialize also land here, so null means the pool could not be
                // found or could not be read.
                return null;
            }
        }

        /// <summary>
        /// This method writes the object settings back to IIS. Call this method
        /// after retrieving a pool and making changes.
        /// </summary>
        public void Commit()
        {
            // InvokeSet only stages values in the entry's cache; nothing reaches the metabase
            // until CommitChanges below. All three values are always written together, so fields
            // that were not changed are written back as they were read.
            _applicationPoolEntry.InvokeSet("AppPoolIdentityType", _identityType);
            _applicationPoolEntry.InvokeSet("WAMUserName", _userName);
            _applicationPoolEntry.InvokeSet("WAMUserPass", _password);
            _applicationPoolEntry.CommitChanges();
        }

        /// <summary>
        /// Returns a list of Application Pool names as a collections object
        /// </summary>
        public static IList<string> GetPoolNames()
        {
            // On IIS5 the caller gets this empty list, not an exception.
            IList<string> pools = new List<string>();

            // *** if we retrieve the AppPools node in IIS5 it will hang for 30 seconds and then throw an exception
            if (IisEnvironment.GetWebServerType("IIS://localhost/W3SVC") == WebServerType.IIS5)
                return pools;

            var apps = new DirectoryEntry(metabasePath);

            // Every child of the AppPools node is taken as a pool name.
            foreach (DirectoryEntry appPoolEntry in apps.Children)
                pools.Add(appPoolEntry.Name);

            return pools;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Pass a name of an application pool to this object. File must exist.
        /// </summary>
        private ApplicationPool2(string name)
        {
            // Private, so instances come only from CreateNewPool and GetPool. Both go through the
            // metabase lookup in Initialize.
            _name = name;
            Initialize();
        }

        /// <summary>
        /// Retrieves an application pool and loads its identity settings.
        /// </summary>
        private void Initialize()
        {
            // *** it's impossible to not find it - otherwise Find would throw
            var allAppPools = new DirectoryEntry(metabasePath);            
            // Looks the entry up again by name, so Name must be set before this call.
            _applicationPoolEntry = allAppPools.Children.Find(Name, "IIsApplicationPool");

            // The stored integer is cast without a range check. A value outside 0 to 3 gives an
            // enum value with no name.
            _identityType = (ApplicationPoolIdentityType) _applicationPoolEntry.InvokeGet("AppPoolIdentityType");
            // These casts expect the metabase to return strings for both properties.
            _userName = (string) _applicationPoolEntry.InvokeGet("WAMUserName");
            _password = (string) _applicationPoolEntry.InvokeGet("WAMUserPass");
        }

        #endregion
    }

    /// <summary>
    /// Enum describing the Identity settings for the Web App Pool.
    /// </summary>
    /// <seealso>Class ApplicationPool2</seealso>
    [System.Obsolete]
    public enum ApplicationPoolIdentityType
    {
        /// <summary>
        /// Inherits the identity from the process settings. Identity is 
        /// LocalSystem by default unless the .exe is explicitly configured
        /// to run under a different user account
        /// </summary>
        LocalSystem = 0,
        /// <summary>
        /// Runs in the context of an account with very few rights - about Guest rights.
        /// </summary>
        LocalService = 1,
        /// <summary>
        /// Runs in the context of the machine account. This account has access to 
        /// the network using the machine account. You can specify the machine account
        /// by name or SID.
        /// </summary>
        NetworkService = 2,
        /// <summary>
        /// Runs in a specific user account that you specify with the UserName and Password
        /// properties
        /// </summary>
        SpecificUser = 3
    }



    ///<summary>
    /// WebConfigurationObject of WebConfiguration stores settings
    /// for a class used to create IIS virtuals as well as Visual Studio.NET
    /// solution path remapping for deployment.
    ///</summary>
    [System.Obsolete]
    public class WebConfiguration
    {
        #region Fields

        // *** You can create these objects here or in the properties
        private VirtualDirectory _Virtual = new VirtualDirectory();
        /// <summary>
        /// Non-generic list. The XmlArrayItem attribute on ScriptMaps tells XmlSerializer to read
        /// its items back as ScriptMap.
        /// </summary>
        private System.Collections.ArrayList _ScriptMaps = new System.Collections.ArrayList();

        /// <summary>
        /// An empty string means there is no solution to remap. ConfigureVisualStudioSolution
        /// compares against "" only.
        /// </summary>
        private string _VisualStudioSolutionPath = "";
        private string _VisualStudioWebProjectPath = "";

        private System.Collections.ArrayList _DirectoryPermissions = new System.Collections.ArrayList();

        private string _ApplicationName = "Web Configuration Utility";

        /// <summary>
        /// Login mode used by ConfigureMSDELogin unless it is set otherwise.
        /// </summary>
        private MSDELoginModes _MSDELoginMode = MSDELoginModes.SQLServer;
        public bool ShowVisualStudioConfiguration;
        public bool ShowMSDEConfiguration;
        public string MSDEServerName = "(local)";
        /// <summary>
        /// The login name, both passwords and ErrorMessage are XmlIgnore. Save never writes them,
        /// so they must be set again after Load.
        /// </summary>
        [XmlIgnore]
        public string MSDELoginName = "sa";
        [XmlIgnore]
        public string MSDELoginPassword = "";
        [XmlIgnore]
        public string MSDELoginOldPassword = "";
        [XmlIgnore]
        public string ErrorMessage = "";
        /// <summary>
        /// Configure and its steps never read the Show flags; they are only stored.
        /// </summary>
        public bool ShowDirectoryPermissionConfiguration = true;

        #endregion

        #region Public Properties

        /// <summary>
        /// Web Virtual settings
        /// </summary>
        public VirtualDirectory Virtual
        {
            get { return _Virtual; }
            set { _Virtual = value; }
        }

        /// <summary>
        /// This XmlArray should contain ScriptMap instances which are
        /// standard ScriptMaps for this single website.
        /// </summary>
        [XmlArrayItem(Type = typeof (ScriptMap))]
        public System.Collections.ArrayList ScriptMaps
        {
            get { return _ScriptMaps; }
            set { _ScriptMaps = value; }
        }

        /// <summary>
        /// The path to the Visual Studio.NET Solution 
        /// that requires a remap. Note that if you use
        /// Virtual directory remapping you need to also
        /// remap the Web project url in the solution file. 
        /// To do so specify the full web root address for the
        /// VisualStudioWebProjectWebPath property.
        /// </summary>
        public string VisualStudioSolutionPath
        {
            get { return _VisualStudioSolutionPath; }
            set { _VisualStudioSolutionPath = value; }
        }


        /// <summary>
        /// The URL for a Web project needed to configure the Visual Studio
        /// solution file.
        /// </summary>
        public string VisualStudioWebProjectWebPath
        {
            get { return _VisualStudioWebProjectPath; }
            set { _VisualStudioWebProjectPath = value; }
        }

        /// <summary>
        /// Hold a list of directory permissions that should be applied to the 
        /// web virtual.
        /// </summary>
        [XmlArrayItem(Type = typeof (DirectoryPermission))]
        public System.Collections.ArrayList DirectoryPermissions
        {
            get { return _DirectoryPermissions; }
            set { _DirectoryPermissions = value; }
        }

        /// <summary>
        /// Logical application name produced in error messages and form headers.
        /// </summary>
        public string ApplicationName
        {
            get { return _ApplicationName; }
            set { _ApplicationName = value; }
        }

        /// <summary>
        /// The login mode used for MSDE connections to SQL Server
        /// </summary>
        public MSDELoginModes MSDELoginMode
        {
            get { return _MSDELoginMode; }
            set { _MSDELoginMode = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Load the WebConfiguration file from disk.
        /// </summary>
        /// <param name="Filename">The XML Filename of the saved Web Configuration values. 
        /// If not specified, a new Web Configuration instance is returned.</param>
        /// <returns>A Web Configuration XmlObject</returns>
        public static WebConfiguration Load(string Filename)
        {
            // If the deserializer returns null, a fresh instance with default values is used
            // instead.
            var loWebConfig =
                (WebConfiguration) (wwUtils.DeSerializeObject(Filename, typeof (WebConfiguration), false));
            if (loWebConfig == null)
            {
                loWebConfig = new WebConfiguration();
            }

            // Defaults are added only when the loaded list is empty; a non-empty list is used as
            // it is. When Virtual.Virtual is empty, nothing is added.
            if (loWebConfig.DirectoryPermissions.Count == 0)
            {
                loWebConfig.AddDefaultWebPermissions();
            }

            return loWebConfig;
        }

        /// <summary>
        /// Saves the WebConfiguration file to disk.
        /// </summary>
        /// <param name="Filename">A filename to store the settings in.</param>
        /// <returns>True or false</returns>
        public bool Save(string Filename)
        {
            return wwUtils.SerializeObject(this, Filename, false);
        }


        /// <summary>
        /// This method performs automated configuration tasks in one call. You can control which features 
        /// of configuration are performed by setting the properties of this class appropriately before
        /// calling this method.
        /// </summary>
        /// <returns>true if no errors occurred, otherwise false. Check ErrorMessage property 
        /// for errors.</returns>
        public bool Configure()
        {
            // *** Create the Virtual if one is provided
            ConfigureVirtual();

            // *** Now configure directory permissions
            SetDirectoryPermissions();

            // Every step runs even if an earlier one failed. Failures only append to ErrorMessage.
            ConfigureVisualStudioSolution();

            ConfigureMSDELogin();

            // Success is judged from ErrorMessage, not from the step results. A message left over
            // from an earlier call therefore makes this return false.
            if (ErrorMessage == "")
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Creates a Web Virtual based on the settings in this Web Configuration instance.
        /// </summary>
        /// <seealso>Class VirtualDirectory</seealso>
        public bool ConfigureVirtual()
        {
            // *** Create the Virtual if one is provided
            if (Virtual.Virtual != "")
            {
                // Skipped entirely when the virtual name is empty. On failure the virtual's own
                // error text is copied into ErrorMessage.
                if (!Virtual.CreateVirtual())
                {
                    SetError(Virtual.ErrorMessage);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Configure the Directory permissions based on the DirectoryPermissions
        /// property's collection.
        /// </summary>
        public bool SetDirectoryPermissions()
        {
            bool Error = false;

            // Every entry is tried even after a failure, and each failure message is appended.
            foreach (DirectoryPermission loPerm in DirectoryPermissions)
            {
                if (!loPerm.SetAcl())
                {
                    SetError(loPerm.ErrorMessage);
                    Error = true;
                }
            }
            return !Error;
        }

        /// <summary>
        /// Creates the permissions objects in the DirectoryPermissions collection:
        /// read access for the anonymous user and full access for the NETWORKSERVICE
        /// account on IIS6 or the ASPNET account otherwise.
        /// 
        /// This method adds these privilges automatically for the root folder 
        /// only. You can reenter these privileges for sub-folders as needed.
        /// </summary>
        public bool AddDefaultWebPermissions()
        {
            // With no virtual name there is nothing to attach defaults to. This counts as success
            // and leaves the list empty.
            if (Virtual.Virtual == null || Virtual.Virtual == "")
                return true;

            // The lookup runs on a copy that holds only IISPath and Virtual, so its results land
            // there and Virtual keeps its configured values.
            VirtualDirectory loVirt = new VirtualDirectory();
            loVirt.IISPath = Virtual.IISPath;
            loVirt.Virtual = Virtual.Virtual;

            // The overload with an empty argument is a fallback. An error is reported only when
            // both lookups fail.
            if (!loVirt.GetVirtual() && !loVirt.GetVirtual(""))
            {
                SetError(loVirt.ErrorMessage);
                return false;
            }

            string lcAnonUser = loVirt.AnonymousUserName;
            // Both default entries target Virtual.Path, the root folder only. "R" gives the
            // anonymous user read access.
            DirectoryPermissions.Add(new DirectoryPermission(Virtual.Path, lcAnonUser, "R"));

            // Only IIS6 gets NETWORKSERVICE. Every other server type, IIS7 included, gets ASPNET,
            // each with "F" (full access).
            if (loVirt.ServerType == WebServerType.IIS6)
                DirectoryPermissions.Add(new DirectoryPermission(Virtual.Path, "NETWORKSERVICE", "F"));
            else
                DirectoryPermissions.Add(new DirectoryPermission(Virtual.Path, "ASPNET", "F"));

            return true;
        }

        /// <summary>
        /// This method reconfigures the Visual Studio .NET Solution to use the URL
        /// assigned in the VisualStudioWebProjectWebPath property instead of the http://localhost
        /// address that is configured by default.
        /// </summary>
        public bool ConfigureVisualStudioSolution()
        {
            if (VisualStudioSolutionPath == "")
                return true;

            // A relative path resolves against the process's current directory.
            string lcSolutionFile = System.IO.Path.GetFullPath(VisualStudioSolutionPath);

            // A failure to open the file is swallowed here and reported through SetError below.
            System.IO.StreamReader loFile = null;
            try
            {
                loFile = new System.IO.StreamReader(lcSolutionFile);
            }
            catch
            {
            }

            if (loFile == null)
            {
                SetError("Unable to open solution file " + lcSolutionFile);
                return false;
            }

            // *** Load the file
            string lcVS = loFile.ReadToEnd();
            loFile.Close();

            // *** Extract the URL section of the solution path
            string lcRemoteUrl = wwUtils.ExtractString(lcVS, "http", "\"");

            // The extraction starts at the "http" delimiter, so "http" is added back before
            // replacing. Every occurrence of that full URL in the file changes, not only the
            // first.
            string lcLocalUrl = VisualStudioWebProjectWebPath;


            // *** Find the old and replace it with the new
            lcVS = lcVS.Replace("http" + lcRemoteUrl, lcLocalUrl);

            // *** Write it back out
            var loOutput = new System.IO.StreamWriter(lcSolutionFile);
            // The solution file is overwritten in place with the edited text.
            loOutput.Write(lcVS);
            loOutput.Close();

            return true;
        }

        /// <summary>
        /// Set the login mode
        /// </summary>
        /// <returns></returns>
        public bool ConfigureMSDELogin()
        {
            // An empty new password skips the whole step, including the login mode change below.
            if (MSDELoginPassword == null || MSDELoginPassword == "")
                return true;

            // Opened writable, which needs write rights under HKLM. A missing key returns null
            // rather than throwing.
            var loKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\MSSqlserver\\MSSqlServer",
                                                                         true);

            if (loKey == null)
            {
                SetError("MSDE or SQL Server is not installed.");
                return false;
            }

            // Only Windows writes 1; SQLServer and Mixed both write 2.
            if (MSDELoginMode == MSDELoginModes.SQLServer || MSDELoginMode == MSDELoginModes.Mixed)
                loKey.SetValue("LoginMode", 2);
            else
                loKey.SetValue("LoginMode", 1);


            System.Data.SqlClient.SqlCommand loCommand;

            try
            {
                // Connects with integrated security, so sp_password runs as the process's Windows
                // account, not as MSDELoginName.
                loCommand = wwDataUtils.GetSqlCommand("server=" + MSDEServerName + ";integrated security=true;",
                                                      "exec sp_password @old,@new,@loginame");
            }
            catch (System.Exception e)
            {
                SetError("Couldn't connect to the server: " + e.Message);
                return false;
            }

            // Handles a command helper that signals failure by returning null instead of throwing.
            if (loCommand == null)
            {
                SetError("Couldn't connect to the server");
                return false;
            }

            loCommand.Parameters.Add("@old", MSDELoginOldPassword);
            loCommand.Parameters.Add("@new", MSDELoginPassword);
            loCommand.Parameters.Add("@loginame", MSDELoginName);

            try
            {
                loCommand.ExecuteNonQuery();
            }
            catch (System.Exception e)
            {
                SetError(e.Message);
                return false;
            }
            finally
            {
                // Runs on both success and failure, so the connection is closed either way.
                wwDataUtils.CloseConnection(loCommand);
            }

            // Cleared only after success, so a second Configure call skips this step instead of
            // changing the password again.
            MSDELoginPassword = "";
            MSDELoginOldPassword = "";
            return true;
        }


        /// <summary>
        /// Sets the error message. If multiple messages are set they are merged together.
        /// </summary>
        /// <param name="errorMessage">Error message to set</param>
        public void SetError(string errorMessage)
        {
            // Messages are joined with CRLF: "A" then "B" gives "A\r\nB". The first message is
            // added with no leading separator.
            if (errorMessage == null) ErrorMessage = "";
            if (ErrorMessage == "") ErrorMessage += errorMessage;
            else ErrorMessage += "\r\n" + errorMessage;
        }

        #endregion
    }

    /// <summary>
    /// Enumeration used to specify the Authentication type to be used
    /// with SQL Server's MSSQL$NETSDK and VSDOTNET services.
    /// </summary>
    public enum MSDELoginModes
    {
        /// <summary>
        /// Windows Authentication only
        /// </summary>
        Windows,
        /// <summary>
        /// SQL Server Authentication only
        /// </summary>
        SQLServer,
        /// <summary>
        /// Windows Authentication and SQL Server Authentication
        /// </summary>
        Mixed
    }

    /// <summary>
    /// Enum describing types of Web Servers
    /// </summary>
    [System.Obsolete]
    public enum WebServerType
    {
        /// <summary>
        /// Code branches on two of these values: GetPoolNames returns early on IIS5, and
        /// AddDefaultWebPermissions picks the account for IIS6.
        /// </summary>
        Unknown,
        IIS4,
        IIS5,
        IIS6,
        IIS7
    }
}
