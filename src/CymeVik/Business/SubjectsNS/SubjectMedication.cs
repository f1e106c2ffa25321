/*
 * Wraps one row of a SubjectMedicationDataSet and exposes its columns as typed properties read and
 * written through DataSetUtils. One constructor adopts a loaded dataset and takes its first row if
 * there is one. The other creates a new dataset with one added row for a subject, pre-filled with
 * -1 ids and amounts and today's begin date. IsInsert reports whether that row is still in the
 * Added state, and Reset accepts its changes. Most setters pass the LastUpdateUserId column and
 * _userId with each write; LastUpdateDate and LastUpdateUserId do not. A shared ClassMetadata
 * lists PropertyMetadata entries and sets numeric bounds on Dose and TimesPerDay.
 */
using System;
using System.Data;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Xsd;

using CymeVik.Core;

namespace CymeVik.Business.SubjectsNS
{
    public sealed class SubjectMedication
    {
        private readonly SubjectMedicationDataSet _dataSet;
        private readonly SubjectMedicationDataSet.SubjectMedicationRow _thisRow;
        /// <summary>
        /// Passed to most setters. It is replaced when LastUpdateUserId is set.
        /// </summary>
        private int _userId;

        public SubjectMedicationDataSet DataSet => _dataSet;

        // This constructor should only be called by the data entry page
        public SubjectMedication(int userId, SubjectMedicationDataSet subjectMedicationDs)
        {
            _userId = userId;
            // With an empty table _thisRow stays null, and IsInsert and Reset then throw a
            // NullReferenceException because they use it directly.
            if(subjectMedicationDs.SubjectMedication.Count > 0)
            {
                _thisRow = subjectMedicationDs.SubjectMedication[0];
            }

            // The dataset is kept by reference, so edits land in the caller's rows.
            _dataSet = subjectMedicationDs;
        }

        // this constructor should only be called when a new medication needs to be inserted
        public SubjectMedication(int userId, int subjectId)
        {
            _userId = userId;
            _dataSet = new SubjectMedicationDataSet();
            SubjectMedicationDataSet.SubjectMedicationRow subjectMedicationRow = _dataSet.SubjectMedication.NewSubjectMedicationRow();
            // A new row starts with -1 in SubjectMedicationId, Dose, TimesPerDay and MedicationId.
            // A Dose of -1 lies below the Dose MinValue of 0 that ClassMetadata sets.
            subjectMedicationRow.SubjectMedicationId = -1;
            // DateTime.Today is the local date with the time set to midnight.
            subjectMedicationRow.BeginDate = DateTime.Today;
            subjectMedicationRow.Dose = -1;
            subjectMedicationRow.TimesPerDay = -1;
            subjectMedicationRow.MedicationId = -1;
            subjectMedicationRow.SubjectId = subjectId;
            subjectMedicationRow.LastUpdateUserId = _userId;
            // Adding the row sets its RowState to Added, which is what IsInsert tests.
            _dataSet.SubjectMedication.AddSubjectMedicationRow(subjectMedicationRow);
            _thisRow = subjectMedicationRow;
        }

        public bool IsInsert()
        {
            // This is true for a row created by the second constructor until Reset runs. It is
            // also true for any row already in the Added state in an adopted dataset.
            return _thisRow.RowState == DataRowState.Added;
        }

        public int SubjectMedicationId
        {
            get =>
                DataSetUtils.GetIntValue(_thisRow, _dataSet.SubjectMedication.SubjectMedicationIdColumn);

            set => DataSetUtils.SetIntValue(_thisRow, _dataSet.SubjectMedication.SubjectMedicationIdColumn, value, _dataSet.SubjectMedication.LastUpdateUserIdColumn, _userId);
        }

        // this is an early bound id that should only be set by the data entry page
        public int SubjectId
        {
            get =>
                DataSetUtils.GetIntValue(_thisRow, _dataSet.SubjectMedication.SubjectIdColumn);

            set => DataSetUtils.SetIntValue(_thisRow, _dataSet.SubjectMedication.SubjectIdColumn, value, _dataSet.SubjectMedication.LastUpdateUserIdColumn, _userId);
        }

        public DateTime BeginDate
        {
            get =>
                DataSetUtils.GetDateTimeValue(_thisRow, _dataSet.SubjectMedication.BeginDateColumn);

            set => DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.SubjectMedication.BeginDateColumn, value, _dataSet.SubjectMedication.LastUpdateUserIdColumn, _userId);
        }

        public double Dose
        {
            get =>
                DataSetUtils.GetDoubleValue(_thisRow, _dataSet.SubjectMedication.DoseColumn);

            set => DataSetUtils.SetDoubleValue(_thisRow, _dataSet.SubjectMedication.DoseColumn, value, _dataSet.SubjectMedication.LastUpdateUserIdColumn, _userId);
        }

