using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.Randomizers;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Security;
using CymeVik.Core;
using CymeVik.Core.Value;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.SubjectsNS
{
	/// <summary>
	/// Wraps the first ProjectSubject row of a typed data set and routes every read and write
	/// through DataSetUtils, so the row's Original version keeps the values needed for audit
	/// history until changes are accepted.
	/// </summary>
	public sealed class ProjectSubjectLegacy
	{
		private readonly int _userId;
		private readonly ProjectSubjectDataSet.ProjectSubjectRow _thisRow;
		private readonly ProjectSubjectDataSet _dataSet;
		private ITreatmentGroup _treatmentGroup;

		public bool CanUpgrade
		{
			get { return _thisRow.CanUpgrade; }
			set
			{
				// Compare row state before and after so that only a row that was clean gets its
				// changes accepted; a row already Modified keeps its pending edits and its
				// Original values.
				bool wasUnchanged = _thisRow.RowState == DataRowState.Unchanged;
				_thisRow.CanUpgrade = value;
				bool isUnchanged = _thisRow.RowState == DataRowState.Unchanged;
				// Prevent "has been modified" error.
				if (wasUnchanged && !isUnchanged)
				{
					// Accepting here makes CanUpgrade invisible to the save and to the audit
					// history, and the row stays Unchanged.
					_thisRow.AcceptChanges();
				}
			}
		}

		#region Constructors

		/// <summary>
		/// Initializes an instance of ProjectSubject using a ProjectSubjectRow
		/// </summary>
		/// <param name="projectSubjectDs"></param>
		/// <param name="userId"></param>
        internal ProjectSubjectLegacy(int userId, ProjectSubjectDataSet projectSubjectDs)
        {
            _userId = userId;
            // An empty data set leaves _thisRow null; the Original* getters allow for that, but
            // most other members use the row without checking.
            if(projectSubjectDs.ProjectSubject.Count > 0)
            {
                _thisRow = projectSubjectDs.ProjectSubject[0];
                // Assigning the user marks the row Modified, so AcceptChanges straight after
                // restores Unchanged while keeping the new user id for later saves.
                _thisRow.LastUpdateUserId = userId;
                _thisRow.AcceptChanges();
            }
            _dataSet = projectSubjectDs;
        }

	    /// <summary>
		/// Initializes an instance of ProjectSubject for save/insert with required key values
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="subjectId"></param>
		/// <param name="project"></param>
		/// <param name="siteId"></param>
		/// <param name="projectRoles"></param>
		internal ProjectSubjectLegacy(int userId, int subjectId, ProjectValue project, int siteId,
									  IList<UserRoleAssignment> projectRoles)
		{
			_userId = userId;
			_dataSet = new ProjectSubjectDataSet();
			// A new subject always starts at InScreening and copies the project's double data entry
			// setting; the row stays Added until it is saved.
			ProjectSubjectDataSet.ProjectSubjectRow thisRow = _dataSet.ProjectSubject.NewProjectSubjectRow();
			thisRow.SubjectId = subjectId;
			thisRow.ProjectId = project.ProjectId;
			thisRow.EnrollmentStatusId = (int)EnrollmentStatus.InScreening;
			thisRow.AllowDoubleDataEntry = project.AllowDoubleDataEntry;
			thisRow.LastUpdateUserId = _userId;
			_dataSet.ProjectSubject.AddProjectSubjectRow(thisRow);
			_thisRow = thisRow;
			// SetSiteId runs last because it needs the row in the table; on an Added row it fills
			// only the new site code, since there is no original site to record.
			SetSiteId(siteId, projectRoles);
		}
		#endregion Constructors

		#region Public Methods

		public void Delete(string changeReason)
		{
			// An empty or null reason leaves the stored reason as it is. A non-empty one is
			// accepted first so it survives on the row after Delete.
			if (!String.IsNullOrEmpty(changeReason))
			{
				_thisRow.ChangeReason = changeReason;
				_thisRow.AcceptChanges();
			}
			// On an Added row, Delete detaches it rather than marking it Deleted, which is why
			// IsDeleted checks both states.
			_thisRow.Delete();
		}

		/// <summary>
		/// Used to update the entity through the Data Access Objects. A consumer should generally not be updating directly, rather, calling the facade.
		/// </summary>
		public ProjectSubjectDataSet DataSet
		{
			get { return _dataSet; }
		}

		/// <summary>
		/// Used to update the entity through the Data Access Objects. A consumer should generally not be updating directly, rather, calling the facade.
		/// </summary>
		public ProjectSubjectDataSet.ProjectSubjectRow DataSetRow
		{
			get { return _thisRow; }
		}

		public void SetSiteId(int siteId, IList<UserRoleAssignment> projectRoles)
		{
			// Site codes are looked up only when SetIntValue reports that it did something, so
			// setting the same site again leaves the pick-list values untouched.
			if (DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.SiteIdColumn, siteId,
				_dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId))
			{
				// OldSitePickListValue and NewSitePickListValue are needed to record a site change in the audit log.
				if (_thisRow.RowState == DataRowState.Modified)
				{
					// The Original version exists only for a Modified row; an Added row has none,
					// so only the new site code is filled.
					var originalSiteId = (int)_thisRow[_dataSet.ProjectSubject.SiteIdColumn, DataRowVersion.Original];
					// Null if the caller's role list has no entry for that site.
					OldSitePickListValue = GetSiteCodeFromId(projectRoles, originalSiteId);
				}
				NewSitePickListValue = GetSiteCodeFromId(projectRoles, siteId);
			}
		}

		#endregion Public Methods

		#region Properties

		public bool AllowDoubleDataEntry
		{
			get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.ProjectSubject.AllowDoubleDataEntryColumn); }
			set { DataSetUtils.SetBooleanValue(_thisRow, _dataSet.ProjectSubject.AllowDoubleDataEntryColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId); }
		}

		public string AllowDoubleDataEntryChangeReason
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.AllowDoubleDataEntryChangeReasonColumn); }
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.AllowDoubleDataEntryChangeReasonColumn, value); }
		}

		/// <summary>
		/// If this is a validation run, such as by an add, update, or delete,
		/// then the ChangeReason comes from input form field "Change history reason".
		/// If this is during a batch import, if there are any errors,
		/// ChangeReason helps us report a user-friendly error message.
		/// </summary>
		internal string ChangeReason
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.ChangeReasonColumn); }
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.ChangeReasonColumn, value); }
		}

		public DataCompletionStatus AggregateDataCompletionStatus
		{
			get { return (DataCompletionStatus)DataSetUtils.GetIntValue(_thisRow, _dataSet.ProjectSubject.AggregateDataCompletionStatusIdColumn); }
		}

		public DataCompletionStatus DataCompletionStatus
		{
			get { return (DataCompletionStatus)DataSetUtils.GetIntValue(_thisRow, _dataSet.ProjectSubject.DataCompletionStatusIdColumn); }
			set
			{
				// The state is captured before the write so a status set on a clean row is
				// accepted at once and never reaches the save or the audit history.
				DataRowState rowState = _thisRow.RowState;
				int valueToSave = (int)value;
				DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.DataCompletionStatusIdColumn, valueToSave, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId);
				// Prevent "has been modified" error.
				if (rowState == DataRowState.Unchanged)
				{
					_thisRow.AcceptChanges();
				}
			}
		}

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

	    public EnrollmentStatus EnrollmentStatus
	    {
	        get { return (EnrollmentStatus) DataSetUtils.GetIntValue(_thisRow, _dataSet.ProjectSubject.EnrollmentStatusIdColumn); }

	        internal set
	        {
	            // Note: EnrollmentStatus is never null, so it can't be set with a 0 value, if encountered, just skip it and leave existing value.
	            if (value != 0)
	            {
	                DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.EnrollmentStatusIdColumn, (int) value,
	                                         _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId);
	            }
	        }
	    }

	    /// <summary>
		/// True if this subject has any Values for questions other than those on the Encounter (topic tags exluded).
		/// When reviewing data consistency, if NumberOfEncounters = 0 and HasNonEncounterData is true then data will appear under the "No Encounter" heading.
		/// If NumberOfEncounters = 0 and HasNonEncounterData is false then the subject is excluded from data consistency results (because there's no data to review).
		/// </summary>
		public bool HasNonEncounterData
		{
            get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.ProjectSubject.HasNonEncounterDataColumn); }
		}

		/// <summary>
		/// True if there are any Values for a question on the Follow-Up Encounter tag.
		/// </summary>
		public bool HasFollowUpEncounter
		{
			get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.ProjectSubject.HasFollowUpEncounterColumn); }
		}

		/// <summary>
		/// True if there are any Values for a question on the Screening Encounter tag.
		/// </summary>
		public bool HasScreeningEncounter
		{
			get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.ProjectSubject.HasScreeningEncounterColumn); }
		}

		/// <summary>
		/// Dataset.RowState has changed to DataRowState.Deleted after the data object has been deleted.
		/// </summary>
		public bool IsDeleted
		{
			// Detached covers a new row that was deleted before it was ever saved.
			get { return _thisRow.RowState == DataRowState.Deleted || _thisRow.RowState == DataRowState.Detached; }
		}

        public DateTime? LastUpdateDate
        {
            get { return DataSetUtils.GetNullableDateTimeValue(_thisRow, _dataSet.ProjectSubject.LastUpdateDateColumn); }
            set { DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.ProjectSubject.LastUpdateDateColumn, value); }
        }

        /// <summary>
        /// This has no corresponding database column.
        /// Setting the LastUpdateUserId is used only during a basic save/ insert.
        /// Both LastUpdateUserId and LastUpdateDate are ignored when the data object is inserted or updated
        /// *if the data object supports tracking audit logs*.
        /// </summary>
        public int LastUpdateUserId
        {
            set { DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.LastUpdateUserIdColumn, value); }
        }

        public bool OriginalAllowDoubleDataEntry
        {
            get
            {
                // Each Original* getter gives the stored value for an Unchanged row and the
                // Original version for a Modified one. Added or Deleted rows, or a null value,
                // give null, or false for the flag.
                if (_thisRow == null)
                    return false;
                else if (_thisRow.RowState == DataRowState.Unchanged && !_thisRow.IsAllowDoubleDataEntryNull())
                    return _thisRow.AllowDoubleDataEntry;
                else if (_thisRow.RowState == DataRowState.Modified && !_thisRow.IsNull(_dataSet.ProjectSubject.AllowDoubleDataEntryColumn, DataRowVersion.Original))
                    return (bool)_thisRow["AllowDoubleDataEntry", DataRowVersion.Original];
                else
                    return false;
            }
        }

        public DateTime? OriginalEnrollmentDate
        {
            get
            {
                if (_thisRow == null)
                    return null;
                else
                    if (_thisRow.RowState == DataRowState.Unchanged && !_thisRow.IsEnrollmentDateNull())
                        return _thisRow.EnrollmentDate;
                    else if (_thisRow.RowState == DataRowState.Modified && !_thisRow.IsNull(_dataSet.ProjectSubject.EnrollmentDateColumn, DataRowVersion.Original))
                        return (DateTime)_thisRow["EnrollmentDate", DataRowVersion.Original];
                    else
                        return null;
            }
        }

        public DateTime? OriginalScreeningDate
        {
            get
            {
                if (_thisRow == null)
                    return null;
                else
                    if (_thisRow.RowState == DataRowState.Unchanged && !_thisRow.IsScreeningDateNull())
                        return _thisRow.ScreeningDate;
                    else if (_thisRow.RowState == DataRowState.Modified && !_thisRow.IsNull(_dataSet.ProjectSubject.ScreeningDateColumn, DataRowVersion.Original))
                        return (DateTime)_thisRow["ScreeningDate", DataRowVersion.Original];
                    else
                        return null;
            }
        }

        public int? OriginalSiteId
        {
            get
            {
                if (_thisRow == null)
                    return null;
                else
                    if (_thisRow.RowState == DataRowState.Unchanged && !_thisRow.IsSiteIdNull())
                        return _thisRow.SiteId;
                    else if (_thisRow.RowState == DataRowState.Modified && !_thisRow.IsNull(_dataSet.ProjectSubject.SiteIdColumn, DataRowVersion.Original))
                        return (int)_thisRow["SiteId", DataRowVersion.Original];
                    else
                        return null;
            }
        }

        public String OriginalProjectSpecificId
        {
            get
            {
                if (_thisRow == null)
                    return null;
                else if (_thisRow.RowState == DataRowState.Unchanged && !_thisRow.IsProjectSpecificIdNull())
                    return _thisRow.ProjectSpecificId;
                else if (_thisRow.RowState == DataRowState.Modified && !_thisRow.IsNull(_dataSet.ProjectSubject.ProjectSpecificIdColumn, DataRowVersion.Original))
                    return (string)_thisRow["ProjectSpecificId", DataRowVersion.Original];
                else
                    return null;
            }
        }

		public int ProjectId
		{
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.ProjectSubject.ProjectIdColumn); }
			set { DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.ProjectIdColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId); }
		}

		public string ProjectSpecificId
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.ProjectSpecificIdColumn); }
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.ProjectSpecificIdColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId);
			}
		}

		public string ProjectSpecificIdChangeReason
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.ProjectSpecificIdChangeReasonColumn); }
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.ProjectSpecificIdChangeReasonColumn, value); }
		}

		public int RewardPoints
		{
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.ProjectSubject.RewardPointsColumn); }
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

		public int? SequenceNumber
		{
			get { return DataSetUtils.GetNullableIntValue(_thisRow, _dataSet.ProjectSubject.SequenceNumberColumn); }
			set { DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.SequenceNumberColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId); }
		}

		public string SiteIdChangeReason
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.SiteIdChangeReasonColumn); }
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.SiteIdChangeReasonColumn, value); }
		}

		public int? SubGroupBlockSizeHistoryId
		{
			get { return DataSetUtils.GetNullableIntValue(_thisRow, _dataSet.ProjectSubject.SubGroupBlockSizeHistoryIdColumn); }
			set { DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.SubGroupBlockSizeHistoryIdColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId); }
		}

		public int SubjectId
		{
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.ProjectSubject.SubjectIdColumn); }
			set { DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.SubjectIdColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId); }
		}

		#region Mutables updated when randomized or unrandomized

		public int SiteId
		{
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.ProjectSubject.SiteIdColumn); }
			set { DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.SiteIdColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId); }
		}

		/// <summary>
		/// In a basic subject's view, this read-only value is included on the subject's overview tab:
		/// Site code is displayed if (a) the project is UseSite, and (b) the subject's site ID is not null.
		/// In a subject ID wizard view, this read-write value is required:
		/// user must select a site ID if the project is UseSite.
		/// </summary>
		public string SiteName
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.SiteNameColumn); }
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.SiteNameColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId); }
		}

		public string RandomizationId
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.RandomizationIdColumn); }
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.RandomizationIdColumn, value, _dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId); }
		}

		public ITreatmentGroup TreatmentGroup
		{
			get
			{
				// The group is built once and cached. The setter below replaces the cache with the
				// group it writes, so after a set this getter returns that group.
				if (_treatmentGroup != null)
					return _treatmentGroup;

				int? id = DataSetUtils.GetNullableIntValue(_thisRow, _dataSet.ProjectSubject.TreatmentGroupIdColumn);
				if (!id.HasValue)
				{
					return null;
				}
				string code = DataSetUtils.GetStringValueNeverNull(_thisRow, _dataSet.ProjectSubject.TreatmentCodeColumn);
				string name = DataSetUtils.GetStringValueNeverNull(_thisRow, _dataSet.ProjectSubject.TreatmentNameColumn);
				string displayName = DataSetUtils.GetStringValueNeverNull(_thisRow, _dataSet.ProjectSubject.TreatmentGroupDisplayNameColumn);
				// Code, name and display name fall back to non-null defaults so the group is built
				// even when those joined columns are empty; the last argument is always 0 here.
				var tg = new TreatmentGroupImpl(id.Value, code, name, displayName, 0);
				_treatmentGroup = tg;
				return tg;
			}
			set
			{
				int? id = null;

				if (value != null)
				{
					id = value.TreatmentGroupId;
				}

				// A null value writes a null TreatmentGroupId, which unrandomizes the subject; the
				// code and name columns are left as they are.
				DataSetUtils.SetIntValue(_thisRow, _dataSet.ProjectSubject.TreatmentGroupIdColumn, id,
					_dataSet.ProjectSubject.LastUpdateUserIdColumn, _userId);
				_treatmentGroup = value;
			}
		}

		#endregion Mutables updated when randomized or unrandomized

		private string OldSitePickListValue
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.ProjectSubject.OldSitePickListValueColumn); }
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.OldSitePickListValueColumn, value); }
		}

		private string NewSitePickListValue
		{
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.ProjectSubject.NewSitePickListValueColumn, value); }
	    }

	    #endregion Properties

		#region Helpers

		private static string GetSiteCodeFromId(IList<UserRoleAssignment> projectRoles, int siteId)
		{
			// The first role for the site wins; returns null when the list has no entry for that
			// site.
			return
				projectRoles.Where(r => r.SiteId == siteId).Select(r => r.SiteCode).FirstOrDefault();
		}

		#endregion Helpers

		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		public class ClassMetadata
		{
			#region singleton

			private static readonly ClassMetadata _instance = new ClassMetadata();

			public static ClassMetadata Instance
			{
				get { return _instance; }
			}

			private ClassMetadata()
			{ }
			#endregion singleton

			/// <summary>
			/// Arguments follow the order name, required, maximum length (null when there is none),
			/// type, then a final flag; for example ChangeReason is optional with up to 3000
			/// characters.
			/// </summary>
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), false);
			public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof(int), false);
			public PropertyMetadata SiteId = new PropertyMetadata("SiteId", true, null, typeof(int), false);
			public PropertyMetadata ChangeReason = new PropertyMetadata("ChangeReason", false, 3000, typeof(string), false);
			public PropertyMetadata DataCompletionStatusId = new PropertyMetadata("DataCompletionStatusId", true, null, typeof(int), false);
			public PropertyMetadata AllowDoubleDataEntry = new PropertyMetadata("AllowDoubleDataEntry", true, null, typeof(bool), false);
			public PropertyMetadata EnrollmentStatusId = new PropertyMetadata("EnrollmentStatusId", true, null, typeof(int), false);
			public PropertyMetadata ProjectSpecificId = new PropertyMetadata("ProjectSpecificId", false, 80, typeof(string), false);
			public PropertyMetadata RandomizationId = new PropertyMetadata("RandomizationId", false, 80, typeof(string), false);
			public PropertyMetadata TreatmentGroupId = new PropertyMetadata("TreatmentGroupId", false, null, typeof(int), false);
      public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
      public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
            public PropertyMetadata ScreeningDate = new PropertyMetadata("ScreeningDate", false, null, typeof(DateTime), false);
            public PropertyMetadata EnrollmentDate = new PropertyMetadata("EnrollmentDate", false, null, typeof(DateTime), false);
        }
	}
}
