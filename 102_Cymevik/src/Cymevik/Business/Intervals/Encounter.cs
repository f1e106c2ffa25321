/*
 * Wraps the single row of an EncounterDataSet's Encounter table and exposes its columns as typed
 * properties. The first constructor adopts an existing dataset and binds the row only when exactly
 * one is present. The second builds an empty dataset and adds one new row for the given interval,
 * project and subject. Most setters pass the LastUpdateUserId column and the current user id to
 * DataSetUtils along with the new value. The double-data-entry flag decides which of two date
 * columns EncounterDate reads and writes.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;


namespace CymeVik.Business.Intervals
{
	public sealed class Encounter
	{
		private readonly int _userId;
		/// <summary>
		/// The row every property reads and writes; it stays null when the adopted dataset does not
		/// hold exactly one Encounter row.
		/// </summary>
		private EncounterDataSet.EncounterRow _thisRow;
		private EncounterDataSet _dataSet;
		/// <summary>
		/// When true, EncounterDate works on the EncounterDateDouble column instead of
		/// EncounterDate.
		/// </summary>
		private readonly bool _isForDoubleDataEntry;


		public Encounter(int userId, EncounterDataSet encounterDataSet, bool isForDoubleDataEntry)
		{
			_userId = userId;
			_dataSet = encounterDataSet;
			_isForDoubleDataEntry = isForDoubleDataEntry;
			// With zero or several rows _thisRow stays null, so later getters hand a null row to
			// DataSetUtils and EncounterDate falls back to today.
			if (encounterDataSet.Encounter.Count == 1)
			{
				_thisRow = encounterDataSet.Encounter[0];
			}
		}


		public Encounter(int userId, int intervalId, int projectId, int subjectId, bool isForDoubleDataEntry)
		{
			_userId = userId;
			_dataSet = new EncounterDataSet();
			_isForDoubleDataEntry = isForDoubleDataEntry;
			CreateEncounterRow(intervalId, projectId, subjectId);
		}

		
		public EncounterDataSet DataSet
		{
			get {return _dataSet;}
		}


		private void CreateEncounterRow(int intervalId, int projectId, int subjectId)
		{
			// Adding to a non-empty table would leave the row binding ambiguous, so it throws
			// instead; the second constructor always passes a fresh dataset, so this guard only
			// matters if other callers are added.
			if (_dataSet.Encounter.Count != 0)
			{
				string message = "Must not have an encounter row when trying to add, but had: " + _dataSet.Encounter.Count;
				throw new CodeException(message);
			}

			EncounterDataSet.EncounterRow newRow = (EncounterDataSet.EncounterRow) _dataSet.Encounter.NewRow();
			newRow.IntervalId = intervalId;
			newRow.ProjectId = projectId;
			newRow.SubjectId = subjectId;
			// Only the main date column is seeded here; EncounterDateDouble stays unset until the
			// property is assigned in double-entry mode.
			newRow.EncounterDate = DateUtils.CurrentDate;
			newRow.LastUpdateUserId = _userId;

			_dataSet.Encounter.AddEncounterRow(newRow);
			_thisRow = newRow;
		}


		public SqlInt32 EncounterId
		{
			get
			{
				return DataSetUtils.GetIntValue(_thisRow, _dataSet.Encounter.EncounterIdColumn);
			}

			set 
			{
				DataSetUtils.SetIntValue(_thisRow, _dataSet.Encounter.EncounterIdColumn, value, _dataSet.Encounter.LastUpdateUserIdColumn, _userId);
			}
		}


		public SqlInt32 SubjectId
		{
			get
			{
				return DataSetUtils.GetIntValue(_thisRow, _dataSet.Encounter.SubjectIdColumn);
			}

			set 
			{
				DataSetUtils.SetIntValue(_thisRow, _dataSet.Encounter.SubjectIdColumn, value, _dataSet.Encounter.LastUpdateUserIdColumn, _userId);
			}
		}


		public SqlInt32 ProjectId
		{
			get
			{
				return DataSetUtils.GetIntValue(_thisRow, _dataSet.Encounter.ProjectIdColumn);
			}

			set 
			{
				DataSetUtils.SetIntValue(_thisRow, _dataSet.Encounter.ProjectIdColumn, value, _dataSet.Encounter.LastUpdateUserIdColumn, _userId);
			}
		}


		public SqlInt32 IntervalId
		{
			get
			{
				return DataSetUtils.GetIntValue(_thisRow, _dataSet.Encounter.IntervalIdColumn);
			}
			set 
			{
				DataSetUtils.SetIntValue(_thisRow, _dataSet.Encounter.IntervalIdColumn, value, _dataSet.Encounter.LastUpdateUserIdColumn, _userId);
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
				DataSetUtils.SetStringValue(_thisRow, _dataSet.Encounter.IntervalNameColumn, value, _dataSet.Encounter.LastUpdateUserIdColumn, _userId);
			}
		}


		public DataCompletionStatus DataCompletionStatus
		{
			get
			{
				// If GetIntValue yields SqlInt32.Null, reading Value throws SqlNullValueException
				// rather than returning a default status.
				return (DataCompletionStatus) DataSetUtils.GetIntValue(_thisRow, _dataSet.Encounter.DataCompletionStatusIdColumn).Value;
			}

			set
			{
				DataSetUtils.SetIntValue(_thisRow, _dataSet.Encounter.DataCompletionStatusIdColumn, (int) value, _dataSet.Encounter.LastUpdateUserIdColumn, _userId);
			}
		}


		public EnrollmentStatus EnrollmentStatus
		{
			get
			{
				return (EnrollmentStatus) DataSetUtils.GetIntValue(_thisRow, _dataSet.Encounter.EnrollmentStatusIdColumn).Value;
			}

			set
			{
				// Assigning NONE is ignored, so it never clears a status already stored in the
				// row.
				if (value != EnrollmentStatus.NONE)
				{
					DataSetUtils.SetIntValue(_thisRow, _dataSet.Encounter.EnrollmentStatusIdColumn, (int) value, _dataSet.Encounter.LastUpdateUserIdColumn, _userId);
				}
			}
		}


		public string DataCompletionStatusAsText
		{
			get { return DataCompletionStatus.ToString(); }
		}


		public DateTime EncounterDate
		{
			get
			{
				// Each mode reads only its own column, with no fallback to the other one; a null
				// row or a null column gives DateTime.Today.
				if (_thisRow != null)
				{
					if (_isForDoubleDataEntry)
					{
						if (!_thisRow.IsEncounterDateDoubleNull())
						{
							return _thisRow.EncounterDateDouble;
						}
					}
					else
					{
						if (!_thisRow.IsEncounterDateNull())
						{
							return _thisRow.EncounterDate;
						}
					}
				}

				return DateTime.Today;
			}

			set 
			{
				// The value passes through DateUtils.RemoveTimePortion before it is stored in
				// whichever column the flag selects.
				DateTime newEncounterDate = DateUtils.RemoveTimePortion(value);

				if (_isForDoubleDataEntry)
				{
					DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.Encounter.EncounterDateDoubleColumn, newEncounterDate, _dataSet.Encounter.LastUpdateUserIdColumn, _userId);
				}
				else
				{
					DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.Encounter.EncounterDateColumn, newEncounterDate, _dataSet.Encounter.LastUpdateUserIdColumn, _userId);
				}
			}
		}


		public string EncounterDateAsText
		{
			get { return DataTypeConvert.ToDisplayString(EncounterDate); }
		}


		public SqlInt64 SecondsFromBaseline
		{
			get
			{
				return DataSetUtils.GetLongValue(_thisRow, _dataSet.Encounter.SecondsFromBaselineColumn);
			}
			set 
			{
				DataSetUtils.SetLongValue(_thisRow, _dataSet.Encounter.SecondsFromBaselineColumn, value, _dataSet.Encounter.LastUpdateUserIdColumn, _userId);
			}
		}


		public string ChangeReason
		{
			get
			{
				return DataSetUtils.GetStringValue(_thisRow, _dataSet.Encounter.ChangeReasonColumn);
			}
			set 
			{
				// Unlike the other setters, this one passes neither the last-update column nor the
				// user id.
				DataSetUtils.SetStringValue(_thisRow, _dataSet.Encounter.ChangeReasonColumn, value);
			}
		}
	}
}
