/*
 * Wraps one MedicationGroupMedication row of a MedicationGroupDataSet and gives typed property
 * access through DataSetUtils. Instances come from two factories. CreateWithDbData wraps a row
 * already in the set, found by its group and medication key, while CreateInApp adds a new row with
 * multiplier 1. Each setter passes the last-update user column and the stored user id along with
 * the value. Delete marks the row deleted in the data set, and when the parent is being deleted it
 * also accepts that deletion.
 */
using System;
using System.Data;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Medications
{
	public sealed class MedicationGroupMedication : IComparable
	{
		private readonly int _userId;
		private readonly MedicationGroupDataSet.MedicationGroupMedicationRow _thisRow;
		private readonly MedicationGroupDataSet _dataSet;

		/// <summary>
		/// Private, so objects come only from the two factories, and each of those uses a row taken
		/// from or added to the given data set.
		/// </summary>
		private MedicationGroupMedication(int userId, MedicationGroupDataSet.MedicationGroupMedicationRow medicationRow, MedicationGroupDataSet dataSet)
		{
			_userId = userId;
			_thisRow = medicationRow;
			_dataSet = dataSet;
		}

		public static MedicationGroupMedication CreateWithDbData(int userId, int medicationGroupId, int medicationId, MedicationGroupDataSet dataSet)
		{
			MedicationGroupDataSet.MedicationGroupMedicationRow medRow = FindRow(medicationGroupId, medicationId, dataSet);
			// A missing row throws here rather than returning null, and the message names only the
			// medication id.
			if (medRow == null)
				throw new Exception("Could not find medication in group with id: " + medicationId);

			return new MedicationGroupMedication(userId, medRow, dataSet);
		}

		public static MedicationGroupMedication CreateInApp(int userId, int medicationGroupId, int medicationId, MedicationGroupDataSet dataSet)
		{
			// NewMedicationGroupMedicationRow only creates a detached row; it joins the table, in
			// Added state, at the Add call below.
			MedicationGroupDataSet.MedicationGroupMedicationRow medRow = dataSet.MedicationGroupMedication.NewMedicationGroupMedicationRow();
			medRow.MedicationGroupId = medicationGroupId;
			medRow.MedicationId = medicationId;
			medRow.LastUpdateUserId = userId;
			// New links start with multiplier 1.
			medRow.Multiplier = 1;
			dataSet.MedicationGroupMedication.AddMedicationGroupMedicationRow(medRow);

			return new MedicationGroupMedication(userId, medRow, dataSet);
		}

		/// <summary>
		/// Delete this row.
		/// </summary>
		internal void Delete(bool isParentDeleted)
		{
			// Only a non-null row still attached to its table is deleted.
			if (_thisRow != null && _thisRow.RowState != DataRowState.Detached)
			{
				// For an Added row, DataRow.Delete removes it from the table, so its state becomes
				// Detached and the AcceptChanges step is skipped. For an Unchanged or Modified row
				// the state becomes Deleted; when the parent is deleted, AcceptChanges then
				// removes the row from the table, so no separate child delete stays pending for
				// the next update.
				_thisRow.Delete();

				// If we have been flagged so, then this call is being made because the
				// the parent has been deleted - in that case need to flag this as deleted also
				// so we say that we have accepted the changes - this should never be called on a new
				// row becuase we should never delete a new row (if it's doesn't exist we can't call delete anway
				if (isParentDeleted && (_thisRow.RowState == DataRowState.Deleted))
					_thisRow.AcceptChanges();
			}
		}

		/// <summary>
		/// Equality uses only the group id and medication id, and the direct cast throws for an
		/// argument of any other type.
		/// </summary>
		public override bool Equals(Object objectToCompare)
		{
			MedicationGroupMedication other = (MedicationGroupMedication)objectToCompare;
			return MedicationGroupId == other.MedicationGroupId && MedicationId == other.MedicationId;
		}

		public override int GetHashCode()
		{
			// XOR of the two ids matches Equals, because equal pairs hash alike: group 3 with
			// medication 5 gives 3 ^ 5 = 6.
			return MedicationGroupId ^ MedicationId;
		}

		public int CompareTo(Object objectToCompare)
		{
			MedicationGroupMedication other = (MedicationGroupMedication)objectToCompare;
			// Sorting uses the trade name alone, not the ids that Equals compares.
			return TradeName.CompareTo(other.TradeName);
		}

		/// <summary>
		/// Find a medication draw row based on a pk.
		/// </summary>
		private static MedicationGroupDataSet.MedicationGroupMedicationRow FindRow(int medicationGroupId, int medicationId, MedicationGroupDataSet dataSet)
		{
			// Looks up the row by the typed table's two-column key; a null result means no match,
			// which CreateWithDbData turns into an exception.
			return dataSet.MedicationGroupMedication.FindByMedicationGroupIdMedicationId(medicationGroupId, medicationId);
		}

		public int MedicationGroupId
		{
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.MedicationGroupMedication.MedicationGroupIdColumn); }
			set { DataSetUtils.SetIntValue(_thisRow, _dataSet.MedicationGroupMedication.MedicationGroupIdColumn, value, _dataSet.MedicationGroupMedication.LastUpdateUserIdColumn, _userId);}
		}

		public int MedicationId
		{
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.MedicationGroupMedication.MedicationIdColumn); }
			set { DataSetUtils.SetIntValue(_thisRow, _dataSet.MedicationGroupMedication.MedicationIdColumn, value, _dataSet.MedicationGroupMedication.LastUpdateUserIdColumn, _userId); }
		}

		public double Multiplier
		{
			get { return DataSetUtils.GetDoubleValue(_thisRow, _dataSet.MedicationGroupMedication.MultiplierColumn); }
			set { DataSetUtils.SetDoubleValue(_thisRow, _dataSet.MedicationGroupMedication.MultiplierColumn, value, _dataSet.MedicationGroupMedication.LastUpdateUserIdColumn, _userId); }
		}

		public string TradeName
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.MedicationGroupMedication.TradeNameColumn); }
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.MedicationGroupMedication.TradeNameColumn, value, _dataSet.MedicationGroupMedication.LastUpdateUserIdColumn, _userId); }
		}

		public string GenericName
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.MedicationGroupMedication.GenericNameColumn); }
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.MedicationGroupMedication.GenericNameColumn, value, _dataSet.MedicationGroupMedication.LastUpdateUserIdColumn, _userId); }
		}
	}
}
