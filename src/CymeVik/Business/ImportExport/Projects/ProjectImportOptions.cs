using System;
using System.Collections.Generic;

namespace CymeVik.Business.ImportExport.Projects
{
    public class ProjectImportOptions : ImportOptions
    {
        private bool _matchUsernameAcrossCustomers;
        public bool CorrectVariableCodeErrors { get; set; }
        public bool CreateSitesThatDoNotExist { get; set; }
        public bool DoNotImportSubjectVariables { get; set; }
        public bool ImportUserRoleAssignments { get; set; }
        public string LicenseKey { get; set; }
        public string ProjectName { get; set; }

        public bool MatchUsernameAcrossCustomers
        {
            set
            {
#if !DEBUG
                if (value)
                {
                    throw new Exception("MatchUsernameAcrossCustomers can be set to true only in DEBUG");
                }
#endif
                _matchUsernameAcrossCustomers = value;
            }
            get => _matchUsernameAcrossCustomers;
        }

        public bool RenameConflictingInstallationLevelCodes { get; set; }

        public bool SkipUsersThatExist { get; set; }

        public IDictionary<string, string> UsernameMapping { get; set; }

        public IEnumerable<string> UsersToSkipOnImport { get; set; }

        public ProjectImportOptions()
        {
        }

        public ProjectImportOptions(int userId, int customerId) : base(userId, customerId)
        {
        }

        public ProjectImportOptions(int userId, int customerId, bool createSitesThatDoNotExist) : base(userId, customerId)
        {
            CreateSitesThatDoNotExist = createSitesThatDoNotExist;
        }
    }
}
