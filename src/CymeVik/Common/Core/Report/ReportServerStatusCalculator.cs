/*
 * Checks a Reporting Services server. The constructor builds a ReportingService proxy from the
 * configured URL and credentials. GetServerStatus then runs three checks in order: a root search,
 * a listing under the configured reports root, and a match of each local .rdl file against the
 * report names in that listing. It returns the first failure message, or an empty string when all
 * pass. The listing is fetched once into Reports, so DoesExist reuses it for every file.
 * ReportObject is a separate read-only holder for a description, a name and a relative URL.
 */
using System;
using System.IO;
using CymeVik.Common.Core.Configuration;
using CymeVik.Common.Core.ReportingServices;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.CymeVikReportingService;

namespace CymeVik.Common.Core.Report
{
    /// <summary>
    /// This analyzes the reporting services server.
    /// </summary>
    public class ReportServerStatusCalculator
    {
        /// <summary>
        /// Null until Reports is first read, then kept for the life of the object. Reports deployed
        /// after that are not seen by this instance.
        /// </summary>
        private CatalogItem[] _reports;
        private ReportingService _reportingService;
        private CymeVikWebConfigManager _webConfigManager;

        #region Properties
        public CatalogItem[] Reports
        {
            get
            {
                if (_reports == null)
                {
                    // Passing true lists every descendant of the reports root, so reports in
                    // subfolders are found by DoesExist too.
                    _reports = _reportingService.ListChildren(_webConfigManager.ReportsRootPath, true);
                }
                return _reports;
            }
        }
        #endregion

        #region Constructors
        public ReportServerStatusCalculator(CymeVikWebConfigManager webConfigManager)
        {
            _webConfigManager = webConfigManager;
            ReportsManager reportsManager = new ReportsManager(_webConfigManager.ReportingServicesUrl, _webConfigManager.ReportingServicesUsername, _webConfigManager.ReportingServicesPassword, _webConfigManager.ReportingServicesDomain);
            _reportingService = reportsManager.GetReportingService(false);
        }
        #endregion // Constructors

        #region Public Methods
        /// <summary>
        /// Determines if all reports are deployed.
        /// </summary>
        /// <returns></returns>
        public string GetServerStatus()
        {
            // Connection runs first, so an unreachable server is reported with the server's own
            // error message rather than the generic "not deployed" text.
            string connectionStatus = CanConnect(_webConfigManager);
            if (!string.IsNullOrEmpty(connectionStatus))
            {
                return connectionStatus;
            }

            // Besides testing the listing, reading Reports here fills the cache that the loop
            // below relies on. Any exception from the listing is turned into the same fixed
            // message.
            try
            {
                //
                // See if reports can be listed.
                //
                CatalogItem[] items = this.Reports;
            }
            catch
            {
                return "Reports are not deployed";
            }

            // When the configured folder does not exist, the search falls back to "Reports",
            // relative to the process's current directory. If that folder is missing too,
            // Directory.GetFiles throws DirectoryNotFoundException, which is not caught here.
            string reportPath = DevelopmentEnvironment.ReportFolder;
            if (!Directory.Exists(reportPath)) reportPath = "Reports";
            string[] reportFileNames = Directory.GetFiles(reportPath, "*.rdl");

            // Stops at the first local file with no matching server report. With no .rdl files at
            // all, the status is the empty success string.
            foreach (string reportFile in reportFileNames)
            {
                if (!DoesExist(reportFile))
                {
                    return "Reports need to be re-deployed.";
                }
            }
            return "";
        }

        /// <summary>
        /// Determines if the connection to the reporting services can take place.  If 
        /// the connection cannot take place, then the error is returned.
        /// </summary>
        /// <param name="webConfigManager"></param>
        /// <returns></returns>
        public string CanConnect(CymeVikWebConfigManager webConfigManager)
        {
            try
            {
                SearchCondition[] conds = new SearchCondition[0];
                // The result is discarded, because only whether the call throws matters. An empty
                // condition array searches from the root "/", and any exception's message becomes
                // the returned status.
                CatalogItem[] items = _reportingService.FindItems("/", BooleanOperatorEnum.Or, conds);
                return "";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// Determines if the report name maps to an rdl existing in the reporting services.
        /// </summary>
        /// <param name="reportName"></param>
        /// <returns></returns>
        public bool DoesExist(string reportName)
        {
            // Turns a path such as "C:\Build\Reports\Summary.rdl" into "Summary". A name with no
            // backslash passes through unchanged, extension included, so "Summary.rdl" alone would
            // not match.
            reportName = GetReportNameFromFileName(reportName);

            for (int i = 0; i < this.Reports.Length; i++)
            {
                CatalogItem item = this.Reports[i];
                // Folders and other item types are skipped. The name test is an exact,
                // case-sensitive string comparison.
                if (item.Type == ItemTypeEnum.Report && item.Name == reportName)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Private Methods
        private static string GetReportNameFromFileName(string reportName)
        {
            if (reportName.IndexOf(@"\") > -1)
            {
                reportName = reportName.Substring(reportName.LastIndexOf(@"\") + 1);
                reportName = reportName.Replace(".rdl", "");
            }
            return reportName;
        }
        #endregion // Private Methods
    }

    /// <summary>
    /// A read-only value object whose three fields are set only by its constructor.
    /// </summary>
    public class ReportObject
    {
        #region Fields
        private string _description;
        private string _name;
        private string _url;
        #endregion

        #region Properties
        public string Description
        {
            get { return _description; }
        }
        public string Name
        {
            get { return _name; }
        }
        /// <summary>
        /// this is a relative URL.
        /// </summary>
        public string Url
        {
            get { return _url; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// url is relative
        /// </summary>
        /// <param name="description"></param>
        /// <param name="name"></param>
        /// <param name="url"></param>
        public ReportObject(string description, string name, string url)
        {
            _description = description;
            _name = name;
            _url = url;
        }
        #endregion
    }
}
