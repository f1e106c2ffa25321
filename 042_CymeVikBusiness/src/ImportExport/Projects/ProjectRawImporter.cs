/*
 * Imports projects from raw export files and finds, in a directory tree, which raw files belong to
 * which customer. The Importer override builds RawImportOptions from the project options, checks
 * whether the customer needs a license, and then either validates or imports through RawImporter.
 * The static methods walk a directory tree. Each directory holding a customer.xml or _customer.xml
 * file becomes one RawImportCustomer with the users, username mapping and raw files found there.
 * Each raw file records whether the customer already has a license, which decides whether a
 * license key is generated for it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using CymeVik.Business.Customers;
using CymeVik.Business.ImportExport.Raw;
using CymeVik.Business.ImportExport.Raw.Upgrades;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.License;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Projects
{
    public class ProjectRawImporter : Importer
    {
        private readonly ProjectImportOptions _options;

        private readonly string _filePath;

        public ProjectRawImporter(ProjectImportOptions options, string filePath)
        {
            _options = options;
            _filePath = filePath;
        }

        protected override ImportResults Import()
        {
            // Carries the caller's project name, license key, username mapping and user-skipping
            // choices into the raw importer.
            var rawOptions = new RawImportOptions(_options.ProjectName, _options.LicenseKey,
                _options.UsernameMapping, _options.UsersToSkipOnImport, _options.SkipUsersThatExist,
                _options.RenameConflictingInstallationLevelCodes);

            // Must run before RawImporter is built because the flag is passed to its constructor.
            var requiresLicense = RequiresLicense(_options.CustomerId);

            var rawImporter = new RawImporter(_options.CustomerId, _options.UserId, _filePath, requiresLicense);
            var importResults = new ProjectImportResults(ProjectImportType.Raw, this);
            // Both branches fill the same importResults and return their errors, which are
            // appended to this importer's Errors list.
            IList<CymeVikError> errors = AnalyzeOnly
                ? rawImporter.Validate(rawOptions, Stream, importResults)
                : rawImporter.Import(rawOptions, Stream, importResults);

            Errors.AddRange(errors);

            return importResults;
        }

        protected override Stream Upgrade(Stream stream)
        {
            // The file path is passed along with the stream to the upgrader.
            return RawExportUpgrader.Upgrade(stream, _filePath);
        }

        /// <summary>
        /// A license is required exactly when the customer has none; an unknown customer id throws
        /// instead of returning false.
        /// </summary>
        private static bool RequiresLicense(int customerId)
        {
            var customerValue = ServiceLocator<ICacheServices>.Instance.GetCustomerValue(customerId);

            if (customerValue == null)
            {
                throw new Exception("Invalid CustomerID: " + customerId);
            }

            return (customerValue.CustomerLicense == null);
        }

        /// <summary>
        /// One instance is made for each directory that holds a customer configuration file.
        /// </summary>
        public class RawImportCustomer
        {
            public Customer Customer { get; private set; }

            /// <summary>RawimportCustomer. The collection of import file information </summary>
            public IList<ImportFileInfo> ImportFileInfoCollection { get; private set; }

            public IList<User> Users { get; private set; }

            public IDictionary<string, string> UsernameMapping { get; set; }
            

            public RawImportCustomer(Customer customer, IList<User> users, IDictionary<string, string> usernameMapping,
                IEnumerable<string> importFilePaths)
            {
                Customer = customer;
                Users = users;
                UsernameMapping = usernameMapping;

                ImportFileInfoCollection = new List<ImportFileInfo>();
                foreach (string path in importFilePaths)
                {
                    // Every file of the same customer gets the same flag, true when the customer
                    // has a license key.
                    ImportFileInfoCollection.Add(new ImportFileInfo(path, (customer.LicenseKey != null)));
                }
            }

            public class ImportFileInfo
            {
                ///<summary>ImportFileInfo-The Full File Path</summary>
                public string FilePath { get; set; }

                ///<summary>ImportFileInfo-File name with the extension</summary>
                public string FileName { get; set; }

                public string ProjectName { get; set; }

                public bool HasCustomerLicense { get; set; }

                public string LicenseKey
                {
                    // A new key is generated on every read when the customer has no license, so
                    // two reads can give different keys; when the customer has a license, this
                    // returns null.
                    get
                    {
                        return HasCustomerLicense
                            ? null
                            : new LicenseGenerator(false, 500, 1, false, 100).GetLicenseKey();
                    }
                }

                public ImportFileInfo(string filePath, bool hasCustomerLicense)
                {
                    FilePath = filePath;
                    FileName = Path.GetFileName(FilePath);
                    HasCustomerLicense = hasCustomerLicense;
                    // The project name is the file name up to the first ".stx", so "Study A.stx"
                    // gives "Study A".
                    ProjectName = FileName.Substring(0, FileName.IndexOf(".stx", StringComparison.Ordinal));
                }
            }
        }

        #region Static Methods

        /// <summary>
        /// Collects one RawImportCustomer for each directory in the tree that has a customer file,
        /// including directoryPath itself.
        /// </summary>
        public static IList<RawImportCustomer> GetImportConfigFileData(string directoryPath)
        {
            var result = new List<RawImportCustomer>();
            GetDataFromDirectories(result, directoryPath);

            return result;
        }

        /// <summary>
        /// Recursion goes into every subdirectory, even below a directory that already had a
        /// customer file, so nested customer directories each give their own entry, with a parent's
        /// entry added before its children's.
        /// </summary>
        private static void GetDataFromDirectories(ICollection<RawImportCustomer> result, string directoryPath)
        {
            string customerFilePath = GetCustomerFilePathIfExists(directoryPath);

            if (!string.IsNullOrEmpty(customerFilePath))
            {
                GetDirectoryData(result, directoryPath, customerFilePath);
            }

            string[] subDirectories = Directory.GetDirectories(directoryPath);
            foreach (string subDirectory in subDirectories)
            {
                GetDataFromDirectories(result, subDirectory);
            }
        }

        /// <summary>
        /// Either file name is accepted; having both in one directory throws, and having neither
        /// returns null so the directory is only searched for subdirectories.
        /// </summary>
        private static string GetCustomerFilePathIfExists(string directoryPath)
        {
            var path = Path.Combine(directoryPath, "customer.xml");

            var pathBad = Path.Combine(directoryPath, "_customer.xml");

            bool pathExists = File.Exists(path);

            bool pathBadExists = File.Exists(pathBad);

            if (pathExists && pathBadExists)
            {
                throw new Exception("Cannot have _customer.xml and customer.xml in directory: " + directoryPath);
            }

            if (pathExists)
            {
                return path;
            }
            if(pathBadExists)
            {
                return pathBad;
            }

            return null;
        }
        
        private static void GetDirectoryData(ICollection<RawImportCustomer> result, string directoryPath, string customerXmlPath)
        {
            var document = XmlUtils.DocumentFromFile(customerXmlPath);
            XmlElement root = document.DocumentElement;

            // A missing root element, or a root with any other name, stops the whole scan with an
            // exception.
            if (root == null || root.Name != "customer")
            {
                throw new Exception("Configuration must have 'customer' as initial element");
            }

            var customer = Customer.CreateFromXmlNode(root);

            var userMapping = CreateUserMapping(root);
            var users = CreateUsersList(root);

            // The pattern matches any file with ".stx" at the start of its extension, and only in
            // this directory, not in its subdirectories.
            string[] filePathCollection = Directory.GetFiles(directoryPath, "*.stx*");

            // Sorting on the lowercased path makes the file order ignore case, so "a.stx" and
            // "B.stx" come out in that order.
            var orderedPaths = filePathCollection.OrderBy(f => f.ToLowerInvariant());

            var rawCustomer = new RawImportCustomer(customer, users, userMapping, orderedPaths);

            result.Add(rawCustomer);
        }
        /// <summary>
        /// Keys are compared without regard to case, so a second userMapping whose from value
        /// differs only in case makes Dictionary.Add throw.
        /// </summary>
        private static IDictionary<string, string> CreateUserMapping(XmlElement customerNode)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            XmlNode mappings = customerNode.SelectSingleNode("userMappings");
            if (mappings != null)
            {
                XmlNodeList mappingCollection = mappings.SelectNodes("userMapping");
                if (mappingCollection != null)
                {
                    foreach (XmlNode node in mappingCollection)
                    {
                        string key = XmlUtils.GetAttr(node, ProjectXmlImportConstants.attribute_from);
                        string value = XmlUtils.GetAttr(node, ProjectXmlImportConstants.attribute_to);

                        result.Add(key, value);
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Every listed user is set to Active, whatever the XML says.
        /// </summary>
        private static List<User> CreateUsersList(XmlElement customerNode)
        {
            var list = new List<User>();

            XmlNode userCollection = customerNode.SelectSingleNode("users");
            if (userCollection != null)
            {
                XmlNodeList userNodes = userCollection.SelectNodes("user");
                if (userNodes != null)
                {
                    foreach (XmlNode userNode in userNodes)
                    {
                        User user = User.CreateFromXmlNode(userNode);
                        user.UserType = UserType.Active;

                        list.Add(user);
                    }
                }
            }

            return list;
        }

        #endregion
    }
}
