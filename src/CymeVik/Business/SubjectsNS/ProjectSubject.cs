/*
 * Wraps one row of a typed ProjectSubjectDataSet that holds a subject's enrollment in a project,
 * and exposes most of its columns as properties read and written through DataSetUtils helpers. The
 * acting user id is fixed at construction, and many setters stamp it into LastUpdateUserId as they
 * write. The row's RowState drives several behaviours: some setters accept changes on a row that
 * was clean so that system-driven updates leave it clean, Delete can commit a reason first, and
 * the Original properties read the prior value only from a Modified row. SetSiteId writes the site
 * id and also fills old and new site name columns looked up through ProjectRoles. A nested
 * ClassMetadata singleton lists column rules for validation.
 */
using System;
using CymeVik.Business.Randomizers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using DataSetUtils = CymeVik.Core.DataSetUtils;
using ProjectValue = CymeVik.Core.Value.ProjectValue;

namespace CymeVik.Business.SubjectsNS
{
    /// <summary>
    /// Stores basic enrollment data on subjects.
    /// </summary>
    public sealed class ProjectSubject
    {
        #region Fields

        /// <summary>
        /// Acting user, passed by the setters that take a user column, so each such write stamps
        /// this id into LastUpdateUserId; it never changes after construction.
        /// </summary>
        private readonly int _userId;
        /// <summary>
        /// The single row this object represents. It stays null when the loading constructor gets
        /// an empty set; the Original properties then return their defaults, while the other
        /// members read or write through it.
        /// </summary>
        private readonly ProjectSubjectDataSet.ProjectSubjectRow _thisRow;
        /// <summary>
        /// Owning dataset; the row lives in its ProjectSubject table, and DataSet hands it out so
        /// callers can persist it.
        /// </summary>
        private readonly ProjectSubjectDataSet _dataSet;
        /// <summary>
        /// Cache behind TreatmentGroup; null means not built yet or no group assigned.
        /// </summary>
        private ITreatmentGroup _treatmentGroup;

        #endregion

        #region Constructors

        /// <summary>
        /// Wraps an existing row loaded from storage. When the set is empty no row is taken, so
        /// members that read the row fail until one exists. Stamping the user and then accepting
        /// keeps the row Unchanged, so loading alone never marks it dirty.
        /// </summary>
        internal ProjectSubject(int userId, ProjectSubjectDataSet projectSubjectDs)
        {
            _userId = userId;
            if (projectSubjectDs.ProjectSubject.Count > 0)
            {
                // Only row 0 is wrapped; any further rows in the table are left alone by this
                // object.
                _thisRow = projectSubjectDs.ProjectSubject[0];
                _thisRow.LastUpdateUserId = userId;
                _thisRow.AcceptChanges();
            }
            // Stored even when the table is empty, so DataSet still returns the caller's set.
            _dataSet = projectSubjectDs;
        }

        /// <summary>
        /// Builds a new, not yet saved row for a subject joining a project. It starts as
        /// NotSet and copies the project's double data entry setting.
        /// </summary>
        internal ProjectSubject(int userId, int subjectId, ProjectValue project, int siteId, ProjectRoles projectRoles)
        {
            _userId = userId;
            // A fresh set owns the new row, so a newly joined subject can be saved on its own,
            // apart from any loaded data.
            _dataSet = new ProjectSubjectDataSet();
            // The new row is detached until AddProjectSubjectRow puts it in the table as Added, so
            // every column is filled first.
            ProjectSubjectDataSet.ProjectSubjectRow row = _dataSet.ProjectSubject.NewProjectSubjectRow();
            row.SubjectId = subjectId;
            row.ProjectId = project.ProjectId;
            // The column stores the numeric id of the enum; NotSet is the starting value that the
            // EnrollmentStatus setter will not write back.
            row.EnrollmentStatusId = (int)EnrollmentStatus.NotSet;
            row.AllowDoubleDataEntry = project.AllowDoubleDataEntry;
            // Stamped directly here, since the row is not yet in the table and no helper is
            // involved.
            row.LastUpdateUserId = _userId;
            _dataSet.ProjectSubject.AddProjectSubjectRow(row);
            _thisRow = row;
            // Runs after the row is added, so the site change is recorded on an Added row. No old
            // site name is captured then, because only Modified rows have an Original version.
            SetSiteId(siteId, projectRoles);
        }

