/*
 * Carries the settings for one CDISC import: whether missing sites and users are created and role
 * assignments imported, plus the customer and user ids, project name, license key and file names.
 */
using CymeVik.Data.Xsd;
using CymeVik.Business.Data;

namespace CymeVik.Business.Imports.Cdisc
{
    public class CdiscImporterOptions
    {
        public bool CreateSitesThatDoNotExist { get; set; }
        public bool CreateUsersThatDoNotExist { get; set; }
        public int CustomerId { get; set; }
        public string FileNameOnServer { get; set; }
        public bool ImportUserRoleAssignments { get; set; }
        public string LicenseKey { get; set; }
        public string ProjectName { get; set; }
        public int UserId { get; set; }
        public string UsersFileName { get; set; }
    }
}
