/*
 * Carries the settings for one raw import run: the action, which is fixed at construction; flags
 * that pick which tables have their ids replaced by the ids of existing records matched on a
 * natural key; and whether project-management variables are kept. RawImportPreProcessor reads
 * ShouldGetGuidsByCode, MatchUniversalSubjectVariablesByCode and ImportUniversalProjectVariables
 * while it converts an archive.
 */
using System;

namespace CymeVik.Business.RawImportExport
{
    public class RawImportOptions
    {
        private bool _importAsNewEntities;

        /// <summary>
        /// Only applicable to CreateProject and CreateProjectAndImportData
        /// </summary>
        public bool ImportAsNewEntities
        {
            set
            {
                // Action is set by the constructor, which runs before any object initializer, so
                // this check always sees the final action. Setting true under another action
                // throws, and setting false always succeeds.
                if (value &&
                    (Action != RawImportActionEnum.CreateProject && Action != RawImportActionEnum.CreateProjectAndImportData))
                {
                    throw new Exception("Invalid Import Options Combination: Import As New Entities is only valid when creating a new project");
                }
                _importAsNewEntities = value;
            }
            get { return _importAsNewEntities; }
        }
        public bool ImportUniversalProjectVariables { set; get; }
        public bool MatchMedicationsByTradeName { set; get; }
        public bool MatchMedicationClassesByName { set; get; }
        public bool MatchSitesByCode { set; get; }
        public bool MatchSubjectsByReferenceId { get; set; }
        public bool MatchUniversalSubjectVariablesByCode { set; get; }
        /// <summary>
        /// A write-only shortcut that sets five match flags at once. MatchSubjectsByReferenceId is
        /// not among them and has to be set on its own.
        /// </summary>
        public bool MatchUniversalsByCode
        {
            set
            {
                MatchMedicationsByTradeName = value;
                MatchMedicationClassesByName = value;
                MatchSitesByCode = value;
                MatchUsersByLoginName = value;
                MatchUniversalSubjectVariablesByCode = value;
            }
        }
        public bool MatchUsersByLoginName { set; get; }
        public RawImportActionEnum Action { get; private set; }
        public RawImportOptions(RawImportActionEnum action)
        {
            Action = action;
            // Defaults to keeping project-management variables. Setting it to false makes the
            // pre-processor strip them from the universal variable tables.
            ImportUniversalProjectVariables = true;
        }

        /// <summary>
        /// Maps a table name to its flag, for example "Site" with MatchSitesByCode true gives true.
        /// Universal subject variables are matched through a separate pass, not here.
        /// </summary>
        public bool ShouldGetGuidsByCode(string name)
        {
            if (MatchSitesByCode && name == "Site") return true;
            if (MatchMedicationsByTradeName && name == "Medication") return true;
            if (MatchMedicationClassesByName && name == "MedicationClass") return true;
            if (MatchUsersByLoginName && name == "Users") return true;
            if (MatchSubjectsByReferenceId && name == "Subject") return true;
            return false;
        }
    }
}
