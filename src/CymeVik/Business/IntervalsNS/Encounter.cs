/*
 * Wraps one Encounter row of an EncounterDataSet and exposes its columns as typed properties,
 * reading and writing through DataSetUtils. An instance either adopts the row of an existing
 * dataset, but only when that dataset holds exactly one row, or builds a new dataset and adds a
 * fresh row with default values. Every property works on the shared _thisRow field. EncounterDate
 * and OriginalEncounterDate check that field for null themselves, while the other properties pass
 * it to DataSetUtils as it is. The double-data-entry flag decides which date column those two date
 * properties use.
 */
using System;
using System.Data;
using System.Linq;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.IntervalsNS
{
    /// <summary>
    /// A representation of an Encounter.
    /// </summary>
    public sealed class Encounter
    {
        #region Private Variables

        /// <summary>
        /// The single Encounter row that every property reads and writes; it stays null when the
        /// first constructor is given a dataset that does not hold exactly one row.
        /// </summary>
        private EncounterDataSet.EncounterRow _thisRow;
        private readonly EncounterDataSet _dataSet;
        /// <summary>
        /// Fixed at construction; when true, EncounterDate and OriginalEncounterDate work on the
        /// EncounterDateDouble column instead of EncounterDate.
        /// </summary>
        private readonly bool _isForDoubleDataEntry;

        #endregion

        #region Constructors

        // This constructor is called by IntervalManager to create an Encounter
        public Encounter(EncounterDataSet encounterDataSet, bool isForDoubleDataEntry)
        {
            _dataSet = encounterDataSet;
            _isForDoubleDataEntry = isForDoubleDataEntry;

            // A row is adopted only when the table has exactly one; with zero rows, or with two or
            // more, _thisRow is left null.
            if (encounterDataSet.Encounter.Count == 1)
            {
                _thisRow = encounterDataSet.Encounter[0];
            }
        }

        // This constructor populates a new EncounterDataSet
        public Encounter(int intervalId, int projectId, int subjectId, bool isForDoubleDataEntry)
        {
            // The new dataset starts empty, so the count check in CreateEncounterRow passes and
            // the added row becomes _thisRow.
            _dataSet = new EncounterDataSet();
            _isForDoubleDataEntry = isForDoubleDataEntry;
            CreateEncounterRow(intervalId, projectId, subjectId);
        }

        #endregion

        #region Public Properties

        public EncounterDataSet DataSet
        {
            get { return _dataSet; }
        }

        #endregion

        #region Create Encounter Row

        /// <summary>
        /// Creates the Encounter row and sets properties
        /// </summary>
        /// <param name="subjectId">Subject's ID</param>
        /// <param name="projectId">Project's ID</param>
        /// <param name="intervalId">Interval's ID</param>
        private void CreateEncounterRow(int intervalId, int projectId, int subjectId)
        {
            // Keeps the one-row rule: calling this on a dataset that already holds a row throws
            // instead of adding a second one, e.g. a count of 1 gives a message ending in "but
            // had: 1".
            if (_dataSet.Encounter.Count != 0)
            {
                throw new Exception("Must not have an encounter row when trying " + "to add, but had: " + _dataSet.Encounter.Count);
            }

            // create the new encounter
            EncounterDataSet.EncounterRow row = (EncounterDataSet.EncounterRow)_dataSet.Encounter.NewRow();
            row.IntervalId = intervalId;
            row.ProjectId = projectId;
            row.SubjectId = subjectId;
            // New encounters are dated with DateUtils.CurrentDate, start at zero reward points and
            // get a SequenceNumber of -1.
            row.EncounterDate = DateUtils.CurrentDate;
            row.RewardPoints = 0;
            row.SequenceNumber = -1;
            // The row is added to the table before it is stored in _thisRow, so it is already part
            // of the dataset that DataSet returns.
            _dataSet.Encounter.AddEncounterRow(row);

            _thisRow = row;

        }

        #endregion

        #region Public Properties

        public int? EncounterId
        {
            get
            {
                int? id = DataSetUtils.GetNullableValue<int?>(_thisRow, _dataSet.Encounter.EncounterIdColumn);
                // Ids below zero are reported as null, e.g. a stored -1 gives null while 0 or 5
                // come back unchanged.
                return (id.HasValue && id.Value >= 0) ? id : null;
            }
            set
            {
                DataSetUtils.SetIntValue(_thisRow, _dataSet.Encounter.EncounterIdColumn, value);
            }
        }

        public int SubjectId
        {
            get
            {
                return DataSetUtils.GetIntValue(_thisRow, _dataSet.Encounter.SubjectIdColumn);
            }
            set
            {
                DataSetUtils.SetIntValue(_thisRow, _dataSet.Encounter.SubjectIdColumn, value);
            }
        }

        public int ProjectId
        {
            get
            {
                return DataSetUtils.GetIntValue(_thisRow, _dataSet.Encounter.ProjectIdColumn);
            }
            set
            {
                DataSetUtils.SetIntValue(_thisRow, _dataSet.Encounter.ProjectIdColumn, value);
            }
        }

        public int IntervalId
        {
            get
            {
                return DataSetUtils.GetIntValue(_thisRow, _dataSet.Encounter.IntervalIdColumn);
            }
            set
            {
                DataSetUtils.SetIntValue(_thisRow, _dataSet.Encounter.IntervalIdColumn, value);
            }
        }

        public string IntervalName
        {
            get
            {
                return DataSetUtils.GetStringValue(_thisRow, _dataSet.Encounter.IntervalNameColumn);
            }
            set
            {
                DataSetUtils.SetStringValue(_thisRow, _dataSet.Encounter.IntervalNameColumn, value);
            }
        }

        /// <summary>
        /// Read-only here; the only value this class writes to it is the 0 set when the row is
        /// created.
        /// </summary>
        public int RewardPoints
        {
            get
            {
                return DataSetUtils.GetIntValue(_thisRow, _dataSet.Encounter.RewardPointsColumn);
            }
        }

        public int SequenceNumber
        {
            get
            {
                return DataSetUtils.GetIntValue(_thisRow, _dataSet.Encounter.SequenceNumberColumn);
            }
            set
            {
                DataSetUtils.SetIntValue(_thisRow, _dataSet.Encounter.SequenceNumberColumn, value);
            }
        }

        public DataCompletionStatus DataCompletionStatus
        {
            get
            {
                // The stored integer id is cast straight to the enum, with no range check.
                return (DataCompletionStatus)DataSetUtils.GetIntValue(_thisRow, _dataSet.Encounter.DataCompletionStatusIdColumn);
            }
            set
            {
                DataSetUtils.SetIntValue(_thisRow, _dataSet.Encounter.DataCompletionStatusIdColumn, (int)value);
            }
        }

        /// <summary>
        /// Read-only, like LastUpdateDate; this class never writes either column.
        /// </summary>
        public DateTime? CreateDate
        {
            get { return DataSetUtils.GetNullableDateTimeValue(_thisRow, _dataSet.Encounter.CreateDateColumn); }
        }

        public DateTime? LastAllowableSubjectEditTime
        {
            get { return DataSetUtils.GetNullableDateTimeValue(_thisRow, _dataSet.Encounter.LastAllowableSubjectEditTimeColumn); }
            set { DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.Encounter.LastAllowableSubjectEditTimeColumn, value); }
        }

        public DateTime? LastUpdateDate
        {
            get { return DataSetUtils.GetNullableDateTimeValue(_thisRow, _dataSet.Encounter.LastUpdateDateColumn); }
        }

        public EnrollmentStatus EnrollmentStatus
        {
            get
            {
                return (EnrollmentStatus)DataSetUtils.GetIntValue(_thisRow, _dataSet.Encounter.EnrollmentStatusIdColumn);
            }
            set
            {
                // Assigning NotSet is ignored and the stored status stays as it was, so this
                // setter cannot clear the column.
                if (value != EnrollmentStatus.NotSet)
                {
                    DataSetUtils.SetIntValue(_thisRow, _dataSet.Encounter.EnrollmentStatusIdColumn, (int) value);
                }
            }
        }

        /// <summary>
        /// Returns the enum member name, not localized text; an id that matches no member comes
        /// back as its number in text form.
        /// </summary>
        public string DataCompletionStatusAsText
        {
            get
            { return DataCompletionStatus.ToString(); }
        }

        #endregion

        #region Encounter Date Properties

        public DateTime EncounterDate
        {
            get
            {
                // With no row, or when the selected date column is null, the getter falls back to
                // DateTime.Today instead of throwing.
                if (_thisRow != null)
                {
                    // In double data entry only EncounterDateDouble is consulted, so a null there
                    // gives today even when EncounterDate holds a value.
                    if (_isForDoubleDataEntry)
                    {
                        if (!_thisRow.IsEncounterDateDoubleNull())
                        {
                            return _thisRow.EncounterDateDouble;
                        }
                    }
                    else if (!_thisRow.IsEncounterDateNull())
                    {
                        return _thisRow.EncounterDate;
                    }
                }
                return DateTime.Today;
            }
            set
            {
                // The time of day is stripped before storing, so a value of 14:30 on some day is
                // saved as midnight of that day.
                DateTime onlyDate = DateUtils.RemoveTimePortion(value);

                if (_isForDoubleDataEntry)
                {
                    DataSetUtils.SetDateTimeValue(_thisRow, DataSet.Encounter.EncounterDateDoubleColumn, onlyDate);
                }
                else
                {
                    DataSetUtils.SetDateTimeValue(_thisRow, DataSet.Encounter.EncounterDateColumn, onlyDate);
                }
            }
        }

        public DateTime? OriginalEncounterDate
        {
            get
            {
                // Chooses the same column that EncounterDate uses for the current entry mode.
                DataColumn column = _isForDoubleDataEntry
                    ? DataSet.Encounter.EncounterDateDoubleColumn
                    : DataSet.Encounter.EncounterDateColumn;
                // Only Modified and Deleted rows are read for an original value; a missing row, a
                // row in any other state (Unchanged included) or a null original value all give
                // null.
                return (_thisRow == null
                        || (_thisRow.RowState != DataRowState.Modified && _thisRow.RowState != DataRowState.Deleted)
                        || _thisRow.IsNull(column, DataRowVersion.Original))
                    ? (DateTime?)null
                    : (DateTime)_thisRow[column, DataRowVersion.Original];
            }
        }


        #endregion

        /// <summary>
        /// Nullable, unlike the int properties, and read and written through the long helpers of
        /// DataSetUtils.
        /// </summary>
        public long? SecondsFromBaseline
        {
            get { return (DataSetUtils.GetLongValue(_thisRow, _dataSet.Encounter.SecondsFromBaselineColumn)); }
            set { DataSetUtils.SetLongValue(_thisRow, _dataSet.Encounter.SecondsFromBaselineColumn, value); }
        }

        public string ChangeReason
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.Encounter.ChangeReasonColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _dataSet.Encounter.ChangeReasonColumn, value); }
        }

        #region Metadata

        /// <summary>
        ///  You can retrieve these values in your View like so:
        ///  Encounter.Metadata.EncounterId.DisplayName
        ///  No need to create an instance of the Encounter.ClassMetadata.
        ///  It implements the singleton pattern.
        /// </summary>
        /// 
        public Encounter.ClassMetadata Metadata
        {
            // Every Encounter returns the same shared ClassMetadata object.
            get { return Encounter.ClassMetadata.Instance; }
        }

        /// <summary>
        /// Holds one PropertyMetadata for each listed encounter column; the second constructor
        /// argument is true for all of them except EncounterDateDouble and SecondsFromBaseline.
        /// </summary>
        public class ClassMetadata
        {
            public PropertyMetadata EncounterId = new PropertyMetadata("EncounterId", true, null, typeof(int), false);
            public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof(int), false);
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), false);
            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof(int), false);
            public PropertyMetadata DataCompletionStatusId = new PropertyMetadata("DataCompletionStatusId", true, null, typeof(int), false);
            public PropertyMetadata EnrollmentStatusId = new PropertyMetadata("EnrollmentStatusId", true, null, typeof(int), false);
            public PropertyMetadata EncounterDate = new PropertyMetadata("EncounterDate", true, null, typeof(DateTime), false);
            public PropertyMetadata EncounterDateDouble = new PropertyMetadata("EncounterDateDouble", false, null, typeof(DateTime), false);

            public PropertyMetadata SecondsFromBaseline = new PropertyMetadata("SecondsFromBaseline", false, null, typeof(long), false);

            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);

            /// <summary>
            /// Private, so the static _instance below is the only object of this type.
            /// </summary>
            private ClassMetadata()
            {
            }

            private static readonly ClassMetadata _instance = new ClassMetadata();

            public static ClassMetadata Instance
            {
                get { return _instance; }
            }
        }

        #endregion
    }
}
