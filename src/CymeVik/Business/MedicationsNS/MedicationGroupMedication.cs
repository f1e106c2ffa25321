/*
 * Wraps one row of the MedicationGroupMedication table in a MedicationGroupDataSet and exposes its
 * columns as typed properties. CreateWithDbData wraps an existing row found by group id and
 * medication id. CreateInApp adds a new row with a multiplier of 1. Every setter goes through
 * DataSetUtils together with the LastUpdateUserId column and the user id given at creation. Equals
 * and GetHashCode use the two ids, while CompareTo orders by trade name, so equality and sorting
 * look at different fields.
 */
using System;
using System.Data;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.MedicationsNS
{
    public sealed class MedicationGroupMedication : IComparable
    {
        /// <summary>
        /// The user id written into LastUpdateUserId by every property setter.
        /// </summary>
        private readonly int _userId;
        /// <summary>
        /// The wrapped row belongs to _dataSet, so property writes change the data set directly.
        /// </summary>
        private readonly MedicationGroupDataSet.MedicationGroupMedicationRow _thisRow;
        private readonly MedicationGroupDataSet _dataSet;
        private MedicationGroupMedication(int userId, MedicationGroupDataSet.MedicationGroupMedicationRow medicationRow, MedicationGroupDataSet dataSet)
        {
            _userId = userId;
            _thisRow = medicationRow;
            _dataSet = dataSet;
        }

        public static MedicationGroupMedication CreateWithDbData(int userId, int medicationGroupId, int medicationId, MedicationGroupDataSet dataSet)
        {
            // Looks up the row by its composite key. If no row matches, an exception is thrown
            // that names the medication id.
            MedicationGroupDataSet.MedicationGroupMedicationRow medicationRow = FindRow(medicationGroupId, medicationId, dataSet);
            if (medicationRow == null)
            {
                throw new Exception("Could not find medication in group with id: " + medicationId);
            }
            return new MedicationGroupMedication(userId, medicationRow, dataSet);
        }

        public static MedicationGroupMedication CreateInApp(int userId, int medicationGroupId, int medicationId, MedicationGroupDataSet dataSet)
        {
            // NewMedicationGroupMedicationRow creates a detached row, and adding it gives it the
            // Added state. Adding a row whose group and medication ids match an existing row
            // throws a constraint exception.
            MedicationGroupDataSet.MedicationGroupMedicationRow medicationRow =
                dataSet.MedicationGroupMedication.NewMedicationGroupMedicationRow();

            medicationRow.MedicationGroupId = medicationGroupId;
            medicationRow.MedicationId = medicationId;
            medicationRow.LastUpdateUserId = userId;
            medicationRow.Multiplier = 1;

            dataSet.MedicationGroupMedication.AddMedicationGroupMedicationRow(medicationRow);

            return new MedicationGroupMedication(userId, medicationRow, dataSet);
        }

        /// <summary>
        /// Detached rows are skipped. For a row that is still Added, DataRow.Delete detaches it, so
        /// the state check below fails and AcceptChanges is not called. An Unchanged or Modified
        /// row becomes Deleted instead.
        /// </summary>
        internal void Delete(bool isParentDeleted)
        {
            if (_thisRow != null && (_thisRow.RowState != DataRowState.Detached))
            {
                _thisRow.Delete();
                // only accept deleted row changes if parent delete is accepted
                // otherwise we are in danger of stranding child rows since 
                // this child table ( the one we are deleting now) does not have a foreign key constraint
                if (isParentDeleted && _thisRow.RowState == DataRowState.Deleted)
                {
                    // AcceptChanges on a Deleted row removes it from the table, so it no longer
                    // shows as a pending deletion.
                    _thisRow.AcceptChanges();
                }
            }
        }

        public override bool Equals(object objectToCompare)
        {
            // The direct cast means a null argument throws NullReferenceException and any other
            // type throws InvalidCastException.
            MedicationGroupMedication otherObject = (MedicationGroupMedication)objectToCompare;
            return MedicationGroupId == otherObject.MedicationGroupId && MedicationId == otherObject.MedicationId;
        }
        public override int GetHashCode()
        {
            // XOR of the ids. For example, group 3 with medication 5 and group 5 with medication 3
            // both hash to 6; this is allowed because Equals still tells them apart.
            return MedicationGroupId ^ MedicationId;
        }

        public int CompareTo(object objectToCompare)
        {
            MedicationGroupMedication otherObject = (MedicationGroupMedication)objectToCompare;
            // Uses string.CompareTo, which is culture-sensitive and ignores the ids.
            return TradeName.CompareTo(otherObject.TradeName);
        }

        private static MedicationGroupDataSet.MedicationGroupMedicationRow FindRow(int medicationGroupId, int medicationId, MedicationGroupDataSet dataSet)
        {
            return dataSet.MedicationGroupMedication.FindByMedicationGroupIdMedicationId(medicationGroupId, medicationId);
        }

        public int MedicationGroupId
        {
            get
            {
                return DataSetUtils.GetIntValue(_thisRow, _dataSet.MedicationGroupMedication.MedicationGroupIdColumn);
            }

            set
            {
                // Changing MedicationGroupId or MedicationId changes the values used by Equals and
                // GetHashCode, so an instance already held in a hashed collection would no longer
                // be found.
                DataSetUtils.SetIntValue(_thisRow, _dataSet.MedicationGroupMedication.MedicationGroupIdColumn, value, _dataSet.MedicationGroupMedication.LastUpdateUserIdColumn, _userId);
            }
        }

        public int MedicationId
        {
            get
            {
                return DataSetUtils.GetIntValue(_thisRow, _dataSet.MedicationGroupMedication.MedicationIdColumn);
            }

            set
            {
                DataSetUtils.SetIntValue(_thisRow, _dataSet.MedicationGroupMedication.MedicationIdColumn, value, _dataSet.MedicationGroupMedication.LastUpdateUserIdColumn, _userId);
            }
        }

        public double Multiplier
        {
            get
            {
                return DataSetUtils.GetDoubleValue(_thisRow, _dataSet.MedicationGroupMedication.MultiplierColumn);
            }

            set
            {
                DataSetUtils.SetDoubleValue(_thisRow, _dataSet.MedicationGroupMedication.MultiplierColumn, value, _dataSet.MedicationGroupMedication.LastUpdateUserIdColumn, _userId);
            }
        }
        public string TradeName
        {
            get
            {
                return DataSetUtils.GetStringValue(_thisRow, _dataSet.MedicationGroupMedication.TradeNameColumn);
            }

            set
            {
                DataSetUtils.SetStringValue(_thisRow, _dataSet.MedicationGroupMedication.TradeNameColumn, value, _dataSet.MedicationGroupMedication.LastUpdateUserIdColumn, _userId);
            }
        }
        public string GenericName
        {
            get
            {
                return DataSetUtils.GetStringValue(_thisRow, _dataSet.MedicationGroupMedication.GenericNameColumn);
            }

            set
            {
                DataSetUtils.SetStringValue(_thisRow, _dataSet.MedicationGroupMedication.GenericNameColumn, value, _dataSet.MedicationGroupMedication.LastUpdateUserIdColumn, _userId);
            }
        }
    }
}
