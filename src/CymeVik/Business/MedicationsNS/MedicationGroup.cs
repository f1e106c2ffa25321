using System;
using System.Collections;
using System.Data;
using CymeVik.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.MedicationsNS
{
	/// <summary>
    /// This class represents an individual Medication Group Entry
	/// </summary>
	public sealed class MedicationGroup : IMedicationGroup
	{
		private readonly int _userId;
		private readonly MedicationGroupDataSet.MedicationGroupRow _thisRow;

		//contains the entire dataset that this row is a part of
		private readonly MedicationGroupDataSet _dataSet;
		/// <summary>
		/// Maps each member medication id to its MedicationGroupMedication. Keys must be unique,
		/// since Add throws on a duplicate.
		/// </summary>
		private readonly IDictionary _medications = new Hashtable();

		/// <summary>
		/// Wraps the first group row of a loaded data set and builds a wrapper for every member
		/// row. With no group row, _thisRow stays null.
		/// </summary>
		public MedicationGroup(int userId, MedicationGroupDataSet dataSet)
		{
			_userId = userId;
			
			// In some cases you might have a blank dataset - for instance with a new row and you are
			// going to need to add some data to it,  this will handle that
			if (dataSet.MedicationGroup.Count > 0)
			{
				_thisRow = dataSet.MedicationGroup[0];
			}
			_dataSet = dataSet;
			LoadMedicationsDictionary(dataSet);
		}
        
		/// <summary>
		/// Builds a new unsaved group for the project with "mg" as the default unit.
		/// </summary>
		public MedicationGroup(int userId, int projectId)
		{
			_userId = userId;
			_dataSet = new MedicationGroupDataSet();
			MedicationGroupDataSet.MedicationGroupRow newMedicationGroupRow = _dataSet.MedicationGroup.NewMedicationGroupRow();
			newMedicationGroupRow.ProjectId = projectId;
			newMedicationGroupRow.UnitOfMeasure = "mg";
			newMedicationGroupRow.LastUpdateUserId = _userId;
			_dataSet.MedicationGroup.AddMedicationGroupRow(newMedicationGroupRow);
			_thisRow = newMedicationGroupRow;
		}

		/// <summary>
		/// A detached row was never added to a table, so Delete would throw. The group row is only
		/// deleted when attached, then every member is deleted too.
		/// </summary>
		public void Delete()
		{
			if (_thisRow.RowState != DataRowState.Detached)
			{
				_thisRow.Delete();
			}
			foreach(MedicationGroupMedication medication in _medications.Values)
			{
				medication.Delete(true);
			}
		}

		/// <summary>
		/// Removes the member from the dictionary before deleting its row. An unknown id gives
		/// null, and the call on it throws.
		/// </summary>
		public void DeleteMedication(int medicationId)
		{
			MedicationGroupMedication medication = FindMedication(medicationId);
			_medications.Remove(medicationId);
			medication.Delete(false);
		}

		public MedicationGroupMedication FindMedication(int medicationId)
		{
			return (MedicationGroupMedication)_medications[medicationId];
		}

		/// <summary>
		/// A new member starts with a multiplier of 1. Adding the same medication id twice throws
		/// on the dictionary Add.
		/// </summary>
		public MedicationGroupMedication AddMedication(int medicationId, string tradeName, string genericName)
		{
			MedicationGroupMedication medication = MedicationGroupMedication.CreateInApp(_userId, MedicationGroupId, medicationId, _dataSet);
			medication.TradeName = tradeName;
			medication.GenericName = genericName;
			medication.Multiplier = 1;
			_medications.Add(medicationId, medication);
			return medication;
		}

		/// <summary>
		/// A fresh view on each call, sorted by trade name.
		/// </summary>
		public DataView MedicationsView
		{
			get
			{
				DataView medicationsView = new DataView();

				medicationsView.Table = _dataSet.MedicationGroupMedication;

				medicationsView.Sort = _dataSet.MedicationGroupMedication.TradeNameColumn.ColumnName;
				
				return medicationsView;
			}
		}
		/// <summary>
		/// You would call this method from the presentation layer when you did not have the columns needed to create the MedicationGroupImpl object.
		/// This is normal in this app, because often times a page might want to make use of many objects, but the
		/// dataset alone will probably only include what is needed for a single object
		/// </summary>
		public void RemoveMedicationGroupMedicationsFromDataSet(MedicationDataSet.MedicationDataTable tableToSetValueIn)
		{
			foreach (MedicationGroupDataSet.MedicationGroupMedicationRow row in _dataSet.MedicationGroupMedication)
			{
			    if (row.RowState != DataRowState.Deleted)
			    {
		            int medId = row.MedicationId;
		            MedicationDataSet.MedicationRow activityRow = tableToSetValueIn.FindByMedicationId(medId);
			        if (activityRow != null)
			        {
			            activityRow.Delete();
			        }
			    }
			}
		}

		/// <summary>
		/// You would call this method from the presentation layer when you did not have the columns needed to create the MedicationGroupImpl object.
		/// This is normal in this app, because often times a page might want to make use of many objects, but the
		/// dataset alone will probably only include what is needed for a single object
		/// </summary>
		public void ReAddMedicationToDataSet(int medicationIdToReAdd, MedicationDataSet.MedicationDataTable tableToSetValueIn)
		{
			// Undoes a deletion made above by rejecting changes on that row. A deleted row's id
			// can only be read from its Original version. Stops at the first match.
			foreach (MedicationDataSet.MedicationRow medRow in tableToSetValueIn)
			{
				if (medRow.RowState == DataRowState.Deleted)
				{
                    if ((int)medRow["MedicationId", DataRowVersion.Original] == medicationIdToReAdd)
                    {
                        medRow.RejectChanges();
                        return;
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
			get
			{
				return DataSetUtils.GetIntValue(_thisRow, _dataSet.MedicationGroup.MedicationGroupIdColumn);
			}
	        set
	        {
	            DataSetUtils.SetIntValue(_thisRow, _dataSet.MedicationGroup.MedicationGroupIdColumn, value,
					_dataSet.MedicationGroup.LastUpdateUserIdColumn, _userId);
	        }
	    }

		public int ProjectId
		{
			get
			{
				return DataSetUtils.GetIntValue(_thisRow, _dataSet.MedicationGroup.ProjectIdColumn);
			}
	        set
	        {
	            DataSetUtils.SetIntValue(_thisRow, _dataSet.MedicationGroup.ProjectIdColumn, value,
					_dataSet.MedicationGroup.LastUpdateUserIdColumn, _userId);
	        }
	    }

		public string MedicationGroupName
		{
			get
			{
				return DataSetUtils.GetStringValue(_thisRow, _dataSet.MedicationGroup.MedicationGroupNameColumn);
			}
	        set
	        {
	            DataSetUtils.SetStringValue(_thisRow, _dataSet.MedicationGroup.MedicationGroupNameColumn, value,
					_dataSet.MedicationGroup.LastUpdateUserIdColumn, _userId);
	        }
	    }


		public string Description
		{
			get
			{
				return DataSetUtils.GetStringValue(_thisRow, _dataSet.MedicationGroup.DescriptionColumn);
			}
	        set
	        {
	            DataSetUtils.SetStringValue(_thisRow, _dataSet.MedicationGroup.DescriptionColumn, value,
					_dataSet.MedicationGroup.LastUpdateUserIdColumn, _userId);
	        }
	    }

		public string DataExportName
		{
			get
			{
				return DataSetUtils.GetStringValue(_thisRow, _dataSet.MedicationGroup.DataExportNameColumn);
			}
	        set
	        {
	            DataSetUtils.SetStringValue(_thisRow, _dataSet.MedicationGroup.DataExportNameColumn, value,
					_dataSet.MedicationGroup.LastUpdateUserIdColumn, _userId);
	        }
	    }


		public string UnitOfMeasure
		{
			get
			{
				return DataSetUtils.GetStringValue(_thisRow, _dataSet.MedicationGroup.UnitOfMeasureColumn);
			}
	        set
	        {
	            DataSetUtils.SetStringValue(_thisRow, _dataSet.MedicationGroup.UnitOfMeasureColumn, value,
					_dataSet.MedicationGroup.LastUpdateUserIdColumn, _userId);
	        }	        
	    }

		
		/// <summary>
		/// Builds one wrapper per member row, keyed by medication id.
		/// </summary>
		private void LoadMedicationsDictionary(MedicationGroupDataSet dataSet)
		{
			foreach (MedicationGroupDataSet.MedicationGroupMedicationRow row in dataSet.MedicationGroupMedication)
			{
				int medicationGroupId = row.MedicationGroupId;
				int medicationId = row.MedicationId;
				MedicationGroupMedication medGrpMedication = MedicationGroupMedication.CreateWithDbData(_userId, medicationGroupId, medicationId, dataSet);
				_medications.Add(medicationId, medGrpMedication);
			}
		}


        /// <summary>
        /// One shared instance per type holds the field rules; here the export name allows 80
        /// characters, not 32 as for a medication.
        /// </summary>
        public ClassMetadata Metadata
        {
            get
            {
                return ClassMetadata.Instance;
            }
        }

        public class ClassMetadata
        {
            private ClassMetadata()
            {
                // Make the only instance be the singleton instance.
            }

            private static readonly ClassMetadata _instance = new ClassMetadata();
            public static ClassMetadata Instance
            {
                get
                {
                    return _instance;
                }
            }

            // Documentation of all the fields are in the MedicationGroupDataSet.xsd file, so we do not want to duplicate all those doc notes
            public PropertyMetadata MedicationGroupId = new PropertyMetadata("MedicationGroupId", true, null, typeof(int), false);
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), false);
            public PropertyMetadata MedicationGroupName = new PropertyMetadata("MedicationGroupName", true, 80, typeof(string), false);
            public PropertyMetadata DataExportName = new PropertyMetadata("DataExportName", true, 80, typeof(string), false);
            public PropertyMetadata UnitOfMeasure = new PropertyMetadata("UnitOfMeasure", true, 20, typeof(string), false);
            public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string), false);
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
           	public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
        }
        public int EntityId
        {
            get
            {
                return MedicationGroupId;
            }
        }

        public string Name
        {
            get
            {
                return MedicationGroupName;
            }
        }


        /// <summary>
        /// A group has no HasData value, so both get and set throw.
        /// </summary>
        public bool HasData
        {
            get
            {
                throw new NotSupportedException("HasData is not supported for a medication group");
            }
            set
            {
                throw new NotSupportedException("HasData is not supported for a medication group");
            }
        }

        public string Code
        {
            get
            {
                return DataExportName;
            }
        }
	}
}
