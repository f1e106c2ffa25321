/*
 * Wraps one medication row of a MedicationDataSet, together with the medication-to-class link rows
 * in the same dataset, so callers can read and edit a medication through typed properties. Each
 * getter and setter passes the row and a Medication column to DataSetUtils, and each setter also
 * passes the LastUpdateUserId column and the user id captured at construction. SetMedicationClass
 * adds or deletes link rows in memory, keyed by class id and this row's MedicationId.
 * SetIsSelectedInMedicationClassTable copies those links onto a class table's IsSelected flags,
 * and the edited dataset is exposed through DataSet.
 */
using System;
using System.Data;
using System.Linq;
using CymeVik.Core;
using CymeVik.Data.Dao;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.MedicationsNS
{
	/// <summary>
    /// This class represents an individual Medication Entry
	/// </summary>
	public sealed class Medication : IMedication
	{
		/// <summary>
		/// Stamped as last updater by every setter and on new link rows, and fixed for the object's
		/// lifetime.
		/// </summary>
		private readonly int _userId;
		/// <summary>
		/// Stays null when the dataset given to the first constructor has no Medication rows, and
		/// no member here fills it later.
		/// </summary>
		private readonly MedicationDataSet.MedicationRow _thisRow;

		//contains the entire dataset that this row is a part of
		private readonly MedicationDataSet _dataSet;
		
		/// <summary>
		/// Wraps only the first Medication row of an already loaded dataset and ignores any further
		/// rows.
		/// </summary>
		public Medication(int userId, MedicationDataSet medicationDs)
		{
			_userId = userId;
			
			// In some cases you might have a blank dataset - for instace with a new row and you are
			// going to need to add some data to it,  this will handle that
			if (medicationDs.Medication.Count > 0)
			{
				_thisRow = medicationDs.Medication[0];
			}
			_dataSet = medicationDs;
		}

		/// <summary>
		/// Builds a fresh dataset holding one new row for the customer, with UnitOfMeasure
		/// defaulted to "mg" and an empty DisplayName; the row stays in the Added state until the
		/// dataset is saved.
		/// </summary>
		public Medication(int userId, int customerId)
		{
			_userId = userId;
			_dataSet = new MedicationDataSet();
			MedicationDataSet.MedicationRow medRow = _dataSet.Medication.NewMedicationRow();
			medRow.LastUpdateUserId = _userId;
			medRow.CustomerId = customerId;
			medRow.UnitOfMeasure = "mg";
			medRow.DisplayName = "";
			_dataSet.Medication.AddMedicationRow(medRow);
			_thisRow = medRow;
		}

		/// <summary>
		/// Both branches read _thisRow.MedicationId, so they need a wrapped row.
		/// </summary>
		public void SetMedicationClass(int medicationClassId, bool isSet)
		{
			if (isSet)
			{
				AddMedicationClass(medicationClassId);
			}
			else
			{
				RemoveMedicationFromClass(medicationClassId);
			}
		}

		private void AddMedicationClass(int medicationClassId)
		{
			// The lookup uses the composite key of class id and medication id, so a class that is
			// already linked is not added again: calling SetMedicationClass(5, true) twice leaves
			// one link row.
			MedicationDataSet.MedicationClassMedicationRow foundRow = _dataSet.MedicationClassMedication.FindByMedicationClassIdMedicationId(medicationClassId, _thisRow.MedicationId);
			if (foundRow == null)
			{
				foundRow = _dataSet.MedicationClassMedication.NewMedicationClassMedicationRow();
				foundRow.LastUpdateUserId = _userId;
				foundRow.MedicationClassId = medicationClassId;
				foundRow.MedicationId = _thisRow.MedicationId;
				_dataSet.MedicationClassMedication.AddMedicationClassMedicationRow(foundRow);
			}
		}

		private void RemoveMedicationFromClass(int medicationClassId)
		{
			MedicationDataSet.MedicationClassMedicationRow foundRow = _dataSet.MedicationClassMedication.FindByMedicationClassIdMedicationId(medicationClassId, _thisRow.MedicationId);
			if (foundRow != null)
			{
				// In ADO.NET, deleting a row still in the Added state removes it outright, while
				// an Unchanged or Modified row stays marked Deleted so the removal can be saved.
				foundRow.Delete();
			}
		}

		/// <summary>
		/// Clears every class row's flag, then flags each class that has a live link row in this
		/// dataset.
		/// </summary>
		public void SetIsSelectedInMedicationClassTable(MedicationDataSet.MedicationClassDataTable medicationToSetValueIn)
		{
			foreach (MedicationDataSet.MedicationClassRow medRow in medicationToSetValueIn)
			{
				medRow.IsSelected = false;
			}
			
			// Every link row in the table counts, not only the rows whose MedicationId matches
			// this medication.
			foreach (MedicationDataSet.MedicationClassMedicationRow medClassMedRow in _dataSet.MedicationClassMedication)
			{
				// Reading fields of a Deleted row throws DeletedRowInaccessibleException, and a
				// removed link must not show as selected.
				if (medClassMedRow.RowState != DataRowState.Deleted)
				{
					int medicationClassId = medClassMedRow.MedicationClassId;
					MedicationDataSet.MedicationClassRow medClassRow = medicationToSetValueIn.FindByMedicationClassId(medicationClassId);
					// FindByMedicationClassId returns null for a class missing from the passed
					// table, so every linked class id must be present there or this line throws
					// NullReferenceException.
					medClassRow.IsSelected = true;
				}	
			}
		}

		#region Properties
		public string TradeName
		{
			get
			{
				return DataSetUtils.GetStringValue(_thisRow, _dataSet.Medication.TradeNameColumn);
			}
	        set
	        {
	            DataSetUtils.SetStringValue(_thisRow, _dataSet.Medication.TradeNameColumn, value,
					_dataSet.Medication.LastUpdateUserIdColumn, _userId);
	        }
	    }

		public int CustomerId
		{
			get
			{
				return DataSetUtils.GetIntValue(_thisRow, _dataSet.Medication.CustomerIdColumn);
			}
	        set
	        {
	            DataSetUtils.SetIntValue(_thisRow, _dataSet.Medication.CustomerIdColumn, value,
					_dataSet.Medication.LastUpdateUserIdColumn, _userId);
	        }
	    }

		public string DataExportName
		{
			get
			{
				return DataSetUtils.GetStringValue(_thisRow, _dataSet.Medication.DataExportNameColumn);
			}
	        set
	        {
	            DataSetUtils.SetStringValue(_thisRow, _dataSet.Medication.DataExportNameColumn, value,
					_dataSet.Medication.LastUpdateUserIdColumn, _userId);
	        }
	    }

		/// <summary>
		/// Falls back to the current DataExportName whenever GetOriginalStringValue returns null.
		/// </summary>
		public string DataExportNameOriginal
		{
			get
			{
				// Important that this uses the original value from the DataBase
				return DataSetUtils.GetOriginalStringValue(_thisRow, _dataSet.Medication.DataExportNameColumn) ?? DataExportName;
			}
		}

		public MedicationDataSet DataSet
		{
			get { return _dataSet; }
		}

		public string Description
		{
			get
			{
				return DataSetUtils.GetStringValue(_thisRow, _dataSet.Medication.DescriptionColumn);
			}
	        set
	        {
	            DataSetUtils.SetStringValue(_thisRow, _dataSet.Medication.DescriptionColumn, value,
					_dataSet.Medication.LastUpdateUserIdColumn, _userId);
	        }
	    }

		public string GenericName
		{
			get
			{
				return DataSetUtils.GetStringValue(_thisRow, _dataSet.Medication.GenericNameColumn);
			}
	        set
	        {
	            DataSetUtils.SetStringValue(_thisRow, _dataSet.Medication.GenericNameColumn, value,
					_dataSet.Medication.LastUpdateUserIdColumn, _userId);
	        }
	    }

		/// <summary>
		/// GlobalId is an external ID for a medication that can be used
		/// to match up medications on other databases
		/// </summary>
		public string GlobalId
		{
			get
			{
				return DataSetUtils.GetStringValue(_thisRow, _dataSet.Medication.GlobalIdColumn);
			}
			set
			{
				DataSetUtils.SetStringValue(_thisRow, _dataSet.Medication.GlobalIdColumn, value,
					_dataSet.Medication.LastUpdateUserIdColumn, _userId);
			}
		}

		public bool HasData
		{
			get
			{
				return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.Medication.HasDataColumn);
			}
	        set
	        {
	            // HasData is read-only in practice, because any assignment throws.
	            throw new Exception("This property cannot be changed through the setter");
	        }
	    }

		public int MedicationId
		{
			get
			{
				return DataSetUtils.GetIntValue(_thisRow, _dataSet.Medication.MedicationIdColumn);
			}
	        set
	        {
	            DataSetUtils.SetIntValue(_thisRow, _dataSet.Medication.MedicationIdColumn, value,
					_dataSet.Medication.LastUpdateUserIdColumn, _userId);
	        }
	    }

		public string UnitOfMeasure
		{
			get
			{
				return DataSetUtils.GetStringValue(_thisRow, _dataSet.Medication.UnitOfMeasureColumn);
			}
	        set
	        {
	            DataSetUtils.SetStringValue(_thisRow, _dataSet.Medication.UnitOfMeasureColumn, value,
					_dataSet.Medication.LastUpdateUserIdColumn, _userId);
	        }	        
	    }
		#endregion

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

            /// <summary>
            /// Created once at type initialization, and the private constructor keeps it the only
            /// instance.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
            public static ClassMetadata Instance
            {
                get
                {
                    return _instance;
                }
            }

            // Documentation of all the fields are in the MedicationDataSet.xsd file, so we do not want to duplicate all those doc notes
            public PropertyMetadata MedicationId = new PropertyMetadata("MedicationId", true, null, typeof(int), false);
            /// <summary>
            /// Each entry takes a column name, a flag, a number, the CLR type and a second flag.
            /// The number is null for int and DateTime columns and is set only for strings, and
            /// Description is the only entry whose first flag is false.
            /// </summary>
            public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int), false);
            public PropertyMetadata TradeName = new PropertyMetadata("TradeName", true, 120, typeof(string), false);
            public PropertyMetadata GenericName = new PropertyMetadata("GenericName", true, 120, typeof(string), false);
            public PropertyMetadata DataExportName = new PropertyMetadata("DataExportName", true, 32, typeof(string), false);
            public PropertyMetadata UnitOfMeasure = new PropertyMetadata("UnitOfMeasure", true, 20, typeof(string), false);
            public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string), false);
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
           	public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
			
        }
        public int EntityId
        {
            get
            {
                return MedicationId;
            }
        }

        public string Name
        {
            get
            {
                // A null or empty trade name yields the generic name alone. Otherwise both names
                // are combined, so GenericName "genA" with TradeName "TradeB" gives "genA
                // (TradeB)".
                if (string.IsNullOrEmpty(TradeName))
                {
                    return GenericName;
                }
                return string.Format("{0} ({1})", GenericName, TradeName);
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