        #endregion

        #region Classes

        /// <summary>
        /// Per-column metadata for validation: name, whether required, maximum length where one
        /// applies, and CLR type. One shared instance serves every subject.
        /// </summary>
        public class ClassMetadata
        {
            #region Constructors

            /// <summary>
            /// Private, so the static field below is the only instance and every ProjectSubject
            /// shares it.
            /// </summary>
            private ClassMetadata()
            {
            }

            #endregion

            #region Instance Variables

            /// <summary>
            /// Returns the one instance created by the static field initializer; no lazy creation
            /// or locking is needed.
            /// </summary>
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            #endregion

            #region Fields

            /// <summary>
            /// Arguments are column name, required flag, maximum length and CLR type. For example,
            /// ChangeReason below is optional with at most 3000 characters, while ProjectSpecificId
            /// and RandomizationId allow 80; columns with a null length have no length rule.
            /// </summary>
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof (int));
            public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof (int));
            public PropertyMetadata SiteId = new PropertyMetadata("SiteId", true, null, typeof (int));
            public PropertyMetadata ChangeReason = new PropertyMetadata("ChangeReason", false, 3000, typeof (string));
            public PropertyMetadata DataCompletionStatusId = new PropertyMetadata("DataCompletionStatusId", true, null, typeof (int));
            public PropertyMetadata AllowDoubleDataEntry = new PropertyMetadata("AllowDoubleDataEntry", true, null, typeof (bool));
            public PropertyMetadata EnrollmentStatusId = new PropertyMetadata("EnrollmentStatusId", true, null, typeof (int));
            public PropertyMetadata ProjectSpecificId = new PropertyMetadata("ProjectSpecificId", false, 80, typeof (string));
            public PropertyMetadata RandomizationId = new PropertyMetadata("RandomizationId", false, 80, typeof (string));
            public PropertyMetadata TreatmentGroupId = new PropertyMetadata("TreatmentGroupId", false, null, typeof (int));
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof (int));
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof (DateTime));
            public PropertyMetadata ScreeningDate = new PropertyMetadata("ScreeningDate", false, null, typeof (DateTime));
            public PropertyMetadata EnrollmentDate = new PropertyMetadata("EnrollmentDate", false, null, typeof (DateTime));

            #endregion

            /// <summary>
            /// Runs once when the type is initialized, before Instance can first be read.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }

        #endregion

        #region Properties

        public bool CanUpgrade
        {
            // Read straight from the typed row, not through DataSetUtils like most other
            // properties.
            get { return _thisRow.CanUpgrade; }
            set
            {
                // Only a row that was Unchanged before the write is accepted again. This keeps a
                // flag change from marking a clean row dirty, while edits already pending on a
                // dirty row are kept.
                var wasUnchanged = _thisRow.RowState == System.Data.DataRowState.Unchanged;
                _thisRow.CanUpgrade = value;
                var isChanged = _thisRow.RowState != System.Data.DataRowState.Unchanged;
                // Trace: Unchanged row, set true, row becomes Modified, wasUnchanged and isChanged
                // both hold, AcceptChanges returns it to Unchanged. An Added or Modified row fails
                // wasUnchanged and keeps its pending state. A write that leaves the row Unchanged
                // needs no accept.
                if (wasUnchanged && isChanged)
                {
                    _thisRow.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// Exposes the backing set for saving; writes made directly through it do not go through
        /// the stamping setters here.
        /// </summary>
        public ProjectSubjectDataSet DataSet
        {
            get { return _dataSet; }
        }

        /// <summary>
        /// Direct access to the wrapped row; null when built from an empty set.
        /// </summary>
        public ProjectSubjectDataSet.ProjectSubjectRow DataSetRow
        {
            get { return _thisRow; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A non-empty reason is written and accepted before the delete. A row marked Deleted then
        /// still carries the reason in its Original version; the delete itself stays pending.
        /// </summary>
        public void Delete(string changeReason)
        {
            // A null or empty reason skips the write, and the delete proceeds on the row as it
            // stands.
            if (!string.IsNullOrEmpty(changeReason))
            {
                _thisRow.ChangeReason = changeReason;
                // AcceptChanges commits every pending edit on the row, not only the reason. On an
                // Added row it also makes the row Unchanged, so the Delete below marks it Deleted
                // instead of detaching it; without a reason, an Added row is detached.
                _thisRow.AcceptChanges();
            }
            _thisRow.Delete();
        }

        /// <summary>
        /// Sets the id through SetIntValue with the user stamp, then fills the old and new site
        /// name columns from projectRoles; the name columns are written without a user stamp.
        /// </summary>
        public void SetSiteId(int siteId, ProjectRoles projectRoles)
        {
            // The pick list names are filled only when SetIntValue reports that it wrote a value.
            bool valueSet = DataSetUtils.SetIntValue(_thisRow,
                                                       _dataSet.ProjectSubject.SiteIdColumn,
                                                       siteId,
                                                       _dataSet.ProjectSubject.LastUpdateUserIdColumn,
                                                       _userId);
            if (valueSet) {
                // The old site name exists only once the row is Modified, since only then does
                // DataRowVersion.Original hold the prior site. For a new row only the new name is
                // set.
                if (_thisRow.RowState == System.Data.DataRowState.Modified)
                {
                    // Trace: a loaded row at site 4 moved to site 7 is Modified, so Original gives
                    // 4; the name for site 4 goes to OldSitePickListValue and the name for site 7
                    // to NewSitePickListValue below.
                    int originalSiteId = (int)_thisRow[_dataSet.ProjectSubject.SiteIdColumn, System.Data.DataRowVersion.Original];
                    OldSitePickListValue = projectRoles.GetSiteNameFromId(originalSiteId);
                }
                NewSitePickListValue = projectRoles.GetSiteNameFromId(siteId);
            }
        }

        #endregion

        #region Instance Variables

        /// <summary>
        /// The new-row constructor copies this from the project; the setter stamps the user.
        /// </summary>
        public bool AllowDoubleDataEntry
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.ProjectSubject.AllowDoubleDataEntryColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _dataSet.ProjectSubject.AllowDoubleDataEntryColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// Reason setters here pass no user column, so writing a reason does not stamp
        /// LastUpdateUserId.
        /// </summary>
        public string AllowDoubleDataEntryChangeReason
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.AllowDoubleDataEntryChangeReasonColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.AllowDoubleDataEntryChangeReasonColumn, value); }
        }

        /// <summary>
        /// Internal; Delete writes the same column straight on the row and accepts it before
        /// deleting.
        /// </summary>
        internal string ChangeReason
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.ChangeReasonColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.ChangeReasonColumn, value); }
        }

        /// <summary>
        /// Read-only. The raw id is cast without a range check, so an id with no named member comes
        /// out as that plain number.
        /// </summary>
        public DataCompletionStatus AggregateDataCompletionStatus
        {
            get
            {
                int id = DataSetUtils.GetIntValue(_thisRow, _dataSet.ProjectSubject.AggregateDataCompletionStatusIdColumn);
                return (DataCompletionStatus) id;
            }
        }

        public DataCompletionStatus DataCompletionStatus
        {
            get
            {
                int id = DataSetUtils.GetIntValue(_thisRow, _dataSet.ProjectSubject.DataCompletionStatusIdColumn);
                return (DataCompletionStatus) id;
            }
            set
            {
                // As with CanUpgrade, a status change on a clean row is accepted straight away so
                // it does not count as a user edit. A row that already had changes stays dirty.
                var previousRowState = _thisRow.RowState;
                int dataCompletionStatusId = (int) value;
                DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.DataCompletionStatusIdColumn, dataCompletionStatusId, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId);
                // Unlike CanUpgrade, this accepts whenever the row started Unchanged, whether or
                // not the write changed anything.
                if (previousRowState == System.Data.DataRowState.Unchanged)
                {
                    _thisRow.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// The date setters here pass no user column, so they do not stamp LastUpdateUserId.
        /// </summary>
        public DateTime? EnrollmentDate
        {
            get { return DataSetUtils.GetNullableDateTimeValue(_thisRow, _dataSet.ProjectSubject.EnrollmentDateColumn); }
            set { DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.ProjectSubject.EnrollmentDateColumn, value); }
        }

        public string EnrollmentDateChangeReason
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.EnrollmentDateChangeReasonColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.EnrollmentDateChangeReasonColumn, value); }
        }

        /// <summary>
        /// The setter is internal, so only code in this assembly can change the status.
        /// </summary>
        public EnrollmentStatus EnrollmentStatus
        {
            get
            {
                int id = DataSetUtils.GetIntValue(_thisRow, _dataSet.ProjectSubject.EnrollmentStatusIdColumn);
                return (EnrollmentStatus) id;
            }
            internal set
            {
                // NotSet is ignored, so the stored status never becomes NotSet through this
                // setter.
                if (value != EnrollmentStatus.NotSet)
                {
                    // Written with the user stamp; any other value, including one with no named
                    // member, is passed through.
                    DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.EnrollmentStatusIdColumn, (int) value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId);
                }
            }
        }

        /// <summary>
        /// This flag and the two below have no setters; their values come only from the loaded row.
        /// </summary>
        public bool HasNonEncounterData
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.ProjectSubject.HasNonEncounterDataColumn); }
        }

        public bool HasFollowUpEncounter
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.ProjectSubject.HasFollowUpEncounterColumn); }
        }

        public bool HasScreeningEncounter
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.ProjectSubject.HasScreeningEncounterColumn); }
        }

        public bool IsDeleted
        {
            // Detached counts as deleted because Delete on an Added row removes it from the table
            // instead of marking it.
            get { return _thisRow.RowState == System.Data.DataRowState.Deleted || _thisRow.RowState == System.Data.DataRowState.Detached; }
        }

        /// <summary>
        /// Stored as given, with no user stamp; nothing in this class fills it automatically.
        /// </summary>
        public DateTime? LastUpdateDate
        {
            get { return DataSetUtils.GetNullableDateTimeValue(_thisRow, _dataSet.ProjectSubject.LastUpdateDateColumn); }
            set { DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.ProjectSubject.LastUpdateDateColumn, value); }
        }

        /// <summary>
        /// Write-only and unstamped. It overwrites the column, but _userId is unchanged, so the
        /// next stamping setter writes _userId again.
        /// </summary>
        public int LastUpdateUserId
        {
            set { DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.LastUpdateUserIdColumn, value); }
        }

        /// <summary>
        /// Gives the value as first loaded, for change-reason checks. An Unchanged row reads the
        /// current value and a Modified row reads the Original version. Added or Deleted rows, and
        /// null values, give false.
        /// </summary>
        public bool OriginalAllowDoubleDataEntry
        {
            get
            {
                // Guards the empty-set case, where no row was taken.
                if (_thisRow != null)
                {
                    if (_thisRow.RowState == System.Data.DataRowState.Unchanged && (!_thisRow.IsAllowDoubleDataEntryNull()))
                    {
                        return _thisRow.AllowDoubleDataEntry;
                    }
                    else
                    {
                        // Trace: loaded as true, then set to false, the row is Modified and this
                        // returns true from the Original version. A new row from the second
                        // constructor is Added and returns false even though its current value may
                        // be true.
                        if (_thisRow.RowState == System.Data.DataRowState.Modified && (!_thisRow.IsNull(_dataSet.ProjectSubject.AllowDoubleDataEntryColumn, System.Data.DataRowVersion.Original)))
                        {
                            return (bool)_thisRow["AllowDoubleDataEntry", System.Data.DataRowVersion.Original];
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Same rule as OriginalAllowDoubleDataEntry, with null where no original exists. The same
        /// holds for the Original properties that follow.
        /// </summary>
        public DateTime? OriginalEnrollmentDate
        {
            get
            {
                if (_thisRow != null)
                {
                    if (_thisRow.RowState == System.Data.DataRowState.Unchanged && (!_thisRow.IsEnrollmentDateNull()))
                    {
                        return _thisRow.EnrollmentDate;
                    }
                    else
                    {
                        if (_thisRow.RowState == System.Data.DataRowState.Modified && (!_thisRow.IsNull(_dataSet.ProjectSubject.EnrollmentDateColumn, System.Data.DataRowVersion.Original)))
                        {
                            // The cast is safe only because the Original value was checked for
                            // null just above.
                            return (DateTime)_thisRow["EnrollmentDate", System.Data.DataRowVersion.Original];
                        }
                    }
                }
                return null;
            }
        }

        public DateTime? OriginalScreeningDate
        {
            get
            {
                if (_thisRow != null)
                {
                    if (_thisRow.RowState == System.Data.DataRowState.Unchanged && (!_thisRow.IsScreeningDateNull()))
                    {
                        return _thisRow.ScreeningDate;
                    }
                    else
                    {
                        if (_thisRow.RowState == System.Data.DataRowState.Modified && (!_thisRow.IsNull(_dataSet.ProjectSubject.ScreeningDateColumn, System.Data.DataRowVersion.Original)))
                        {
                            return (DateTime)_thisRow["ScreeningDate", System.Data.DataRowVersion.Original];
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// After SetSiteId moves a loaded row from 4 to 7, this returns 4. On a new row it returns
        /// null, since Added rows have no Original version.
        /// </summary>
        public int? OriginalSiteId
        {
            get
            {
                if (_thisRow != null)
                {
                    if (_thisRow.RowState == System.Data.DataRowState.Unchanged && (!_thisRow.IsSiteIdNull()))
                    {
                        return _thisRow.SiteId;
                    }
                    else
                    {
                        if (_thisRow.RowState == System.Data.DataRowState.Modified && (!_thisRow.IsNull(_dataSet.ProjectSubject.SiteIdColumn, System.Data.DataRowVersion.Original)))
                        {
                            return (int)_thisRow["SiteId", System.Data.DataRowVersion.Original];
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Same rule again; a null original gives null, not an empty string.
        /// </summary>
        public string OriginalProjectSpecificId
        {
            get
            {
                if (_thisRow != null)
                {
                    if (_thisRow.RowState == System.Data.DataRowState.Unchanged && (!_thisRow.IsProjectSpecificIdNull()))
                    {
                        return _thisRow.ProjectSpecificId;
                    }
                    else
                    {
                        if (_thisRow.RowState == System.Data.DataRowState.Modified && (!_thisRow.IsNull(_dataSet.ProjectSubject.ProjectSpecificIdColumn, System.Data.DataRowVersion.Original)))
                        {
                            return (string)_thisRow["ProjectSpecificId", System.Data.DataRowVersion.Original];
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The setter stamps the user; changing it does not touch the cached treatment group or the
        /// site names.
        /// </summary>
        public int ProjectId
        {
            get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.ProjectSubject.ProjectIdColumn); }
            set { DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.ProjectIdColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// The setter stamps the user, while its companion reason setter does not.
        /// </summary>
        public string ProjectSpecificId
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.ProjectSpecificIdColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.ProjectSpecificIdColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId); }
        }

        public string ProjectSpecificIdChangeReason
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.ProjectSpecificIdChangeReasonColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.ProjectSpecificIdChangeReasonColumn, value); }
        }

        public DateTime? ScreeningDate
        {
            get { return DataSetUtils.GetNullableDateTimeValue(_thisRow, _dataSet.ProjectSubject.ScreeningDateColumn); }
            set { DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.ProjectSubject.ScreeningDateColumn, value); }
        }

        public string ScreeningDateChangeReason
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.ScreeningDateChangeReasonColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.ScreeningDateChangeReasonColumn, value); }
        }

        /// <summary>
        /// Takes int?, so assigning null goes through the SetIntValue overload that accepts a
        /// nullable id.
        /// </summary>
        public int? SequenceNumber
        {
            get { return DataSetUtils.GetNullableIntValue(_thisRow, _dataSet.ProjectSubject.SequenceNumberColumn); }
            set { DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.SequenceNumberColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// This setter writes only the id; the old and new site name columns are filled only
        /// through SetSiteId.
        /// </summary>
        public int SiteId
        {
            get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.ProjectSubject.SiteIdColumn); }
            set { DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.SiteIdColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// Set like any other stamped string; it is not kept in step with SiteId by this class.
        /// </summary>
        public string SiteName
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.SiteNameColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.SiteNameColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId); }
        }

        public string SiteIdChangeReason
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.SiteIdChangeReasonColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.SiteIdChangeReasonColumn, value); }
        }

        /// <summary>
        /// Nullable like SequenceNumber, and written with the user stamp.
        /// </summary>
        public int? SubGroupBlockSizeHistoryId
        {
            get { return DataSetUtils.GetNullableIntValue(_thisRow, _dataSet.ProjectSubject.SubGroupBlockSizeHistoryIdColumn); }
            set { DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.SubGroupBlockSizeHistoryIdColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// The new-row constructor sets it directly on the row; this setter stamps the user.
        /// </summary>
        public int SubjectId
        {
            get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.ProjectSubject.SubjectIdColumn); }
            set { DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.SubjectIdColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// Written with the user stamp; the metadata lists it as optional with at most 80
        /// characters.
        /// </summary>
        public string RandomizationId
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.RandomizationIdColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.RandomizationIdColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// Built once from the joined code and name columns, then cached. Assigning through the
        /// setter replaces the cache; other changes to TreatmentGroupId do not clear it.
        /// </summary>
        public ITreatmentGroup TreatmentGroup
        {
            get
            {
                if (_treatmentGroup != null)
                {
                    return _treatmentGroup;
                }
                // A null id returns null without caching, so a later read that finds an id builds
                // the group then.
                int? treatmentGroupId = DataSetUtils.GetNullableIntValue(_thisRow, _dataSet.ProjectSubject.TreatmentGroupIdColumn);
                if (treatmentGroupId == null)
                {
                    return null;
                }
                // The code, name and display name are read from the row's own columns, using the
                // NeverNull helpers.
                string treatmentCode = DataSetUtils.GetStringValueNeverNull(_thisRow, _dataSet.ProjectSubject.TreatmentCodeColumn);
                string treatmentName = DataSetUtils.GetStringValueNeverNull(_thisRow, _dataSet.ProjectSubject.TreatmentNameColumn);
                string treatmentGroupDisplayName = DataSetUtils.GetStringValueNeverNull(_thisRow, _dataSet.ProjectSubject.TreatmentGroupDisplayNameColumn);
                // The last argument is 0 for every group built here.
                var treatmentGroupImpl = new TreatmentGroupImpl(treatmentGroupId.Value, treatmentCode, treatmentName, treatmentGroupDisplayName, 0);
                _treatmentGroup = treatmentGroupImpl;
                return treatmentGroupImpl;
            }
            set
            {
                // A null group writes a null id, which clears the assignment.
                int? val = value == null ? (int?)null : value.TreatmentGroupId;
                // Only the id column is written; the code and name columns keep their old values
                // until reloaded.
                DataSetUtils.SetIntValue(_thisRow,
                    _dataSet.ProjectSubject.TreatmentGroupIdColumn,
                    val,
                    _dataSet.ProjectSubject.LastUpdateUserIdColumn,
                    _userId);
                // The cache takes the passed object as it is, so later reads return it instead of
                // rebuilding from the code and name columns.
                _treatmentGroup = value;
            }
        }

        /// <summary>
        /// Private; only SetSiteId writes it, without a user stamp.
        /// </summary>
        private string OldSitePickListValue
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.OldSitePickListValueColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.OldSitePickListValueColumn, value); }
        }

        /// <summary>
        /// Write-only; set by SetSiteId for both new and Modified rows whenever the site id was
        /// written.
        /// </summary>
        private string NewSitePickListValue
        {
            set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.NewSitePickListValueColumn, value); }
        }

        /// <summary>
        /// Every subject returns the same shared instance, so its fields must not be changed per
        /// subject.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        #endregion
    }
}
