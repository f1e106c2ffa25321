/*
 * Manages reports on a SQL Server Reporting Services server through the generated ReportingService
 * SOAP proxy. Every method builds a fresh proxy with GetReportingService from the settings in a
 * CymeVikWebConfigManager. The proxy uses the caller's Windows credentials unless a reporting
 * username and password are both configured. Deployment calls DeployDataSource first, so the
 * CymeVik data source exists under ReportsRootPath, and then DeployReport for each report file;
 * AssignRoles grants Content Manager on the report folder. The lookup methods find reports by name
 * under ReportsRootPath and fetch their parameters.
 */
using System;
using System.IO;
using System.Collections;
using System.Net;
using CymeVik.Common.Core.Configuration;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.CymeVikReportingService;

namespace CymeVik.Common.Core.Report
{
    public class ReportManager
    {
        /// <summary>
        /// Created once when the class is first used; Instance returns it.
        /// </summary>
        public static ReportManager _instance = new ReportManager();
        private const string DATASOURCE_NAME = "CymeVik";

        public static ReportManager Instance
        {
            get { return _instance; }
        }

        private ReportManager()
        {
        }

        /// <summary>
        /// Static, so callers can get a configured proxy without going through the singleton.
        /// </summary>
        public static ReportingService GetReportingService(CymeVikWebConfigManager webConfigManager)
        {
            ReportingService reportingService = new ReportingService();
            ICredentials credentials = CredentialCache.DefaultCredentials;

            // Explicit credentials need both a username and a password; a missing domain becomes
            // an empty string.
            if (!StringUtils.IsEmpty(webConfigManager.ReportingServicesUsername)&&
                !StringUtils.IsEmpty(webConfigManager.ReportingServicesPassword))
            {
                string reportingServicesDomain = webConfigManager.ReportingServicesDomain;
                if (reportingServicesDomain == null) reportingServicesDomain = "";
                credentials = new NetworkCredential(webConfigManager.ReportingServicesUsername, 
                    webConfigManager.ReportingServicesPassword, reportingServicesDomain);
            }

            reportingService.Credentials = credentials;
            reportingService.Url = webConfigManager.ReportingServicesUrl;
            return reportingService;
           
        }

        public void DeployDataSource(CymeVikWebConfigManager webConfigManager)
        {
            ReportingService reportingService = GetReportingService(webConfigManager);

            CreateIfNotExist(reportingService, webConfigManager.ReportsRootPath);
        
            // Falls back to the main database connection string when no report-specific one is
            // set.
            string connectionString = webConfigManager.ReportDbConnectionString;
            if (StringUtils.IsEmpty(connectionString))
            {
                connectionString = webConfigManager.DbConnectionString;
            }

            DataSourceDefinition definition = new DataSourceDefinition();
            definition.CredentialRetrieval = CredentialRetrievalEnum.Integrated;
            definition.ConnectString = connectionString;
            definition.Enabled = true;
            // The *Specified flags make the XML serializer send Enabled and ImpersonateUser;
            // without them, those values would be left out of the request.
            definition.EnabledSpecified = true;
            definition.Extension = "SQL";
            definition.ImpersonateUser = false;
            definition.ImpersonateUserSpecified = true;
            definition.Prompt = null;
            definition.WindowsCredentials = false;

            if (!StringUtils.IsEmpty(webConfigManager.ReportingServicesUsername) &&
                !StringUtils.IsEmpty(webConfigManager.ReportingServicesPassword))
            {
                // With configured reporting credentials, Integrated is replaced by None, so the
                // data source does not pass on the caller's Windows identity.
                definition.CredentialRetrieval = CredentialRetrievalEnum.None;
            }
                // true overwrites an existing data source of the same name.
                reportingService.CreateDataSource(DATASOURCE_NAME, webConfigManager.ReportsRootPath, true, definition, null);
        }

        /// <summary>
        /// Adds a policy giving Content Manager on /ReportFolder to the user, or to the configured
        /// reporting username when a password is set too, unless a policy for that name already
        /// exists. found stays true only when no policy matches. SetPolicies then replaces the
        /// folder's policy list with the old entries plus the new one.
        /// </summary>
        public void AssignRoles(string username, CymeVikWebConfigManager webConfigManager)
        {
            ReportingService reportingService = GetReportingService(webConfigManager);

            bool assignRoles;
            Policy[] policies = reportingService.GetPolicies("/" + webConfigManager.ReportFolder, out assignRoles);

            if (!StringUtils.IsEmpty(webConfigManager.ReportingServicesUsername) &&
                !StringUtils.IsEmpty(webConfigManager.ReportingServicesPassword))
            {
                username = webConfigManager.ReportingServicesUsername;
            }

            bool found = true;
            foreach (Policy policy in policies)
            {
                if (policy.GroupUserName == username)
                {
                    found = false;
                }
            }
            if (found)
            {
                Policy[] newPolicies = new Policy[policies.Length + 1];
                // create the copy.
                Array.Copy(policies, newPolicies, policies.Length);

                // this user needs access
                Policy sameUserPolicy = new Policy();
                sameUserPolicy.GroupUserName = username;

                newPolicies[newPolicies.Length - 1] = sameUserPolicy;
                sameUserPolicy.Roles = new Role[1];

                Role contentManagerRole = new Role();
                contentManagerRole.Name = "Content Manager";
                sameUserPolicy.Roles[0] = contentManagerRole;
                reportingService.SetPolicies("/" + webConfigManager.ReportFolder, newPolicies);
            }
        }

