/*
 * Imports projects from raw export files, and finds batches of raw files on disk. As an Importer,
 * it turns the project import options into raw options and checks whether the target customer has
 * its own license. It then has RawImporter either validate or import the stream, and adds the
 * returned errors to Errors. Upgrade first passes the stream through the raw export upgrader.
 * Separately, GetImportConfigFileData walks a directory tree. For each directory holding a
 * customer file, it builds a RawImportCustomer from that file's customer, users and username
 * mappings, plus the directory's raw files in name order.
 */
using CymeVik.Business.Customers;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ImportExport.Raw;
using CymeVik.Business.ImportExport.Raw.Upgrades;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Customer = CymeVik.Business.Customers.Customer;

namespace CymeVik.Business.ImportExport.Projects
{
    using User = CymeVik.Business.Security.User;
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
            // RawImporter takes its own options object, so the project options are copied field by
            // field; an option added to ProjectImportOptions has no effect on raw imports until it
            // is passed here too.
            var rawOptions = new RawImportOptions(_options.ProjectName, _options.LicenseKey, _options.UsernameMapping, _options.UsersToSkipOnImport,
                _options.SkipUsersThatExist, _options.RenameConflictingInstallationLevelCodes, _options.MatchUsernameAcrossCustomers);

            // Worked out before the importer is built because RawImporter receives it as a
            // constructor argument; an unknown customer id throws here, before the stream is read.
            var requiresLicense = RequiresLicense(_options.CustomerId);

            var rawUsersAndProjectsImporter = new RawImporter(_options.CustomerId, _options.UserId, _filePath, requiresLicense);

            var importResults = new ProjectImportResults(ProjectImportType.Raw, this);
            // In analyze-only mode the same importer validates instead of importing; both calls
            // fill importResults and return an error list that is appended to this importer's
            // Errors.
            var errors = AnalyzeOnly ? rawUsersAndProjectsImporter.Validate(rawOptions, Stream, importResults) :
                rawUsersAndProjectsImporter.Import(rawOptions, Stream, importResults);
            Errors.AddRange(errors);

