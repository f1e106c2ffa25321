using System;
using System.Data;
using System.Collections;
using CymeVik.Common.Core.Entities;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Medications
{
	/// <summary>
	/// Wraps one MedicationGroup row and its member rows in a single DataSet, with member wrappers
	/// keyed by medication id so each medication appears at most once.
	/// </summary>
	public sealed class MedicationGroup : IMedicationGroup
	{
		private readonly int _userId;
		private readonly MedicationGroupDataSet.MedicationGroupRow _thisRow;
		private readonly MedicationGroupDataSet _dataSet;
		private readonly IDictionary _medications = new Hashtable();

		public class ClassMetadata
		{
			public static ClassMetadata Instance { get { return _instance; } }

			/// <summary>
			/// Each entry gives the column name, a flag, a maximum length (null for non-strings)
			/// and the CLR type of a medication group column.
			/// </summary>
			public PropertyMetadata MedicationGroupId = new PropertyMetadata("MedicationGroupId", true, null, typeof(Int32));
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(Int32));
			public PropertyMetadata MedicationGroupName = new PropertyMetadata("MedicationGroupName", true, 80, typeof(String));
			public PropertyMetadata DataExportName = new PropertyMetadata("DataExportName", true, 80, typeof(String));
			public PropertyMetadata UnitOfMeasure = new PropertyMetadata("UnitOfMeasure", true, 20, typeof(String));
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(String));
			public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(Int32));
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));

			private ClassMetadata()
			{
			}

			private static readonly ClassMetadata _instance = new ClassMetadata();
		}

		/// <summary>
		/// Constructor to instantiate a persistent instance of Medication Group.
		/// </summary>
		public MedicationGroup(int userId, MedicationGroupDataSet dataSet)
		{
			_userId = userId;
			// An empty dataset leaves _thisRow null, so the property getters and Delete will fail
			// on it.
			if (dataSet.MedicationGroup.Count > 0)
			{
				_thisRow = dataSet.MedicationGroup[0];
			}
			_dataSet = dataSet;
			// Members are wrapped only after _dataSet is set, because each wrapper reads its row
			// from that dataset.
			LoadMedicationsDictionary(dataSet);
		}

		public MedicationGroup(int userId, int projectId)
		{
			_userId = userId;
			_dataSet = new MedicationGroupDataSet();
			MedicationGroupDataSet.MedicationGroupRow row = _dataSet.MedicationGroup.NewMedicationGroupRow();

			row.ProjectId = projectId;

			// New groups start in mg, so the unit is never empty before the user edits it.
			row.UnitOfMeasure = "mg"; // default to mg - no need for a combo box
			row.LastUpdateUserId = _userId;
			_dataSet.MedicationGroup.AddMedicationGroupRow(row);

			_thisRow = row;
		}

		/// <summary>
		/// Delete this row.
		/// </summary>
		public void Delete()
		{
			// A row that was never added to a table is detached, and DataRow.Delete would throw on
			// it.
			if (_thisRow.RowState != DataRowState.Detached)
			{
				// Mark main row as deleted
				_thisRow.Delete();
			}

			// Delete all the attributes
			foreach (MedicationGroupMedication mgm in _medications.Values)
			{
				// If we delete this row because it's parent was deleted
				// We just want to set it's state to deleted - we don't
				// want to touch it's parents
				mgm.Delete(true);
			}
		}

		public void DeleteMedication(int medicationId)
		{
			// A missing id gives null here, and mgm.Delete then throws a NullReferenceException.
			MedicationGroupMedication mgm = FindMedication(medicationId);
			// The entry is removed before the row is deleted, so the dictionary never holds a
			// wrapper for a deleted row.
			_medications.Remove(medicationId);
			mgm.Delete(false);
		}

		public MedicationGroupMedication FindMedication(int medicationId)
		{
			return (MedicationGroupMedication)_medications[medicationId];
		}

		public MedicationGroupMedication AddMedication(int medicationId, string tradeName, string genericName)
		{
			// The new member takes the group's current id; for a group not yet saved this is
			// whatever the new row's id column holds.
			MedicationGroupMedication mgm = MedicationGroupMedication.CreateInApp(_userId, MedicationGroupId, medicationId, _dataSet);

			mgm.TradeName = tradeName;
			mgm.GenericName = genericName;
			mgm.Multiplier = 1;
			// Hashtable.Add throws on a duplicate key, so adding a medication that is already a
			// member fails here.
			_medications.Add(medicationId, mgm);
			return mgm;
		}

		public DataView MedicationsView
		{
			// A new view is made on each call, sorted by trade name; deleted rows are left out by
			// the default row state filter.
			get { return new DataView(_dataSet.MedicationGroupMedication) { Sort = "TradeName" }; }
		}

		/// <summary>
		/// Sets the medications of this medication group to "Deleted" in a medication table (only in the DataSet - NOT the database).
		/// Used for saving this Medication group to the database with medication page logic.
		/// </summary>
		public void RemoveMedicationGroupMedicationsFromDataSet(MedicationDataSet.MedicationDataTable tableToSetValueIn)
		{
			// Removes the group's current members from the given medication table, so a picker
			// shows only medications not yet in the group.
			foreach (MedicationGroupDataSet.MedicationGroupMedicationRow medRow in _dataSet.MedicationGroupMedication)
			{
				if (medRow.RowState != DataRowState.Deleted)				// Only do this to medications that aren't deleted already
				{
					int medicationId = medRow.MedicationId;
					MedicationDataSet.MedicationRow realMedRow = tableToSetValueIn.FindByMedicationId(medicationId);

					if (realMedRow != null)
					{
						realMedRow.Delete();
					}
				}
			}
		}

		/// <summary>
		/// This allows us to roll back the deletion we performed in the method RemoveMedicationGroupMedicationsFromDataSet.
		/// For medications the user didn't add to the medication group - they have now been deleted from the whole project (regardless of OK or Cancel)
		/// of the medication group page.   For medications that were added in this their "deleted" status is rolled back
		/// </summary>
		/// <param name="medicationIdToReAdd"> </param>
		/// <param name="tableToSetValueIn"> </param>
		public void ReAddMedicationToDataSet(int medicationIdToReAdd, MedicationDataSet.MedicationDataTable tableToSetValueIn)
		{
			foreach (MedicationDataSet.MedicationRow medRow in tableToSetValueIn)
			{
				if (medRow.RowState == DataRowState.Deleted)
				{
					// A deleted row only keeps its Original version, so the id has to be read from
					// that version.
					int medicationId = (int)medRow["MedicationId", DataRowVersion.Original];

					if (medicationId == medicationIdToReAdd)
					{
						// RejectChanges puts the row back to its original state; it would also
						// undo any edits made to the row before it was deleted.
						medRow.RejectChanges();
						break;
					}
				}
			}
		}

		public MedicationGroupDataSet DataSet
		{
			get { return _dataSet; }
		}

		public int MedicationGroupId
		{
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.MedicationGroup.MedicationGroupIdColumn); }
			set { DataSetUtils.SetIntValue(_thisRow, _dataSet.MedicationGroup.MedicationGroupIdColumn, value, _dataSet.MedicationGroup.LastUpdateUserIdColumn, _userId); }
		}

		public int ProjectId
		{
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.MedicationGroup.ProjectIdColumn); }
			set { DataSetUtils.SetIntValue(_thisRow, _dataSet.MedicationGroup.ProjectIdColumn, value, _dataSet.MedicationGroup.LastUpdateUserIdColumn, _userId); }
		}

		public string MedicationGroupName
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.MedicationGroup.MedicationGroupNameColumn); }
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.MedicationGroup.MedicationGroupNameColumn, value, _dataSet.MedicationGroup.LastUpdateUserIdColumn, _userId); }
		}

		public string Description
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.MedicationGroup.DescriptionColumn); }
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.MedicationGroup.DescriptionColumn, value, _dataSet.MedicationGroup.LastUpdateUserIdColumn, _userId); }
		}

		public string DataExportName
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.MedicationGroup.DataExportNameColumn); }
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.MedicationGroup.DataExportNameColumn, value, _dataSet.MedicationGroup.LastUpdateUserIdColumn, _userId); }
		}

		public string UnitOfMeasure
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.MedicationGroup.UnitOfMeasureColumn); }
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.MedicationGroup.UnitOfMeasureColumn, value, _dataSet.MedicationGroup.LastUpdateUserIdColumn, _userId); }
		}

		private void LoadMedicationsDictionary(MedicationGroupDataSet dataSet)
		{
			// Every member row in the dataset is wrapped, whatever group id it holds; a repeated
			// medication id throws on Add.
			foreach (MedicationGroupDataSet.MedicationGroupMedicationRow mgm in dataSet.MedicationGroupMedication)
			{
				int medicationGroupId = mgm.MedicationGroupId;
				int medicationId = mgm.MedicationId;
				MedicationGroupMedication mgMedication =
					MedicationGroupMedication.CreateWithDbData(_userId, medicationGroupId, medicationId, dataSet);
				_medications.Add(medicationId, mgMedication);
			}
		}

		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance;}
		}

		public int EntityId
		{
			get { return MedicationGroupId; }
		}

		public string Name
		{
			get { return MedicationGroupName; }
		}

		public bool HasData
		{
			get
			{
				// This wrapper cannot say whether data exists, so both reading and setting the
				// value throw.
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public string Code
		{
			get { return DataExportName; }
		}
	}
}
