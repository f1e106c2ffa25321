using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Web;
using CymeVik.Common.Core.Applications;
using static CymeVik.Common.Core.Applications.ResourceContext;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Core
{
    public class PageInfo
    {
        #region Private Fields

        private string _id;
        private string _name;
        private string _nameSpace;
        private NameValueCollection NewUiMap = new NameValueCollection
                                          {
                                              {"customers/[0-9]+/projects/[0-9/]*reportTemplates/[0-9]*update","ReportTemplates/Update" },
                                              {"customers/[0-9]+/projects/[0-9/]*reportTemplates/[0-9]*/update","ReportTemplates/Update" },

                                              {"customers/[0-9]+/projects/[0-9/]*subjects/queries/report","Reports/Query" },
                                              {"customers/[0-9]+/reports/canned/projectSummary","Reports/ProjectSummary" },
                                              {"customers/[0-9]+/projects/index","Projects/Default" },
                                              {"customers/[0-9]+/projects/[0-9/]*subjects","Subject/Overview" },
                                              {"users/[0-9/]*projects/[0-9/]*authorizations/update","Projects/UserRoleAssignments" },
                                              {"customers/[0-9/]*/users/newPage","User/Update" },
                                              {"users/[0-9/]*overview","User/Overview" },
                                          };

        #endregion

        #region Public Properties

        /// <summary>
        ///   Description
        /// </summary>
        /// <remarks>
        ///   Null, if not defined
        /// </remarks>
        public string Description
        {
            get { return ResourceProvider.GetDescription(ResourceType.Page, Id); }
        }

        public string DisplayName { get; set; }

        public string HelpId { get; set; }

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// The Name of the Page without the '.aspx'
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        public string NameSpace
        {
            get { return _nameSpace; }
        }
        #endregion

        public PageInfo(HttpRequest request)
        {
            Init(request.FilePath, request.ApplicationPath);
        }
        private PageInfo()
        { }
        public PageInfo(string applicationPath, string url)
        {

            // Patterns are tried in insertion order and the first match wins, so a more specific
            // pattern must come before a broader one it overlaps with. The subjects/queries/report
            // entry sits above the plain subjects entry for this reason.
            foreach (var pattern in NewUiMap.Keys)
            {
                // Regex.IsMatch matches anywhere in the url because the patterns have no anchors.
                // The matched value is treated like a file path, so "ReportTemplates/Update"
                // becomes namespace "ReportTemplates", name "Update" and HelpId
                // "reporttemplates_update".
                if (Regex.IsMatch(url, pattern.ToString(), RegexOptions.IgnoreCase))
                {
                    InitNamespace((string) NewUiMap[pattern.ToString()]);
                    return;
                }
            }

            // When no pattern matches, the url is handled as a physical file path and the
            // application path is stripped from it.
            Init(url, applicationPath);

        }

        public static PageInfo CreateForTest(string helpId)
        {
            return new PageInfo {HelpId = helpId};
        }
        public override string ToString()
        {
            return string.Format("HelpId: {0}, Name: {1}, Namespace: {2}", HelpId, Name, NameSpace);
        }

        private void Init(string filePath, string applicationPath)
        {
            //Get rid of the application path found in the first part of the url

            int pos = filePath.IndexOf(applicationPath, 0, StringComparison.CurrentCultureIgnoreCase) + applicationPath.Length;
            filePath = filePath.Substring(pos);

            //Make sure there is a leading slash
            filePath = UrlUtils.Combine("/", filePath);

            // The Areas, app and WebForms folders are removed so pages under them get the same ids
            // as pages at the root. Only these two casings of "areas" are handled.
            filePath = filePath.Replace("/Areas/", "/");
            filePath = filePath.Replace("/areas/", "/");
            filePath = filePath.Replace("/app/", "/");

            filePath = filePath.Replace("/WebForms/", "/");

            //If filePath still begins with '/', get rid of it
            if (filePath.StartsWith("/"))
            {
                filePath = filePath.Substring(1);
            }

            // For example "/Areas/Projects/Default.aspx" reaches this point as
            // "Projects/Default.aspx".
            InitNamespace(filePath);
        }

        /// <summary>
        /// Turns a relative page path into the namespace, the Id, the Name, the DisplayName and the
        /// HelpId. Id must be set before the resource lookup below because the lookup uses it.
        /// </summary>
        private void InitNamespace(string filePath)
        {
            //Using '.' for namespace can conflict with directories with a '.' in thier names so use a special 
            //Character like '_' in page names.  ie:  MyPage_1.aspx

            //Remove the file extension
            _nameSpace = FileUtils.RemoveExtension(filePath);

            //Replace '/' with '.' for namespace
            _nameSpace = _nameSpace.Replace('/', '.');

            //Lower case the Namespace as our Help Id.  Use underbars instead of dots to be XML friendly
            _id = _nameSpace.ToLower().Replace("mvc.", "");

            //Get the name of the Page File (should be the last part of the namespace)
            var i = _nameSpace.LastIndexOf('.');
            // i > 0 excludes a leading dot. A path with no folder uses the whole path as the name.
            if (i > 0)
            {
                _name = _nameSpace.Substring(i + 1);
                _nameSpace = _nameSpace.Substring(0, i);
            }
            else
            {
                _name = _nameSpace;
            }
            //We want the Title of the previous directory as the page name if is the Default.aspx
            if (_name.ToLower() == "default")
            {
                // A default page takes its name from the parent folder, so "Projects.Default" gets
                // the name "Projects".
                i = _nameSpace.LastIndexOf('.');
                if (i > 0)
                {
                    _name = _nameSpace.Substring(i + 1);
                }
                else
                {
                    _name = _nameSpace;
                }
            }

            //Lookup display name in resources, use name if not found
            string text = ResourceProvider.GetText(ResourceType.Page, Id);
            if (string.IsNullOrEmpty(text))
            {
                text = Name;
                // Without a resource text the name is split at capitals, so "ProjectSummary"
                // becomes something like "Project Summary".
                text = StringUtils.AddSpacesBeforeCapitalsAndUppercaseId(text);
            }
            DisplayName = text;
            // Dots become underscores in the help id, so "projects.default" becomes
            // "projects_default".
            HelpId = _id.Replace(".", "_");
        }
    }
}