        public void DeployReport(string pathToReport, CymeVikWebConfigManager webConfigManager)
        {
            ReportingService reportingService = GetReportingService(webConfigManager);

            FileInfo info = new FileInfo(pathToReport);
            String reportName = info.Name;
            // The report name is the file name up to its first dot, so Summary.rdl gives Summary.
            reportName = reportName.Substring(0, reportName.IndexOf('.'));

            // Creates a root-level folder named after DATASOURCE_NAME, ignoring the error if it
            // already exists.
            CreateIfNotExist(reportingService, DATASOURCE_NAME);


            // Read the contents of the file that you want to upload to the reporting service.		
            byte[] definition;

            // If the file cannot be read, the error is passed on to the caller.
            try
            {
                FileStream fileStream = File.OpenRead(pathToReport);
                definition = new Byte[fileStream.Length];
                // The whole file is read with one Read call into a buffer sized to the file's
                // length.
                fileStream.Read(definition, 0, (Int32)(fileStream.Length));
                fileStream.Close();
            }
            catch
            {
                throw;
            }
            
                // true overwrites an existing report of the same name under ReportsRootPath.
                reportingService.CreateReport(reportName, webConfigManager.ReportsRootPath, true, definition, null);
        }

        /// <summary>
        /// Removes one leading slash and creates the folder directly under the root "/". Every
        /// SoapException is ignored and taken to mean the folder already exists, whatever its
        /// cause.
        /// </summary>
        private void CreateIfNotExist(ReportingService reportingService, string folder)
        {
            // creating the folder.
            try
            {
                string f = folder;
                if (f.StartsWith("/"))
                {
                    f = folder.Substring(1);
                }
                reportingService.CreateFolder(f, "/", null);
            }
            catch (System.Web.Services.Protocols.SoapException)
            {
                // folder already exists
            }
        }

        /// <summary>
        /// Searches ReportsRootPath recursively and returns the first report whose name matches
        /// exactly, or null if none does.
        /// </summary>
        public CatalogItem GetReport(string reportName, CymeVikWebConfigManager webConfigManager)
        {
            ReportingService reportingService = GetReportingService(webConfigManager);

            foreach (CatalogItem item in reportingService.ListChildren(webConfigManager.ReportsRootPath, true))
            {
                if (item.Type == ItemTypeEnum.Report && item.Name == reportName)
                {
                    return item;
                }
            }
            return null;
        }


        public ICollection GetReports(bool includeDoubleDataEntryReport, CymeVikWebConfigManager webConfigManager)
        {
            ReportingService reportingService = GetReportingService(webConfigManager);
            
            // sort the results
            CatalogItem[] items = reportingService.ListChildren(webConfigManager.ReportsRootPath, true);
            // SortedList orders reports by name. A duplicate name, including a server report named
            // Double Data Entry Summary, makes Add throw ArgumentException.
            SortedList reports = new SortedList();
            for (int i = 0; i < items.Length; i++)
            {
                CatalogItem item = items[i];
                if (item.Type == ItemTypeEnum.Report)
                {
                    String name = item.Name;
                    String path = item.Path;
                    String description = item.Description;
                    reports.Add(name, new ReportObject(description, name, path));
                }
            }

            // The added entry gets an empty path because it is added here, not listed from the
            // server.
            if (includeDoubleDataEntryReport)
            {
                String name = "Double Data Entry Summary";
                String description = "Summarizes the status of double data entry.";
                String path = "";
                reports.Add(name, new ReportObject(description, name, path));
            }

            return reports.Values;
        }

        /// <summary>
        /// Deletes every report and data source found under ReportsRootPath, then the folder
        /// itself. Any exception ends the work and is discarded, so a partial removal is not
        /// reported to the caller.
        /// </summary>
        public void RemoveReportsFromServer(CymeVikWebConfigManager webConfigManager)
        {
            ReportingService reportingService = GetReportingService(webConfigManager);

            try
            {
                foreach (CatalogItem item in reportingService.ListChildren(webConfigManager.ReportsRootPath, true))
                {
                    if (item.Type == ItemTypeEnum.Report || item.Type == ItemTypeEnum.DataSource)
                    {
                        reportingService.DeleteItem(item.Path);
                    }
                }
                reportingService.DeleteItem(webConfigManager.ReportsRootPath);
            }
            catch
            {}
        }


        /// <summary>
        /// When no report has that name, GetReport returns null and item.Path throws
        /// NullReferenceException; false asks for the stored parameter definitions without
        /// evaluating them for rendering.
        /// </summary>
        public ReportParameter[] GetReportParameters(String reportName, CymeVikWebConfigManager webConfigManager)
        {
            CatalogItem item = GetReport(reportName, webConfigManager);
            ReportingService reportingService = GetReportingService(webConfigManager);

            ReportParameter[] parameters = reportingService.GetReportParameters(item.Path, null, false, null, null);
            return parameters;
        }

        public ReportParameter[] GetReportParametersForRendering(String reportName, System.Data.SqlTypes.SqlInt32 projectId, 
            CymeVikWebConfigManager webConfigManager)
        {
            // Wraps the project id as the single ProjectId value in string form; SqlInt32.Null
            // becomes the text Null.
            ParameterValue[] values = new ParameterValue[1];
            values[0] = new ParameterValue();
            values[0].Name = "ProjectId";
            values[0].Value = projectId.ToString();

            return GetReportParametersForRendering(reportName, values, webConfigManager);
        }

        public ReportParameter[] GetReportParametersForRendering(String reportName, ParameterValue[] values,
            CymeVikWebConfigManager webConfigManager)
        {
            CatalogItem item = GetReport(reportName, webConfigManager);
            ReportingService reportingService = GetReportingService(webConfigManager);

            // With forRendering true, the server evaluates the parameters, such as their defaults
            // and valid values, using the given values.
            ReportParameter[] parameters = reportingService.GetReportParameters(item.Path, null, true, values, null);
            return parameters;
        }
    }
}
