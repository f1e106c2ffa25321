/*
 * Holds one project's settings as read-only values set once through the constructor, plus two
 * mutable parts: a license built lazily from the stored key and cached, and a role-site data set
 * that callers assign after construction. The role and site lookups all scan that data set's
 * UserRoleProjectSite table, so the data set must be assigned before any of them runs. Rows with
 * no site stand for int.MinValue in the lookups that return or compare site ids. Projects order
 * and print by their name.
 */
using System;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.License;
using CymeVik.Common.Core.Utils;
using System.Data;
using CymeVik.Business.Randomizers;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Projects
{
    public class ProjectValue : IComparable
    {
        private readonly bool _areSubjectsScreened;
        private readonly bool _allowDoubleDataEntry;
        private readonly bool _allowSubjectsAccessToFormHistory;
        private readonly bool _allowSubjectsToEditPastForms;
        private readonly bool _allowSubjectsToTurnOffNotifications;
        private readonly bool _allowSubjectsToLogin;
        private readonly BlindingMethod _blindingMethod;
        private readonly bool _isAdverseEventInfoShown;
        private readonly bool _isCrossSectionalStudy;
        private readonly bool _isDiagnosisInfoShown;
        private readonly bool _isMedicationInfoShown;
        private readonly bool _isRandomizationConfigured;
        private readonly bool _isReferenceIdExportAllowed;
        private readonly bool _isSubjectNameExportAllowed;
        private readonly bool _isSubjectNameShown;
        private readonly bool _isProjectSpecificIdExportAllowed;
        private readonly bool _useChangeReason;
        private readonly bool _useElectronicSignatures;
        private readonly bool _useProjectSpecificId;
        private readonly bool _useRandomization;
        private readonly bool _useVersioning;
        private readonly string _licenseKey;
        private readonly string _nameForSubjectDataEntry;
        private readonly int _projectId;
        private readonly string _projectName;
        /// <summary>
        /// Filled on the first read of CymeVikLicense; once a license object exists it is kept even
        /// when invalid, so the key is not parsed again, while a null result leaves this empty and
        /// the next read tries again.
        /// </summary>
        private CymeVikLicense _cymeVikLicense;
        /// <summary>
        /// The only state the role and site lookups read; it is null until the setter runs, so
        /// assign it before calling any of them.
        /// </summary>
        private UserRoleProjectSiteDataSet _userRoleProjectSiteDataSet;

        public bool AreSubjectsScreened
        {
            get
            {
                return this._areSubjectsScreened;
            }
        }

        public bool AllowDoubleDataEntry
        {
            get
            {
                return this._allowDoubleDataEntry;
            }
        }

        public bool AllowSubjectsAccessToFormHistory
        {
            get
            {
                return this._allowSubjectsAccessToFormHistory;
            }
        }

        public bool AllowSubjectsToEditPastForms
        {
            get
            {
                return this._allowSubjectsToEditPastForms;
            }
        }

        public bool AllowSubjectsToTurnOffNotifications
        {
            get
            {
                return this._allowSubjectsToTurnOffNotifications;
            }
        }

        public bool AllowSubjectsToLogin
        {
            get
            {
                return this._allowSubjectsToLogin;
            }
        }

        public BlindingMethod BlindingMethod
        {
            get
            {
                return this._blindingMethod;
            }
        }

        /// <summary>
        /// Returns the subject-facing name when StringUtils.IsEmpty says it is set, and otherwise
        /// falls back to ProjectName, so callers always get one of the two names.
        /// </summary>
        public string EffectiveNameForSubjectDataEntry
        {
            get
            {
                if (!StringUtils.IsEmpty(this._nameForSubjectDataEntry))
                    return this._nameForSubjectDataEntry;
                else
                    return this.ProjectName;
            }
        }

        public bool IsAdverseEventInfoShown
        {
            get
            {
                return this._isAdverseEventInfoShown;
            }
        }

        public bool IsCrossSectionalStudy
        {
            get
            {
                return this._isCrossSectionalStudy;
            }
        }

        public bool IsDiagnosisInfoShown
        {
            get
            {
                return this._isDiagnosisInfoShown;
            }
        }

        public bool IsMedicationInfoShown
        {
            get
            {
                return this._isMedicationInfoShown;
            }
        }

        public bool IsProjectSpecificIdExportAllowed
        {
            get
            {
                return this._isProjectSpecificIdExportAllowed;
            }
        }

        public bool IsRandomizationConfigured
        {
            get
            {
                return this._isRandomizationConfigured;
            }
        }

        public bool IsReferenceIdExportAllowed
        {
            get
            {
                return this._isReferenceIdExportAllowed;
            }
        }

        public bool IsSubjectNameExportAllowed
        {
            get
            {
                return this._isSubjectNameExportAllowed;
            }
        }

        public bool IsSubjectNameShown
        {
            get
            {
                return this._isSubjectNameShown;
            }
        }

        public string NameForSubjectDataEntry
        {
            get
            {
                return this._nameForSubjectDataEntry;
            }
        }

        public int ProjectId
        {
            get
            {
                return this._projectId;
            }
        }

        public string ProjectName
        {
            get
            {
                return this._projectName;
            }
        }

        /// <summary>
        /// Creation is skipped when the key text equals the project id written as a number, for
        /// example project 42 with key "42", and the result is then null. Otherwise the key is
        /// turned into a license on first read, and a null or invalid license gives null, so
        /// callers need only a null check.
        /// </summary>
        public CymeVikLicense CymeVikLicense
        {
            get
            {
                if (this._cymeVikLicense == null && this._licenseKey != this.ProjectId.ToString())
                    this._cymeVikLicense = CymeVikLicense.CreateFromLicenseKey(this._licenseKey);
                if (this._cymeVikLicense == null)
                    return null;
                if (!this._cymeVikLicense.IsValid)
                    return null;
                return this._cymeVikLicense;
            }
        }

        public bool UseChangeReason
        {
            get
            {
                return this._useChangeReason;
            }
        }

        public bool UseElectronicSignatures
        {
            get
            {
                return this._useElectronicSignatures;
            }
        }

        public bool UseProjectSpecificId
        {
            get
            {
                return this._useProjectSpecificId;
            }
        }

        public bool UseRandomization
        {
            get
            {
                return this._useRandomization;
            }
        }

        public bool UseVersioning
        {
            get
            {
                return this._useVersioning;
            }
        }

        public UserRoleProjectSiteDataSet UserRoleProjectSiteDataSet
        {
            get
            {
                return this._userRoleProjectSiteDataSet;
            }
            set
            {
                this._userRoleProjectSiteDataSet = value;
            }
        }

        /// <summary>
        /// Only the id is set: every bool flag is false, the names and license key are null, and
        /// the data set must still be assigned before any lookup.
        /// </summary>
        public ProjectValue(int projectId)
        {
            this._projectId = projectId;
        }

        /// <summary>
        /// Each argument is copied into its matching field; the many bool parameters are
        /// positional, so a swapped pair still compiles and silently changes settings.
        /// </summary>
        public ProjectValue(int projectId, string projectName, string nameForSubjectDataEntry, bool areSubjectsScreened, bool allowSubjectsToLogin, bool allowDoubleDataEntry, BlindingMethod blindingMethod, bool isCrossSectionalStudy, bool isMedicationInfoShown, bool isDiagnosisInfoShown, bool isAdverseEventInfoShown, bool isSubjectNameShown, bool isSubjectNameExportAllowed, bool isReferenceIdExportAllowed, bool useProjectSpecificId, bool isProjectSpecificIdExportAllowed, bool allowSubjectsAccessToFormHistory, bool allowSubjectsToEditPastForms, bool allowSubjectsToTurnOffNotifications, bool useChangeReason, bool useElectronicSignatures, bool useRandomization, bool isRandomizationConfigured, bool useVersioning, string licenseKey)
        {
            this._projectId = projectId;
            this._projectName = projectName;
            this._nameForSubjectDataEntry = nameForSubjectDataEntry;
            this._areSubjectsScreened = areSubjectsScreened;
            this._allowSubjectsToLogin = allowSubjectsToLogin;
            this._allowDoubleDataEntry = allowDoubleDataEntry;
            this._blindingMethod = blindingMethod;
            this._isCrossSectionalStudy = isCrossSectionalStudy;
            this._isMedicationInfoShown = isMedicationInfoShown;
            this._isDiagnosisInfoShown = isDiagnosisInfoShown;
            this._isAdverseEventInfoShown = isAdverseEventInfoShown;
            this._isSubjectNameShown = isSubjectNameShown;
            this._isSubjectNameExportAllowed = isSubjectNameExportAllowed;
            this._isReferenceIdExportAllowed = isReferenceIdExportAllowed;
            this._useProjectSpecificId = useProjectSpecificId;
            this._isProjectSpecificIdExportAllowed = isProjectSpecificIdExportAllowed;
            this._allowSubjectsAccessToFormHistory = allowSubjectsAccessToFormHistory;
            this._allowSubjectsToEditPastForms = allowSubjectsToEditPastForms;
            this._allowSubjectsToTurnOffNotifications = allowSubjectsToTurnOffNotifications;
            this._useChangeReason = useChangeReason;
            this._useElectronicSignatures = useElectronicSignatures;
            this._useRandomization = useRandomization;
            this._isRandomizationConfigured = isRandomizationConfigured;
            this._useVersioning = useVersioning;
            this._licenseKey = licenseKey;
        }

        /// <summary>
        /// Orders by project name with string's culture-sensitive CompareTo; the id plays no part,
        /// so two projects sharing a name compare as equal.
        /// </summary>
        public int CompareTo(object compareObject)
        {
            ProjectValue other = compareObject as ProjectValue;
            return this._projectName.CompareTo(other._projectName);
        }

        /// <summary>
        /// Returns true on the first row whose role matches; ANY_PROJECT_ROLE matches every row, so
        /// it only asks whether the table has any row at all, and an empty table gives false for
        /// every role.
        /// </summary>
        public bool DoesRoleExist(UserRoleEnum role)
        {
            foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow userRoleProjectSiteRow in this._userRoleProjectSiteDataSet.UserRoleProjectSite)
            {
                UserRoleEnum roleFromId = UserRoleEnum.GetRoleFromId(userRoleProjectSiteRow.RoleId);
                if (roleFromId == role || role == UserRoleEnum.ANY_PROJECT_ROLE)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same role rule as DoesRoleExist, but the row's site must also equal siteId.
        /// </summary>
        public bool DoesSiteExistInRole(UserRoleEnum role, int siteId)
        {
            foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow userRoleProjectSiteRow in this._userRoleProjectSiteDataSet.UserRoleProjectSite)
            {
                UserRoleEnum roleFromId = UserRoleEnum.GetRoleFromId(userRoleProjectSiteRow.RoleId);
                // A row without a site is read as int.MinValue, so passing int.MinValue finds rows
                // with no site: with rows (role 1, site 3) and (role 2, no site), role 2 with
                // int.MinValue returns true while role 2 with site 3 returns false.
                int num = userRoleProjectSiteRow.IsSiteIdNull() ? int.MinValue : userRoleProjectSiteRow.SiteId;
                if (num == siteId && (roleFromId == role || role == UserRoleEnum.ANY_PROJECT_ROLE))
                    return true;
            }
            return false;
        }

        public int GetFirstSiteForRole(UserRoleEnum role)
        {
            foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow userRoleProjectSiteRow in this._userRoleProjectSiteDataSet.UserRoleProjectSite)
            {
                // Unlike the other lookups, ANY_PROJECT_ROLE is not treated as a wildcard here,
                // and a matching row with no site gives int.MinValue.
                if (UserRoleEnum.GetRoleFromId(userRoleProjectSiteRow.RoleId) == role)
                    return userRoleProjectSiteRow.IsSiteIdNull() ? int.MinValue : userRoleProjectSiteRow.SiteId;
            }
            // Reached when no row has the role, giving the same int.MinValue as a matching row
            // with no site, so callers cannot tell the two cases apart from the result.
            return int.MinValue;
        }

        /// <summary>
        /// Builds a DataView over the table itself rather than a copy: the filter text is like
        /// "RoleId=3", the sort is empty and only current, non-deleted rows show. The role's
        /// IntValue is used as it is, so ANY_PROJECT_ROLE is no wildcard here and matches only rows
        /// with that exact id.
        /// </summary>
        public DataView GetProjectSitesForRole(UserRoleEnum role)
        {
            string filter = "RoleId=" + role.IntValue;
            return new DataView(this._userRoleProjectSiteDataSet.UserRoleProjectSite, filter, string.Empty, DataViewRowState.CurrentRows);
        }

        /// <summary>
        /// Searches every row regardless of role and returns the first name for that site; rows
        /// with no site are skipped, so int.MinValue never matches, and an unknown site gives an
        /// empty string.
        /// </summary>
        public string GetSiteNameFromId(int siteId)
        {
            foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow userRoleProjectSiteRow in this._userRoleProjectSiteDataSet.UserRoleProjectSite)
            {
                if (!userRoleProjectSiteRow.IsSiteIdNull() && userRoleProjectSiteRow.SiteId == siteId)
                    return userRoleProjectSiteRow.SiteName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gives the project name, the same value CompareTo orders by.
        /// </summary>
        public override string ToString()
        {
            return this._projectName;
        }
    }
}
