using System;
using System.IO;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Configuration
{
    /// <summary>
    /// This is a map to the web properties file.  Perhaps its better termed properties management.
    /// </summary>
    public sealed class CymeVikWebConfigPropertiesFactory
    {
        #region Fields
        /// <summary>
        /// Created eagerly with a default manager when the class is first used;
        /// SetApplicationInstance can replace it later.
        /// </summary>
        private static CymeVikWebConfigManager _instance = new CymeVikWebConfigManager();
        #endregion

        #region Constructors
        private CymeVikWebConfigPropertiesFactory() { }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the application-level instance of the web.config manager.
        /// </summary>
        /// <returns></returns>
        public static CymeVikWebConfigManager GetApplicationInstance()
        {
            return CymeVikWebConfigPropertiesFactory._instance;
        }

        /// <summary>
        /// Creates a CymeVikWebConfigManager with a given web.config path and not at the application level.
        /// </summary>
        /// <param name="webConfigPath"></param>
        /// <returns></returns>
        public static CymeVikWebConfigManager GetInstance(string webConfigPath)
        {
            CymeVikWebConfigManager manager = new CymeVikWebConfigManager();
            manager.SetPathToWebConfig(webConfigPath);

            return manager;
        }

        /// <summary>
        /// Sets the underlying web.config manager for the application.
        /// </summary>
        /// <param name="webConfigManager"></param>
        public static void SetApplicationInstance(CymeVikWebConfigManager webConfigManager)
        {
            // Replaces the shared instance for every caller, and there is no locking around the
            // swap.
            _instance = webConfigManager;
        }

        /// <summary>
        /// This is for testing and will create an instance of CymeVikWebConfigManager with the web.config
        /// in a reasonable location.  
        /// </summary>
        public static void SetApplicationInstanceForTesting()
        {
            // Falls back through the path named in the override file, then a fixed path, and
            // throws if neither directory exists.
            string path = @"c:\ccnet\CymeVik\Projects\CymeVik.Web";
            if (File.Exists(@"c:\webConfigLocation.txt"))
            {
                // If the override file exists, its contents replace the default path.
                path = FileUtils.GetFileText(@"c:\webConfigLocation.txt");
            }
            // Whitespace is removed from the text read out of the file, such as a trailing
            // newline, before it is checked as a directory.
            path = StringUtils.RemoveExtraWhitespace(path).Trim();
            if (!Directory.Exists(path))
            {
                // Differs from the first default only in the drive letter's case.
                path = @"C:\ccnet\CymeVik\Projects\CymeVik.Web";
            }
            if (!Directory.Exists(path))
            {
                throw new Exception("Path to web.config does not exist: " + path);
            }
            _instance = GetInstance(path);
        }
        #endregion
    }
}
