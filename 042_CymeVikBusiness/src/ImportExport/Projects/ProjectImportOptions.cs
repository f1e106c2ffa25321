/*
 * Holds the settings that steer a project import, in addition to the user and customer ids kept by
 * ImportOptions. In the import code shown, ProjectDataImport reads LicenseKey and ProjectName, and
 * the whole object is passed on to the site, user and variable group imports.
 */
using System.Collections.Generic;

namespace CymeVik.Business.ImportExport.Projects
{
    public class ProjectImportOptions : ImportOptions
    {
        public bool CorrectVariableCodeErrors { get; set; }
        public bool CreateSitesThatDoNotExist { get; set; }
        public bool DoNotImportSubjectVariables { get; set; }
        public bool ImportUserRoleAssignments { get; set; }
        public string LicenseKey { get; set; }
        public string ProjectName { get; set; }
        public bool SkipUsersThatExist { get; set; }
        public bool RenameConflictingInstallationLevelCodes { get; set; }
        public IDictionary<string, string> UsernameMapping { get; set; }
        public IEnumerable<string> UsersToSkipOnImport { get; set; }

        public ProjectImportOptions()
        {
        }

        public ProjectImportOptions(int userId, int customerId)
            : base(userId, customerId)
        {
        }

        /// <summary>
        /// Convenience constructor that also sets CreateSitesThatDoNotExist.
        /// </summary>
        public ProjectImportOptions(int userId, int customerId, bool createSitesThatDoNotExist)
            : base(userId, customerId)
        {
            CreateSitesThatDoNotExist = createSitesThatDoNotExist;
        }
    }
}
