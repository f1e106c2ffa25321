/*
 * Wraps one project record and its related data as a single editable object: a typed ADO.NET
 * project row, plus interval, assigned-site, subject-variable and medication tables and a list of
 * email templates. Nearly every property reads or writes one column of that row through
 * DataSetUtils, so edits build up as DataRow changes, and row states (Added, Modified, Deleted)
 * record what has changed. Site and subject-variable membership is edited by adding rows, deleting
 * them, or reviving a deleted row with RejectChanges when the same key is added again. The full
 * customer site list and the license are loaded on first use and then kept, since nothing in the
 * class clears them. AlignProperties clears flags whose prerequisite flag is off, and requires
 * exactly one anonymous-entry site when anonymous data entry is on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using CymeVik.Business.Batch;
using CymeVik.Business.Config;
using CymeVik.Business.Rewards;
using CymeVik.Business.Sites;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.License;
using CymeVik.Common.Core.Validation;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ProjectsNS
{
    /// <summary>
    /// Built either from tables already loaded for an existing project or, through the customerId
    /// constructor, as a fresh in-memory project whose row starts with a placeholder id and default
    /// settings.
    /// </summary>
    public sealed class Project : IProject
    {
        /// <summary>
        /// The new-project constructor applies this template. It holds a SiteCode tag and a
        /// sequence tag, which are the tags GetProjectSpecificIdTemplateErrors asks for when
        /// IsSubjectSequenceBySite is true, and that constructor also sets that flag to true.
        /// </summary>
        private const string DefaultProjectSpecificIdTemplate = "PI-{SiteCode}-{Seq:0000}";

        /// <summary>
        /// The table that holds the project row. ProjectData returns this same instance, so a
        /// change a caller makes through it is seen by every column-backed property here.
        /// </summary>
        private readonly ProjectDataSet.ProjectDataTable _projectTable;
        /// <summary>
        /// Not readonly, because the Interval setter can replace the table. HasScreeningInterval
        /// always scans whichever table was assigned last.
        /// </summary>
        private IntervalDataSet.IntervalDataTable _intervalTable;
        /// <summary>
        /// Project site rows, looked up by SiteId through FindBySiteId. A row marked with Delete
        /// stays in the table in the Deleted state until changes are accepted, and AddSite depends
        /// on that to bring it back.
        /// </summary>
        private readonly SiteDataSet.SiteTableDataTable _assignedSiteTable;
        /// <summary>
        /// Stays null until AllCustomerSitesTable first loads it. After that, GetAllSites updates
        /// this same table and returns it.
        /// </summary>
        private SiteDataSet.SiteTableDataTable _allCustomerSitesTable;
        /// <summary>
        /// Subject variables linked to the project, looked up by VariableId. They are added,
        /// revived and deleted by the same pattern as the site rows.
        /// </summary>
        private readonly SubjectVariableInProjectDataSet.SubjectVariableInProjectDataTable _subjectVariableTable;

        private readonly MedicationDataSet.MedicationDataTable _projectMedicationTable;
        /// <summary>
        /// Searched by template type. WelcomeEmailTemplate and EncounterDueEmailTemplate each
        /// expect at most one template of their type.
        /// </summary>
        private readonly IList<EmailTemplate> _emailTemplates;

        /// <summary>
        /// Cache behind CymeVikLicense. Nothing in this class resets it, so a LicenseKey change
        /// made after the first read is not reflected in the cached license.
        /// </summary>
        private CymeVikLicense _cymeVikLicense;

        /// <summary>
        /// The first row of _projectTable, or null when the loading constructor gets an empty
        /// table. Every column-backed property reads and writes this row.
        /// </summary>
        private readonly ProjectDataSet.ProjectRow _thisRow;
       
        /// <summary>
        /// The acting user. It is passed to every column setter and stamped as LastUpdateUserId on
        /// every row this class creates.
        /// </summary>
        private readonly int _userId;

        /// <summary>
        /// Shared pattern for the column properties: the getter reads one column of _thisRow
        /// through DataSetUtils, and the setter passes the new value together with the
        /// LastUpdateUserId column and _userId. A column write moves an Unchanged row to Modified,
        /// while an Added row stays Added; HasProjectAttributeChanged and IsNewProject read exactly
        /// those states.
        /// </summary>
        public string AbVersion
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _projectTable.AbVersionColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _projectTable.AbVersionColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public string AdeFailMessage
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _projectTable.AdeFailMessageColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _projectTable.AdeFailMessageColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public string AdePassMessage
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _projectTable.AdePassMessageColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _projectTable.AdePassMessageColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }
        
        /// <summary>
        /// When this is false, AlignProperties also forces DoubleDataEnterAllSubjects to false.
        /// </summary>
        public bool AllowDoubleDataEntry
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.AllowDoubleDataEntryColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.AllowDoubleDataEntryColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// When AlignProperties runs with this true, exactly one live assigned site must carry
        /// ForAnonymousDataEntry. If SubjectAccessible is false, AlignProperties turns this off
        /// first.
        /// </summary>
        public bool AnonymousDataEntry
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.AnonymousDataEntryColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.AnonymousDataEntryColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// Uses expression bodies instead of block accessors but follows the same read/write
        /// pattern as the other flags.
        /// </summary>
        public bool AreAnyVariableGroupsSigned
        {
            get => DataSetUtils.GetBooleanValue(_thisRow, _projectTable.AreAnyVariableGroupsSignedColumn);
            set => DataSetUtils.SetBooleanValue(_thisRow, _projectTable.AreAnyVariableGroupsSignedColumn, value, _projectTable.LastUpdateUserIdColumn, _userId);
        }

        public bool AreSubjectsScreened
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.AreSubjectsScreenedColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.AreSubjectsScreenedColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public string Code
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _projectTable.CodeColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _projectTable.CodeColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// AllCustomerSitesTable also reads this, but only on its first load, so a later change
        /// does not reload the customer site list.
        /// </summary>
        public int CustomerId
        {
            get { return DataSetUtils.GetIntValue(_thisRow, _projectTable.CustomerIdColumn); }
            set { DataSetUtils.SetIntValue(_thisRow, _projectTable.CustomerIdColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public string DataEntryCss
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _projectTable.DataEntryCssColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _projectTable.DataEntryCssColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public string DataEntryScript
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _projectTable.DataEntryScriptColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _projectTable.DataEntryScriptColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// Only kept true while AllowDoubleDataEntry is true; AlignProperties clears it otherwise.
        /// </summary>
        public bool DoubleDataEnterAllSubjects
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.DoubleDataEnterAllSubjectsColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.DoubleDataEnterAllSubjectsColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// A nullable date. The setter goes through SetDateTimeValue with the same user-stamping
        /// arguments as the other setters.
        /// </summary>
        public DateTime? EndDate
        {
            get { return DataSetUtils.GetNullableDateTimeValue(_thisRow, _projectTable.EndDateColumn); }
            set { DataSetUtils.SetDateTimeValue(_thisRow, _projectTable.EndDateColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// Read-only, like HasStratificationFactors and IsSubjectSequenceZero. No setter exists, so
        /// the value comes only from the loaded row.
        /// </summary>
        public bool HasPortal
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.HasPortalColumn); }
        }

        public bool HasStratificationFactors
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.HasStratificationFactorsColumn); }
        }

        /// <summary>
        /// True when any interval lies before baseline or is typed as Screening. For example, an
        /// interval with TimeUnitsFromBaseline of -7 counts even if its usage type is something
        /// else.
        /// </summary>
        public bool HasScreeningInterval
        {
            get
            {
                // Returns at the first match. An empty interval table gives false.
                foreach (var intervalRow in _intervalTable)
                {
                    if (intervalRow.TimeUnitsFromBaseline < 0 || intervalRow.IntervalUsageTypeId == (int)IntervalUsageType.Screening)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Reads the same count column as NumberOfSubjectsScreenedOrEnrolled and is true once that
        /// count is above zero.
        /// </summary>
        public bool HasSubjects
        {
            get { return DataSetUtils.GetIntValue(_thisRow, _projectTable.NumberOfSubjectsInProjectColumn) > 0; }
        }

        /// <summary>
        /// The null-conditional makes this false when no project row exists. A new project's row
        /// stays Added after edits, so this stays false for it as well.
        /// </summary>
        public bool HasProjectAttributeChanged
        {
            get 
            {
                return _thisRow?.RowState == DataRowState.Modified;
            }
        }

        public bool AllVariableGroupsHaveOnePublishedVersion
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.AllVariableGroupsHaveOnePublishedVersionColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.AllVariableGroupsHaveOnePublishedVersionColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }


        /// <summary>
        /// The getter returns the table itself and the setter stores the reference it is given.
        /// Edits made through either side are shared with the caller.
        /// </summary>
        public IntervalDataSet.IntervalDataTable Interval
        {
            get { return _intervalTable; }
            set { _intervalTable = value; }
        }

        public bool IsAdverseEventInfoShown
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.IsAdverseEventInfoShownColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.IsAdverseEventInfoShownColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public bool IsMedicationInfoShown
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.IsMedicationInfoShownColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.IsMedicationInfoShownColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// The new-project constructor adds its row through AddProjectRow, which leaves the row
        /// Added. This therefore reads true until changes on the table are accepted.
        /// </summary>
        public bool IsNewProject
        {
            get { return _thisRow.RowState == DataRowState.Added; }
        }

        public bool IsProjectSpecificIdEditAllowed
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.IsProjectSpecificIdEditAllowedColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.IsProjectSpecificIdEditAllowedColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public bool IsProjectSpecificIdExportAllowed
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.IsProjectSpecificIdExportAllowedColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.IsProjectSpecificIdExportAllowedColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public bool IsReferenceIdExportAllowed
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.IsReferenceIdExportAllowedColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.IsReferenceIdExportAllowedColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public bool IsSubjectNameExportAllowed
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.IsSubjectNameExportAllowedColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.IsSubjectNameExportAllowedColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public bool IsSubjectNameShown
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.IsSubjectNameShownColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.IsSubjectNameShownColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public bool IsSubjectSequenceBySite
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.IsSubjectSequenceBySiteColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.IsSubjectSequenceBySiteColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public DateTime? LastUpdateDate
        {
            get { return DataSetUtils.GetNullableDateTimeValue(_thisRow, _projectTable.LastUpdateDateColumn); }
            set { DataSetUtils.SetDateTimeValue(_thisRow, _projectTable.LastUpdateDateColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// Changing this after CymeVikLicense has been read does not rebuild the cached license.
        /// </summary>
        public string LicenseKey
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _projectTable.LicenseKeyColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _projectTable.LicenseKeyColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public int? MaxEnrollment
        {
            get { return DataSetUtils.GetNullableIntValue(_thisRow, _projectTable.MaxEnrollmentColumn); }
            set { DataSetUtils.SetIntValue(_thisRow, _projectTable.MaxEnrollmentColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// The new-project constructor seeds this from the application database settings, and it
        /// stays null when those settings are absent.
        /// </summary>
        public int? RewardPointsPerDollar
        {
            get { return DataSetUtils.GetNullableIntValue(_thisRow, _projectTable.RewardPointsPerDollarColumn); }
            set { DataSetUtils.SetIntValue(_thisRow, _projectTable.RewardPointsPerDollarColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// Stored as an integer id and cast to and from ProjectStatus. Any integer round-trips,
        /// even one with no named enum member.
        /// </summary>
        public ProjectStatus Status
        {
            get { return (ProjectStatus)DataSetUtils.GetIntValue(_thisRow, _projectTable.StatusIdColumn); }
            set { DataSetUtils.SetIntValue(_thisRow, _projectTable.StatusIdColumn, (int) value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// Reads the row's original version, meaning the value before the current edits. Comparing
        /// it with Status shows whether the status was changed in this session.
        /// </summary>
        public ProjectStatus StatusOriginal
        {
            get
            {
                // The helper may report no original value, which is the normal case for a row that
                // was only just added; that maps to ProjectStatus.NotSet.
                var statusId = DataSetUtils.GetOriginalIntValue(_thisRow, _projectTable.StatusIdColumn);
                return statusId == null ? ProjectStatus.NotSet : (ProjectStatus) statusId.Value;
            }
        }

        public string NameForSubjectDataEntry
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _projectTable.NameForSubjectDataEntryColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _projectTable.NameForSubjectDataEntryColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public string ProjectVariablesHeadingForSubjects
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _projectTable.ProjectVariablesHeadingForSubjectsColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _projectTable.ProjectVariablesHeadingForSubjectsColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// Example: with ProjectId 42 and LicenseKey "42", this returns "Unlimited". Any other key
        /// falls through to the subject count of the license decoded from LicenseKey, which loads
        /// and caches CymeVikLicense on first use.
        /// </summary>
        public string NumberOfSubjectsString
        {
            get
            {
                if (LicenseKey == ProjectId.ToString())
                {
                    return "Unlimited";
                }

                return CymeVikLicense.NumberOfSubjects.ToString();
            }
        }

        /// <summary>
        /// Same column as HasSubjects, returned as the raw count rather than a yes/no.
        /// </summary>
        public int NumberOfSubjectsScreenedOrEnrolled
        {
            get { return DataSetUtils.GetIntValue(_thisRow, _projectTable.NumberOfSubjectsInProjectColumn); }
        }

        public int NumberOfSubjectsEnrolled
        {
            get { return DataSetUtils.GetIntValue(_thisRow, _projectTable.NumberOfSubjectsEnrolledColumn); }
        }

        public ProjectDataSet.ProjectDataTable ProjectData
        {
            get { return _projectTable; }
        }

        /// <summary>
        /// Explicit interface form. Callers using IProject get 0 when ProjectId is null, while
        /// callers holding Project see the nullable value.
        /// </summary>
        int IProject.ProjectId
        {
            get
            {
                return ProjectId.GetValueOrDefault();
            }
        }

        /// <summary>
        /// For a project built with the customerId constructor this holds -1 until something
        /// assigns the real id. AddSubjectVariable copies whatever value is present into the rows
        /// it creates.
        /// </summary>
        public int? ProjectId
        {
            get { return DataSetUtils.GetNullableValue<int?>(_thisRow, _projectTable.ProjectIdColumn); }
            set { DataSetUtils.SetIntValue(_thisRow, _projectTable.ProjectIdColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public MedicationDataSet.MedicationDataTable ProjectMedication
        {
            get { return _projectMedicationTable; }
        }

        public string ProjectName
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _projectTable.ProjectNameColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _projectTable.ProjectNameColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// The setter stores any text without checking it. GetProjectSpecificIdTemplateErrors is
        /// the check for required and allowed tags.
        /// </summary>
        public string ProjectSpecificIdTemplate
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _projectTable.ProjectSpecificIdTemplateColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _projectTable.ProjectSpecificIdTemplateColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public bool Registration
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.RegistrationColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.RegistrationColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public DateTime? StartDate
        {
            get { return DataSetUtils.GetNullableDateTimeValue(_thisRow, _projectTable.StartDateColumn); }
            set { DataSetUtils.SetDateTimeValue(_thisRow, _projectTable.StartDateColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public bool SubjectAccessible
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.SubjectAccessibleColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.SubjectAccessibleColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// The Tango-prefixed properties use expression bodies with the same read/write pattern.
        /// TangoTestGroupId is the only one the new-project constructor seeds.
        /// </summary>
        public string TangoAlertEmailAddress
        {
            get => DataSetUtils.GetStringValue(_thisRow, _projectTable.TangoAlertEmailAddressColumn);
            set => DataSetUtils.SetStringValue(_thisRow, _projectTable.TangoAlertEmailAddressColumn, value, _projectTable.LastUpdateUserIdColumn, _userId);
        }

        /// <summary>
        /// Read through GetNullableValue&lt;int?&gt; rather than GetNullableIntValue as
        /// MaxEnrollment is; both return int?, with null for an empty column.
        /// </summary>
        public int? TangoBalanceAlertThreshold
        {
            get => DataSetUtils.GetNullableValue<int?>(_thisRow, _projectTable.TangoBalanceAlertThresholdColumn);
            set => DataSetUtils.SetIntValue(_thisRow, _projectTable.TangoBalanceAlertThresholdColumn, value, _projectTable.LastUpdateUserIdColumn, _userId);
        }

        public string TangoAccountId
        {
            get => DataSetUtils.GetStringValue(_thisRow, _projectTable.TangoAccountIdColumn);
            set => DataSetUtils.SetStringValue(_thisRow, _projectTable.TangoAccountIdColumn, value, _projectTable.LastUpdateUserIdColumn, _userId);
        }

        public string TangoGroupId
        {
            get => DataSetUtils.GetStringValue(_thisRow, _projectTable.TangoGroupIdColumn);
            set => DataSetUtils.SetStringValue(_thisRow, _projectTable.TangoGroupIdColumn, value, _projectTable.LastUpdateUserIdColumn, _userId);
        }

        public string TangoTestAccountId
        {
            get => DataSetUtils.GetStringValue(_thisRow, _projectTable.TangoTestAccountIdColumn);
            set => DataSetUtils.SetStringValue(_thisRow, _projectTable.TangoTestAccountIdColumn, value, _projectTable.LastUpdateUserIdColumn, _userId);
        }

        public string TangoTestGroupId
        {
            get => DataSetUtils.GetStringValue(_thisRow, _projectTable.TangoTestGroupIdColumn);
            set => DataSetUtils.SetStringValue(_thisRow, _projectTable.TangoTestGroupIdColumn, value, _projectTable.LastUpdateUserIdColumn, _userId);
        }

        /// <summary>
        /// Stored without checking, like the ID template. GetTemplatePrefixErrors validates the
        /// list.
        /// </summary>
        public string TemplatePrefixList
        {
            get => DataSetUtils.GetStringValue(_thisRow, _projectTable.TemplatePrefixListColumn);
            set => DataSetUtils.SetStringValue(_thisRow, _projectTable.TemplatePrefixListColumn, value, _projectTable.LastUpdateUserIdColumn, _userId);
        }

        public string ThemeCss
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _projectTable.ThemeCssColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _projectTable.ThemeCssColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public bool IsSubjectSequenceZero
        {
            get => DataSetUtils.GetBooleanValue(_thisRow, _projectTable.IsSubjectSequenceZeroColumn);
        }


        /// <summary>
        /// Returns the table with every row, including those marked Deleted. Reading fields of a
        /// Deleted DataRow throws, which is why GetAnonymousSite and AlignProperties filter on
        /// RowState first.
        /// </summary>
        public SiteDataSet.SiteTableDataTable AssignedSitesTable
        {
            get { return _assignedSiteTable; }
        }

        /// <summary>
        /// Decodes LicenseKey through CreateFromLicenseKey on the first read and returns the stored
        /// instance afterwards.
        /// </summary>
        public CymeVikLicense CymeVikLicense
        {
            get { return _cymeVikLicense ?? (_cymeVikLicense = CymeVikLicense.CreateFromLicenseKey(LicenseKey)); }
        }

        public SubjectVariableInProjectDataSet.SubjectVariableInProjectDataTable SubjectVariableInProject
        {
            get { return _subjectVariableTable; }
        }

        public bool ShowScreeningAndEnrollmentDate
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.ShowScreeningAndEnrollmentDateColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.ShowScreeningAndEnrollmentDateColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public bool UseChangeReason
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.UseChangeReasonColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.UseChangeReasonColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public bool UseCustomEntities
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.UseCustomEntitiesColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.UseCustomEntitiesColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// AlignProperties clears this unless UseVersioning is also true.
        /// </summary>
        public bool UseElectronicSignatures
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.UseElectronicSignaturesColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.UseElectronicSignaturesColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public bool UseProjectSpecificId
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.UseProjectSpecificIdColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.UseProjectSpecificIdColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public bool UseRandomization
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.UseRandomizationColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.UseRandomizationColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// When this is false, AlignProperties also clears AllowRewardRedemption.
        /// </summary>
        public bool UseRewards
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.UseRewardsColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.UseRewardsColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public bool AllowRewardRedemption
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.AllowRewardRedemptionColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.AllowRewardRedemptionColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        public bool UseVersioning
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _projectTable.UseVersioningColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _projectTable.UseVersioningColumn, value, _projectTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// SingleOrDefault returns null when no template of the type exists and throws
        /// InvalidOperationException when there are two. The list must therefore hold at most one
        /// Welcome template; the same rule applies to EncounterDue below.
        /// </summary>
        public EmailTemplate WelcomeEmailTemplate
        {
            get
            {
                return _emailTemplates.SingleOrDefault(v => v.EmailTemplateType == EmailTemplateType.Welcome);
            }
        }

        public EmailTemplate EncounterDueEmailTemplate
        {
            get
            {
                return _emailTemplates.SingleOrDefault(v => v.EmailTemplateType == EmailTemplateType.EncounterDue);
            }
        }

        /// <summary>
        /// Keeps the given tables and template list by reference instead of copying them. The
        /// project row is taken as the first row of projectTable.
        /// </summary>
        public Project(
            int userId,
            ProjectDataSet.ProjectDataTable projectTable, 
            IntervalDataSet.IntervalDataTable intervalTable,
            SiteDataSet.SiteTableDataTable assignedSiteTable,
            SubjectVariableInProjectDataSet.SubjectVariableInProjectDataTable subjectVarInProjectTable,
            MedicationDataSet.MedicationDataTable projectMedicationTable,
            List<EmailTemplate> emailTemplates)
        {
            _userId = userId;
            _projectTable = projectTable;
            _intervalTable = intervalTable;
            _assignedSiteTable = assignedSiteTable;
            _subjectVariableTable = subjectVarInProjectTable;
            _projectMedicationTable = projectMedicationTable;
            _emailTemplates = emailTemplates;
           
            // With an empty table _thisRow stays null. Only HasProjectAttributeChanged checks for
            // that case explicitly.
            if (projectTable.Count > 0)
            {
                _thisRow = projectTable[0];
            }
        }

        // For a new project.
        public Project(int userId, int customerId)
        {
            // The row is created, added and assigned to _thisRow before any property setter runs,
            // because every setter writes to _thisRow.
            _userId = userId;
            _projectTable = new ProjectDataSet.ProjectDataTable();
            var row = _projectTable.NewProjectRow();
            
            // AddSubjectVariable copies this -1 into every subject-variable row it creates until
            // ProjectId is given a real value.
            row.ProjectId = -1; // Temporary holding value.
            row.CustomerId = customerId;
            row.LastUpdateUserId = _userId;
            // AddProjectRow leaves the row in the Added state, and IsNewProject reports that
            // state.
            _projectTable.AddProjectRow(row);
            _thisRow = row;
            
            // Starts the related tables empty rather than null, so site, variable and interval
            // lookups on a new project simply find nothing.
            _intervalTable = new IntervalDataSet.IntervalDataTable();
            _assignedSiteTable = new SiteDataSet.SiteTableDataTable();
            _subjectVariableTable = new SubjectVariableInProjectDataSet.SubjectVariableInProjectDataTable();
            _projectMedicationTable = new MedicationDataSet.MedicationDataTable();
            _emailTemplates = new List<EmailTemplate>();

            // These defaults go through the normal setters and so are stamped with _userId. The
            // template's SiteCode tag matches the IsSubjectSequenceBySite value set two lines
            // below.
            ProjectSpecificIdTemplate = DefaultProjectSpecificIdTemplate;
            IsSubjectNameShown = true;
            IsSubjectSequenceBySite = true;
            IsProjectSpecificIdExportAllowed = true;
            UseProjectSpecificId = true;
            Status = ProjectStatus.Test;
            // If the settings object is null, the null-conditional leaves the column empty.
            RewardPointsPerDollar = ApplicationContext.CymeVikDbSettings?.RewardPointsPerDollar;

            var tangoConfiguration = RewardUtils.GetTangoConfiguration(customerId);
            // Falls back to the literal "Dummy" when no configuration exists for the customer or
            // its TestGroupId is null.
            TangoTestGroupId = tangoConfiguration?.TestGroupId ?? "Dummy";

            // Adds exactly one template of each type, which keeps the one-per-type rule that the
            // SingleOrDefault lookups in the template getters depend on.
            _emailTemplates.Add(EmailTemplate.GetEncounterDueDefault());
            _emailTemplates.Add(EmailTemplate.GetWelcomeDefault());
        }
        
        /// <summary>
        /// Re-adding a site tries three things in turn: revive a Deleted row, skip if a live row
        /// already exists, otherwise create a new row.
        /// </summary>
        public void AddSite(int siteId, string siteCode, string siteName)
        {
            // For siteId 7 this builds the filter "SiteId = 7". The id is an int, so the text is
            // always a plain number.
            var filter = "SiteId = " + siteId;
            // Matches only rows in the Deleted state. A row that was added and then deleted before
            // any accept becomes Detached and leaves the table, so it is not found here and a new
            // row is created further down.
            var tempRow = _assignedSiteTable.Select(filter, string.Empty, DataViewRowState.Deleted);
            if (tempRow.Length > 0)
            {
                // RejectChanges restores the row to its last accepted values. The siteCode and
                // siteName arguments are not applied on this path.
                tempRow[0].RejectChanges();
                return;
            }

            // Prevents a second row for a site that is already assigned and not deleted.
            if (FindProjectSiteRow(siteId) == null)
            {
                var row = _assignedSiteTable.NewSiteTableRow();
                row.SiteId = siteId;
                row.SiteCode = siteCode;
                row.SiteName = siteName;
                var siteRow = AllCustomerSitesTable.FindBySiteId(siteId);
                // A newly assigned site starts with zero enrolled subjects. MaxEnrollment is left
                // unset until UpdateSite writes it.
                row.NumberOfSubjectsEnrolled = 0;
                row.LastUpdateUserId = _userId;
                _assignedSiteTable.AddSiteTableRow(row);
            }
        }

        /// <summary>
        /// Checks for a live row first and then for a Deleted one to revive, so calling this twice
        /// with the same id leaves a single row.
        /// </summary>
        public void AddSubjectVariable(int variableId)
        {
            if (FindSubjectVariableRow(variableId) != null)
            {
                return;
            }

            var filter = "VariableId=" + variableId;
            var tempRow = _subjectVariableTable.Select(filter, string.Empty, DataViewRowState.Deleted);
            if (tempRow.Length > 0)
            {
                tempRow[0].RejectChanges();
                return;
            }

            var row = _subjectVariableTable.NewSubjectVariableInProjectRow();
            // Takes 0 when ProjectId is null. For a project created with the customerId
            // constructor it takes the -1 placeholder.
            row.ProjectId = ProjectId.GetValueOrDefault();
            row.VariableId = variableId;
            row.LastUpdateUserId = _userId;
            _subjectVariableTable.AddSubjectVariableInProjectRow(row);
        }

        public bool ContainsSubjectVariable(int variableId)
        {
            return FindSubjectVariableRow(variableId) != null;
        }

        /// <summary>
        /// Marks each row of the cached customer-site table as assigned or not and copies in-use,
        /// enrollment and MaxEnrollment from the project's own row. The rows are changed in place,
        /// and every call returns the same table instance.
        /// </summary>
        public SiteDataSet.SiteTableDataTable GetAllSites()
        {
            // Enumerating AllCustomerSitesTable loads the table on the first call, so
            // _allCustomerSitesTable is set by the time it is returned below.
            foreach (SiteDataSet.SiteTableRow row in AllCustomerSitesTable)
            {
                var projectSiteRow = FindProjectSiteRow(row.SiteId);

                if (projectSiteRow == null)
                {
                    row.IsAssigned = false;
                }
                else
                {
                    row.IsAssigned = true;
                    row.IsInUse = projectSiteRow.IsInUse;
                    // Reading a null column through a typed DataRow throws, so each value is
                    // copied only when set. Otherwise the customer-site row keeps whatever value
                    // it already had.
                    if (!projectSiteRow.IsNumberOfSubjectsEnrolledNull())
                    {
                        row.NumberOfSubjectsEnrolled = projectSiteRow.NumberOfSubjectsEnrolled;
                    }

                    if (!projectSiteRow.IsMaxEnrollmentNull())
                    {
                        row.MaxEnrollment = projectSiteRow.MaxEnrollment;
                    }
                }
            }

            return _allCustomerSitesTable;
        }

        /// <summary>
        /// Skips Deleted and Detached rows before reading ForAnonymousDataEntry, since field access
        /// on a deleted row throws. Returns null when no live site is flagged.
        /// </summary>
        public SiteDataSet.SiteTableRow GetAnonymousSite()
        {
            return AssignedSitesTable.FirstOrDefault(
                s => s.RowState != DataRowState.Deleted
                     && s.RowState != DataRowState.Detached
                     && s.ForAnonymousDataEntry);
        }

        /// <summary>
        /// Does nothing when the medication is not in the project table. Otherwise the row is
        /// marked deleted (or detached if it was only just added).
        /// </summary>
        public void RemoveMedication(int medicationId)
        {
            var row = _projectMedicationTable.FindByMedicationId(medicationId);
            if (row != null)
            {
                row.Delete();
            }
        }

        /// <summary>
        /// Moves the anonymous-entry flag to siteId. Example: the flag is on site 3 and siteId is 5
        /// with AnonymousDataEntry on, so site 3 is cleared and site 5 is set. With siteId 0 or
        /// AnonymousDataEntry off, the current site is cleared and no new site is set.
        /// </summary>
        public void SetSiteForAnonymousDataEntry(int siteId)
        {
            var currentAnonymousSite = GetAnonymousSite();
            if (currentAnonymousSite != null)
            {
                // Keeps the flag only when anonymous entry is on and the requested site is the one
                // already flagged. In every other case it is cleared.
                if (!AnonymousDataEntry || siteId != currentAnonymousSite.SiteId)
                {
                    currentAnonymousSite.ForAnonymousDataEntry = false;
                }
            }

            // A siteId of 0 means no site is chosen, so nothing new is flagged.
            if (AnonymousDataEntry && siteId != 0)
            {
                if (currentAnonymousSite == null || currentAnonymousSite.SiteId != siteId)
                {
                    // Only live assigned rows qualify. If siteId is not assigned to the project,
                    // no site ends up flagged, and AlignProperties will then reject the project
                    // while AnonymousDataEntry is on.
                    var siteRow = AssignedSitesTable.SingleOrDefault(
                        s => s.RowState != DataRowState.Deleted
                             && s.RowState != DataRowState.Detached
                             && s.SiteId == siteId);
                    if (siteRow != null)
                    {
                        siteRow.ForAnonymousDataEntry = true;
                    }
                }
            }
        }

        /// <summary>
        /// Assigns the site first if the project does not have it yet, then sets or clears its
        /// MaxEnrollment.
        /// </summary>
        public void UpdateSite(int siteId, int? maxEnrollment)
        {
            var row = FindProjectSiteRow(siteId);

            // if the user wants to add it multiple times then create the row.
            // example of a user adding the same site two times by mistake. 
            if (row == null)
            {
                // GetAllSites supplies the code and name for the new row. Single throws if the
                // customer has no site with this id.
                var siteRow = GetAllSites().Single(s => s.SiteId == siteId);
                AddSite(siteId, siteRow.SiteCode, siteRow.SiteName);
            }

            // Looked up again because AddSite has just created or revived the row, which the first
            // lookup could not return.
            row = FindProjectSiteRow(siteId);

            // A null maxEnrollment clears the limit on the column instead of storing a number.
            if (maxEnrollment == null)
            {
                row.SetMaxEnrollmentNull();
                return;
            }

            row.MaxEnrollment = maxEnrollment.Value;
        }

        /// <summary>
        /// Delete marks a loaded row as Deleted, which AddSite can later undo. A row added since
        /// the last accept is detached instead and cannot be revived.
        /// </summary>
        public void RemoveSite(int siteId)
        {
            var row = FindProjectSiteRow(siteId);
            if (row != null)
            {
                row.Delete();
            }
        }

        /// <summary>
        /// Follows the same deletion rules as RemoveSite. AddSubjectVariable can revive the row
        /// while it is in the Deleted state.
        /// </summary>
        public void RemoveSubjectVariable(int variableId)
        {
            var row = FindSubjectVariableRow(variableId);
            if (row != null)
            {
                row.Delete();
            }
        }

        /// <summary>
        /// A key lookup on SiteId in the project's assigned sites. Returns null when the site is
        /// not assigned.
        /// </summary>
        public SiteDataSet.SiteTableRow FindProjectSiteRow(int siteId)
        {
            return _assignedSiteTable.FindBySiteId(siteId);
        }

        private SubjectVariableInProjectDataSet.SubjectVariableInProjectRow FindSubjectVariableRow(int variableId)
        {
            return _subjectVariableTable.FindByVariableId(variableId);
        }

        /// <summary>
        /// Example: with isSubjectSequenceBySite true the required tags are "seq" and "SiteCode",
        /// and with it false only "seq" is required. The template itself is checked against
        /// ValidProjectSpecificIdTemplateTags by the shared helper.
        /// </summary>
        public List<ValidationMessage> GetProjectSpecificIdTemplateErrors(string template, bool isSubjectSequenceBySite)
        {
            var requiredTags = new List<string> { "seq" };

            if (isSubjectSequenceBySite)
            {
                requiredTags.Add("SiteCode");
            }

            return IdGenerationUtils.GetSubjectIdTemplateErrors(template, ValidProjectSpecificIdTemplateTags, requiredTags);
        }

        public List<ValidationMessage> GetTemplatePrefixErrors(string prefixList)
        {
            return IdGenerationUtils.GetTemplatePrefixErrors(prefixList);
        }

        /// <summary>
        /// Loads on first access using the CustomerId and ProjectId of that moment, which for a new
        /// project is -1. The table is kept from then on, so later id changes do not reload it.
        /// </summary>
        private SiteDataSet.SiteTableDataTable AllCustomerSitesTable
        {
            get { return _allCustomerSitesTable ?? (_allCustomerSitesTable = SiteManager.SelectListDataForProject(CustomerId, ProjectId)); }
        }

        /// <summary>
        /// Makes dependent flags consistent and throws if anonymous data entry lacks exactly one
        /// site. The steps run in a fixed order, and an earlier step can change what a later one
        /// sees.
        /// </summary>
        internal void AlignProperties()
        {
            if (DoubleDataEnterAllSubjects && !AllowDoubleDataEntry)
            {
                DoubleDataEnterAllSubjects = false;
            }

            if (UseElectronicSignatures && !UseVersioning)
            {
                UseElectronicSignatures = false;
            }

            // This step runs before the anonymous-site check. When SubjectAccessible is false,
            // AnonymousDataEntry becomes false here, so the code below clears the site flags
            // instead of throwing.
            if (!SubjectAccessible)
            {
                AnonymousDataEntry = false;
                Registration = false;
            }

            if (!UseRewards && AllowRewardRedemption)
            {
                AllowRewardRedemption = false;
            }

            // Counts only live rows. Example: AnonymousDataEntry on with two flagged sites throws
            // with "Found 2", and with none flagged it throws with "Found 0".
            if (AnonymousDataEntry)
            {
                var count = _assignedSiteTable.Count(s => s.RowState != DataRowState.Deleted
                                                          && s.RowState != DataRowState.Detached
                                                          && s.ForAnonymousDataEntry);
                if (count != 1)
                {
                    throw new Exception($"If Anonymous data entry is enabled, you must select a site for anonymous data entry. Found {count} sites for anonymous data entry");
                }
            }
            else
            {
                // With anonymous entry off, no assigned site may keep the flag, so every live
                // flagged row is cleared.
                foreach (var siteForAnonymousDataEntry in _assignedSiteTable.Where(
                    s => s.RowState != DataRowState.Deleted
                         && s.RowState != DataRowState.Detached
                         && s.ForAnonymousDataEntry))
                {
                    siteForAnonymousDataEntry.ForAnonymousDataEntry = false;
                }
            }
        }

        /// <summary>
        /// Every Project returns the same ClassMetadata instance.
        /// </summary>
        public ClassMetadata Metadata => ClassMetadata.Instance;

        /// <summary>
        /// The allowed tag list passed to the template check. The required tags are chosen
        /// separately in GetProjectSpecificIdTemplateErrors.
        /// </summary>
        private static readonly string[] ValidProjectSpecificIdTemplateTags = { "seq:[0]+", "seq", "Prefix", "SiteCode" };

        /// <summary>
        /// A singleton: the private constructor leaves the static _instance as the only object, and
        /// it is created when the class is first used.
        /// </summary>
        public class ClassMetadata
        {
            private ClassMetadata() { }

            public static ClassMetadata Instance => _instance;

            private static readonly ClassMetadata _instance = new ClassMetadata();
            /// <summary>
            /// These entries are instance fields of that single object, so every project shares the
            /// same PropertyMetadata objects.
            /// </summary>
            public CymeVik.Common.Core.Entities.PropertyMetadata  ProjectId = new CymeVik.Common.Core.Entities.PropertyMetadata ( "ProjectId", true, default(int?), typeof(int), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  CustomerId = new CymeVik.Common.Core.Entities.PropertyMetadata ( "CustomerId", true, default(int?), typeof(int), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  ProjectName = new CymeVik.Common.Core.Entities.PropertyMetadata ( "ProjectName", true, 80, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  AbVersion = new CymeVik.Common.Core.Entities.PropertyMetadata ( "AbVersion", false, 80, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  AdeFailMessage = new CymeVik.Common.Core.Entities.PropertyMetadata ( "AdeFailMessage", false, 0, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  AdePassMessage = new CymeVik.Common.Core.Entities.PropertyMetadata ( "AdePassMessage", false, 0, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  Code = new CymeVik.Common.Core.Entities.PropertyMetadata ( "Code", false, 80, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  DataEntryCss = new CymeVik.Common.Core.Entities.PropertyMetadata ( "DataEntryCss", false, 0, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  DataEntryScript = new CymeVik.Common.Core.Entities.PropertyMetadata ( "DataEntryScript", false, 0, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  EndDate = new CymeVik.Common.Core.Entities.PropertyMetadata ( "EndDate", false, default(int?), typeof(DateTime), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  NameForSubjectDataEntry = new CymeVik.Common.Core.Entities.PropertyMetadata ( "NameForSubjectDataEntry", false, 80, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  AreSubjectsScreened = new CymeVik.Common.Core.Entities.PropertyMetadata ( "AreSubjectsScreened", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  AllowSubjectsToLogin = new CymeVik.Common.Core.Entities.PropertyMetadata ( "AllowSubjectsToLogin", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  AllowDoubleDataEntry = new CymeVik.Common.Core.Entities.PropertyMetadata ( "AllowDoubleDataEntry", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  AnonymousDataEntry = new CymeVik.Common.Core.Entities.PropertyMetadata ( "AnonymousDataEntry", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  IsCrossSectionalStudy = new CymeVik.Common.Core.Entities.PropertyMetadata ( "IsCrossSectionalStudy", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  IsMedicationInfoShown = new CymeVik.Common.Core.Entities.PropertyMetadata ( "IsMedicationInfoShown", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  IsDiagnosisInfoShown = new CymeVik.Common.Core.Entities.PropertyMetadata ( "IsDiagnosisInfoShown", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  IsAdverseEventInfoShown = new CymeVik.Common.Core.Entities.PropertyMetadata ( "IsAdverseEventInfoShown", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  IsSubjectNameShown = new CymeVik.Common.Core.Entities.PropertyMetadata ( "IsSubjectNameShown", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  IsSubjectNameExportAllowed = new CymeVik.Common.Core.Entities.PropertyMetadata ( "IsSubjectNameExportAllowed", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  IsReferenceIdExportAllowed = new CymeVik.Common.Core.Entities.PropertyMetadata ( "IsReferenceIdExportAllowed", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  UseProjectSpecificId = new CymeVik.Common.Core.Entities.PropertyMetadata ( "UseProjectSpecificId", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  IsProjectSpecificIdExportAllowed = new CymeVik.Common.Core.Entities.PropertyMetadata ( "IsProjectSpecificIdExportAllowed", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  AllowSubjectsToTurnOffNotifications = new CymeVik.Common.Core.Entities.PropertyMetadata ( "AllowSubjectsToTurnOffNotifications", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  ShowScreeningAndEnrollmentDate = new CymeVik.Common.Core.Entities.PropertyMetadata ( "ShowScreeningAndEnrollmentDate", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  UseChangeReason = new CymeVik.Common.Core.Entities.PropertyMetadata ( "UseChangeReason", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  UseElectronicSignatures = new CymeVik.Common.Core.Entities.PropertyMetadata ( "UseElectronicSignatures", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  UseRandomization = new CymeVik.Common.Core.Entities.PropertyMetadata ( "UseRandomization", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  UseVersioning = new CymeVik.Common.Core.Entities.PropertyMetadata ( "UseVersioning", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  MaxEnrollment = new CymeVik.Common.Core.Entities.PropertyMetadata ( "MaxEnrollment", false, default(int?), typeof(int), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  LicenseKey = new CymeVik.Common.Core.Entities.PropertyMetadata ( "LicenseKey", true, 256, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  ProjectSpecificIdTemplate = new CymeVik.Common.Core.Entities.PropertyMetadata ( "ProjectSpecificIdTemplate", false, 256, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  ProjectVariablesHeadingForSubjects = new CymeVik.Common.Core.Entities.PropertyMetadata ( "ProjectVariablesHeadingForSubjects", false, 0, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  Registration = new CymeVik.Common.Core.Entities.PropertyMetadata ( "Registration", true, default(int?), typeof(bool), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  StartDate = new CymeVik.Common.Core.Entities.PropertyMetadata ( "StartDate", false, default(int?), typeof(DateTime), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  StatusId = new CymeVik.Common.Core.Entities.PropertyMetadata ( "StatusId", true, default(int?), typeof(int), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  SubjectNotificationEmailBody = new CymeVik.Common.Core.Entities.PropertyMetadata ( "SubjectNotificationEmailBody", true, 0, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  SubjectNotificationEmailFrom = new CymeVik.Common.Core.Entities.PropertyMetadata ( "SubjectNotificationEmailFrom", true, 500, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  SubjectNotificationEmailSubject = new CymeVik.Common.Core.Entities.PropertyMetadata ( "SubjectNotificationEmailSubject", true, 1000, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  SubjectNotificationEmailTo = new CymeVik.Common.Core.Entities.PropertyMetadata ( "SubjectNotificationEmailTo", true, 500, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  SubjectWelcomeEmailBody = new CymeVik.Common.Core.Entities.PropertyMetadata ( "SubjectWelcomeEmailBody", true, 0, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  SubjectWelcomeEmailFrom = new CymeVik.Common.Core.Entities.PropertyMetadata ( "SubjectWelcomeEmailFrom", true, 500, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  SubjectWelcomeEmailSubject = new CymeVik.Common.Core.Entities.PropertyMetadata ( "SubjectWelcomeEmailSubject", true, 1000, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  SubjectWelcomeEmailTo = new CymeVik.Common.Core.Entities.PropertyMetadata ( "SubjectWelcomeEmailTo", true, 500, typeof(string), false );
			/// <summary>
			/// Uses a different constructor form from the other entries, passing 1 and int.MaxValue
			/// where they pass a trailing false.
			/// </summary>
			public CymeVik.Common.Core.Entities.PropertyMetadata  RewardPointsPerDollar = new CymeVik.Common.Core.Entities.PropertyMetadata ( "RewardPointsPerDollar", false, default(int?), typeof(int), (object)1, (object)2147483647 );
			public CymeVik.Common.Core.Entities.PropertyMetadata  TangoAlertEmailAddress = new CymeVik.Common.Core.Entities.PropertyMetadata ( "TangoAlertEmailAddress", false, 255, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  TangoBalanceAlertThreshold = new CymeVik.Common.Core.Entities.PropertyMetadata ( "TangoBalanceAlertThreshold", false, default(int?), typeof(int), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  TangoAccountId = new CymeVik.Common.Core.Entities.PropertyMetadata ( "TangoAccountId", false, 80, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  TangoApiKey = new CymeVik.Common.Core.Entities.PropertyMetadata ( "TangoApiKey", false, 80, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  TangoGroupId = new CymeVik.Common.Core.Entities.PropertyMetadata ( "TangoGroupId", false, 80, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  TangoPlatform = new CymeVik.Common.Core.Entities.PropertyMetadata ( "TangoPlatform", false, 80, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  TangoTestAccountId = new CymeVik.Common.Core.Entities.PropertyMetadata ( "TangoTestAccountId", false, 80, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  TangoTestApiKey = new CymeVik.Common.Core.Entities.PropertyMetadata ( "TangoTestApiKey", false, 80, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  TangoTestGroupId = new CymeVik.Common.Core.Entities.PropertyMetadata ( "TangoTestGroupId", false, 80, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  TangoTestPlatform = new CymeVik.Common.Core.Entities.PropertyMetadata ( "TangoTestPlatform", false, 80, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  TemplatePrefixList = new CymeVik.Common.Core.Entities.PropertyMetadata ( "TemplatePrefixList", false, 256, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  ThemeCss = new CymeVik.Common.Core.Entities.PropertyMetadata ( "ThemeCss", false, 0, typeof(string), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  LastUpdateUserId = new CymeVik.Common.Core.Entities.PropertyMetadata ( "LastUpdateUserId", true, default(int?), typeof(int), false );
			public CymeVik.Common.Core.Entities.PropertyMetadata  LastUpdateDate = new CymeVik.Common.Core.Entities.PropertyMetadata ( "LastUpdateDate", true, default(int?), typeof(DateTime), false );
        }
    }
}