            return importResults;
        }

        protected override Stream Upgrade(Stream stream)
        {
            // Older raw exports are brought to the current format before Import reads Stream; the
            // file path is passed along with the stream.
            return RawExportUpgrader.Upgrade(stream, _filePath);
        }

        /// <summary>
        /// Returns true when the cached customer record has no CustomerLicense; a missing record is
        /// treated as an invalid id and throws rather than returning false.
        /// </summary>
        private static bool RequiresLicense(int customerId)
        {
            var customerValue = ServiceLocator<Services.ICacheServices>.Instance.GetCustomerValue(customerId);
            if (customerValue == null)
                throw new Exception("Invalid CustomerID: " + customerId);
            return customerValue.CustomerLicense == null;
        }

        /// <summary>
        /// Returns one RawImportCustomer for each directory, the root included, that holds a
        /// customer file; the list is empty when none do.
        /// </summary>
        public static IList<RawImportCustomer> GetImportConfigFileData(string directoryPath)
        {
            var result = new List<RawImportCustomer>();
            GetDataFromDirectories(result, directoryPath);
            return result;
        }

        /// <summary>
        /// Depth-first: the current directory is added before any nested one, so a parent's entry
        /// comes before its children's entries. Directories without a customer file add nothing but
        /// are still searched.
        /// </summary>
        private static void GetDataFromDirectories(ICollection<RawImportCustomer> result, string directoryPath)
        {
            var customerFilePath = GetCustomerFilePathIfExists(directoryPath);
            if (!String.IsNullOrEmpty(customerFilePath))
            {
                GetDirectoryData(result, directoryPath, customerFilePath);
            }

            foreach (var nestedDirectoryPath in Directory.GetDirectories(directoryPath))
                GetDataFromDirectories(result, nestedDirectoryPath);
        }

        /// <summary>
        /// To allow an exported file to be placed in a directory that customer.xml is located, but not get imported as well,
        /// both customer.xml and _customer.xml are checked.  An exception is thrown when both are found.
        /// </summary>
        private static string GetCustomerFilePathIfExists(string directoryPath)
        {
            var customerFilePath1 = Path.Combine(directoryPath, "customer.xml");
            var customerFilePath2 = Path.Combine(directoryPath, "_customer.xml");

            var customerXmlFileExists = File.Exists(customerFilePath1);
            var _customerXmlFileExists = File.Exists(customerFilePath2);

            if (customerXmlFileExists && _customerXmlFileExists)
                throw new Exception("Cannot have _customer.xml and customer.xml in directory: " + directoryPath);
            if (customerXmlFileExists)
                return customerFilePath1;
            if (_customerXmlFileExists)
                return customerFilePath2;
            return null;
        }

        private static void GetDirectoryData(ICollection<RawImportCustomer> result, string directoryPath, string customerXmlPath)
        {
            // The customer file must have customer as its root element; any other root, or a
            // document without one, throws instead of skipping the directory.
            var customerNode = XmlUtils.DocumentFromFile(customerXmlPath).DocumentElement;
            if (customerNode == null || customerNode.Name != "customer")
                throw new Exception("Configuration must have 'customer' as initial element");

            var customer = Customer.CreateFromXmlNode(customerNode);
            // Single throws unless exactly one configuration is flagged as default, so discovery
            // fails outright when there are none or several.
            var tangoConfigId = ServiceLocator<Services.IRewardServices>.Instance.GetTangoConfigurations().Single(c => c.IsDefault).TangoConfigurationId;
            customer.TangoConfigurationId = tangoConfigId;


            var usernameMapping = CreateUserMapping(customerNode);
            var users = CreateUsersList(customerNode);

            // The pattern matches any file whose name contains .stx followed by anything; ordering
            // by the lowercased path sorts the files by name without regard to case.
            var importFilePaths = Directory.GetFiles(directoryPath, "*.stx*").OrderBy(f => f.ToLowerInvariant());
            var rawImportCustomer = new RawImportCustomer(customer, users, usernameMapping, importFilePaths);
            result.Add(rawImportCustomer);
        }

        /// <summary>
        /// Keys compare without case, so ADMIN and admin are the same source username; a second
        /// userMapping with an equal from value makes Dictionary.Add throw.
        /// </summary>
        private static IDictionary<string, string> CreateUserMapping(XmlElement customerNode)
        {
            var userMapping = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            var userMappingsNode = customerNode.SelectSingleNode("userMappings");
            if (userMappingsNode != null)
            {
                var nodes = userMappingsNode.SelectNodes("userMapping");
                if (nodes != null)
                    foreach (XmlNode userMappingNode in nodes)
                    {
                        var fromUser = XmlUtils.GetAttr(userMappingNode, "from");
                        var to = XmlUtils.GetAttr(userMappingNode, "to");
                        userMapping.Add(fromUser, to);
                    }
            }

            return userMapping;
        }

        /// <summary>
        /// Each user element becomes a User whose UserType is overwritten with Normal, whatever
        /// CreateFromXmlNode produced.
        /// </summary>
        private static List<User> CreateUsersList(XmlElement customerNode)
        {
            var users = new List<User>();
            var usersNode = customerNode.SelectSingleNode("users");
            if (usersNode != null)
            {
                var nodes = usersNode.SelectNodes("user");
                if (nodes != null)
                    // ReSharper disable once SuspiciousTypeConversion.Global
                    foreach (XmlNode userNode in nodes)
                    {
                        var user = User.CreateFromXmlNode(userNode);
                        user.UserType = CymeVik.Common.Core.Enums.UserType.Normal;
                        users.Add(user);
                    }
            }

            return users;
        }

        /// <summary>
        /// One discovered batch: the customer to create, its users, its username mapping and the
        /// ordered raw files found next to its customer file.
        /// </summary>
        public class RawImportCustomer
        {
            public Customer Customer { get; private set; }
            public IList<ImportFileInfo> ImportFileInfoCollection { get; private set; }
            public IList<User> Users { get; private set; }
            public IDictionary<string, string> UsernameMapping { get; set; }

            public RawImportCustomer(Customer customer, IList<User> users, IDictionary<string, string> usernameMapping, IEnumerable<string> importFilePaths)
            {
                Customer = customer;
                Users = users;
                UsernameMapping = usernameMapping;
                ImportFileInfoCollection = new List<ImportFileInfo>();
                foreach (var filePath in importFilePaths)
                    ImportFileInfoCollection.Add(new ImportFileInfo(filePath, customer.LicenseKey != null));
            }

            public class ImportFileInfo
            {
                public string FilePath { get; set; }
                public string FileName { get; set; }
                public string ProjectName { get; set; }
                public bool HasCustomerLicense { get; set; }
                public string LicenseKey
                {
                    get
                    {
                        // Without a customer license, each read builds a new LicenseGenerator with
                        // fixed limits and returns its key; with one, null is returned.
                        if (!HasCustomerLicense)
                        {

                            var licenseGenerator = new CymeVik.Common.Core.License.LicenseGenerator(isClient: false, nonSiteAccounts: 500, nonSiteVersions: 1,
                                                                                   hasEmailedAlerts: false, numberSubjectsPerSiteAccount: 100);

                            return licenseGenerator.GetLicenseKey();
                        }
                        return null;
                    }
                }

                public ImportFileInfo(string filePath, bool hasCustomerLicense)
                {
                    FilePath = filePath;
                    FileName = Path.GetFileName(FilePath);
                    HasCustomerLicense = hasCustomerLicense;
                    // The project name is the file name up to the first .stx, matched without
                    // regard to case: "Study A.STX" gives "Study A", and "trial.stx.bak" gives
                    // "trial".
                    ProjectName = FileName.Substring(0, FileName.IndexOf(".stx", StringComparison.OrdinalIgnoreCase));
                }
            }
        }
    }
}