        public DateTime? EndDate
        {
            get =>
                DataSetUtils.GetNullableDateTimeValue(_thisRow, _dataSet.SubjectMedication.EndDateColumn);

            set => DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.SubjectMedication.EndDateColumn, value, _dataSet.SubjectMedication.LastUpdateUserIdColumn, _userId);
        }

        public string GenericName
        {
            get =>
                DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectMedication.GenericNameColumn);

            set => DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectMedication.GenericNameColumn, value, _dataSet.SubjectMedication.LastUpdateUserIdColumn, _userId);
        }

        public string Indication
        {
            get =>
                DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectMedication.IndicationColumn);

            set => DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectMedication.IndicationColumn, value, _dataSet.SubjectMedication.LastUpdateUserIdColumn, _userId);
        }

        public int MedicationId
        {
            get =>
                DataSetUtils.GetIntValue(_thisRow, _dataSet.SubjectMedication.MedicationIdColumn);

            set => DataSetUtils.SetIntValue(_thisRow, _dataSet.SubjectMedication.MedicationIdColumn, value, _dataSet.SubjectMedication.LastUpdateUserIdColumn, _userId);
        }

        public double TimesPerDay
        {
            get =>
                DataSetUtils.GetDoubleValue(_thisRow, _dataSet.SubjectMedication.TimesPerDayColumn);

            set => DataSetUtils.SetDoubleValue(_thisRow, _dataSet.SubjectMedication.TimesPerDayColumn, value, _dataSet.SubjectMedication.LastUpdateUserIdColumn, _userId);
        }

        public int? AdministrationRouteId
        {
            get =>
               DataSetUtils.GetNullableIntValue(_thisRow, _dataSet.SubjectMedication.AdministrationRouteIdColumn);

            set => DataSetUtils.SetIntValue(_thisRow, _dataSet.SubjectMedication.AdministrationRouteIdColumn, value, _dataSet.SubjectMedication.LastUpdateUserIdColumn, _userId);
        }

        public string UnitOfMeasure
        {
            get =>
                DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectMedication.UnitOfMeasureColumn);

            set => DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectMedication.UnitOfMeasureColumn, value, _dataSet.SubjectMedication.LastUpdateUserIdColumn, _userId);
        }

        public string TradeName
        {
            get =>
               DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectMedication.TradeNameColumn);

            set => DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectMedication.TradeNameColumn, value, _dataSet.SubjectMedication.LastUpdateUserIdColumn, _userId);
        }

        public string Note
        {
            get =>
                DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectMedication.NoteColumn);

            set => DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectMedication.NoteColumn, value, _dataSet.SubjectMedication.LastUpdateUserIdColumn, _userId);
        }

        public string ChangeReason
        {
            get =>
                DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectMedication.ChangeReasonColumn);

            set => DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectMedication.ChangeReasonColumn, value, _dataSet.SubjectMedication.LastUpdateUserIdColumn, _userId);
        }

        public DateTime? LastUpdateDate
        {
            get => DataSetUtils.GetNullableDateTimeValue(_thisRow, _dataSet.SubjectMedication.LastUpdateDateColumn);

            // Unlike the other setters, this one passes no last-update column or user id.
            set => DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.SubjectMedication.LastUpdateDateColumn, value);
        }

        public int LastUpdateUserId
        {
            // The getter reads the column, not _userId. After a setter call the two can differ if
            // the row's column was changed elsewhere.
            get => DataSetUtils.GetIntValue(_thisRow, _dataSet.SubjectMedication.LastUpdateUserIdColumn);

            set
            {
                // Updating _userId first means every later setter passes the new id.
                _userId = value;
                DataSetUtils.SetIntValue(_thisRow, _dataSet.SubjectMedication.LastUpdateUserIdColumn, value);
            }
        }

        public void Reset()
        {
            // Accepting changes moves the row to Unchanged, so IsInsert returns false afterwards.
            _thisRow.AcceptChanges();
        }

        #region Entity metadata
        public ClassMetadata Metadata
        {
            get
            {
                return ClassMetadata.Instance;
            }
        }

        public class ClassMetadata
        {
            #region Singleton

            private static readonly ClassMetadata _instance = new ClassMetadata();

            public static ClassMetadata Instance
            {
                get
                {
                    return _instance;
                }
            }

            #endregion

            /// <summary>
            /// Among the string entries, Indication carries 250 and Note carries 500. GenericName,
            /// TradeName, UnitOfMeasure and ChangeReason have no entry.
            /// </summary>
            public PropertyMetadata AdministrationRouteId = new PropertyMetadata("AdministrationRouteId", false, null, typeof(int));
            public PropertyMetadata BeginDate = new PropertyMetadata("BeginDate", true, null, typeof(DateTime));
            public PropertyMetadata Dose = new PropertyMetadata("Dose", true, null, typeof(double));
            public PropertyMetadata EndDate = new PropertyMetadata("EndDate", false, null, typeof(DateTime));
            public PropertyMetadata Indication = new PropertyMetadata("Indication", false, 250, typeof(string));
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
            public PropertyMetadata MedicationId = new PropertyMetadata("MedicationId", true, null, typeof(int));
            public PropertyMetadata Note = new PropertyMetadata("Note", false, 500, typeof(string));
            public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof(int));
            public PropertyMetadata SubjectMedicationId = new PropertyMetadata("SubjectMedicationId", true, null, typeof(int));
            public PropertyMetadata TimesPerDay = new PropertyMetadata("TimesPerDay", true, null, typeof(double));

            /// <summary>
            /// Dose and TimesPerDay get a MinValue of 0 and a MaxValue of 99999999.99 on the shared
            /// instance, so the bounds are set once when the type initializes.
            /// </summary>
            private ClassMetadata()
            {
                Dose.MinValue = 0;
                Dose.MaxValue = 99999999.99;

                TimesPerDay.MinValue = 0;
                TimesPerDay.MaxValue = 99999999.99;
            }
        }
        #endregion
    }
}
