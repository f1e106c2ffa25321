/*
 * Wraps one row of a MedicationClassDataTable so that a medication class can be read and edited
 * through typed properties. Each property passes the row and a column of the same table to
 * DataSetUtils. Setters also pass the LastUpdateUserId column and the user id given at
 * construction, and the whole table is exposed through DataTable.
 */
using System;
using System.Data;
using CymeVik.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.MedicationsNS
{
	public sealed class MedicationClass
	{
		private readonly int _userId;
		/// <summary>
		/// Stays null when the table given to the first constructor is empty, and only the first
		/// row is ever wrapped.
		/// </summary>
		private readonly MedicationDataSet.MedicationClassRow _thisRow;

		//contains the entire table that this row is a part of
		private readonly MedicationDataSet.MedicationClassDataTable _dataTable;
		
		/// <summary>
		/// Wraps the first row of an already loaded table and ignores any further rows.
		/// </summary>
		public MedicationClass(int userId, MedicationDataSet.MedicationClassDataTable medicationClassTable)
		{
			_userId = userId;
			
			// In some cases you might have a blank dataset - for instace with a new row and you are
			// going to need to add some data to it,  this will handle that
			if (medicationClassTable.Count > 0)
			{
				_thisRow = medicationClassTable[0];
			}
			_dataTable = medicationClassTable;
		}

		/// <summary>
		/// Creates a standalone table, not one held in a MedicationDataSet, with one new row for
		/// the customer, and that row stays in the Added state until saved.
		/// </summary>
		public MedicationClass(int userId, int customerId)
		{
			_userId = userId;
			_dataTable = new MedicationDataSet.MedicationClassDataTable();
			MedicationDataSet.MedicationClassRow medRow = _dataTable.NewMedicationClassRow();
			medRow.LastUpdateUserId = _userId;
			medRow.CustomerId = customerId;
			_dataTable.AddMedicationClassRow(medRow);
			_thisRow = medRow;
		}

		#region Properties
		public int CustomerId
		{
			get
			{
				return DataSetUtils.GetIntValue(_thisRow, _dataTable.CustomerIdColumn);
			}
	        set
	        {
	            DataSetUtils.SetIntValue(_thisRow, _dataTable.CustomerIdColumn, value,
					_dataTable.LastUpdateUserIdColumn, _userId);
	        }
	    }

		/// <summary>
		/// Hands out the same table this object edits, so changes made through the properties are
		/// seen by whoever saves it.
		/// </summary>
		public MedicationDataSet.MedicationClassDataTable DataTable
		{
			get { return _dataTable; }
		}

		public string Description
		{
			get
			{
				return DataSetUtils.GetStringValue(_thisRow, _dataTable.DescriptionColumn);
			}
	        set
	        {
	            DataSetUtils.SetStringValue(_thisRow, _dataTable.DescriptionColumn, value,
					_dataTable.LastUpdateUserIdColumn, _userId);
	        }
	    }

		public int MedicationClassId
		{
			get
			{
				return DataSetUtils.GetIntValue(_thisRow, _dataTable.MedicationClassIdColumn);
			}
	        set
	        {
	            DataSetUtils.SetIntValue(_thisRow, _dataTable.MedicationClassIdColumn, value,
					_dataTable.LastUpdateUserIdColumn, _userId);
	        }
	    }

		public string MedicationClassName
		{
			get
			{
				return DataSetUtils.GetStringValue(_thisRow, _dataTable.MedicationClassNameColumn);
			}
	        set
	        {
	            DataSetUtils.SetStringValue(_thisRow, _dataTable.MedicationClassNameColumn, value,
					_dataTable.LastUpdateUserIdColumn, _userId);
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
            /// Built once at type initialization, and the private constructor prevents any other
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
            public PropertyMetadata MedicationClassId = new PropertyMetadata("MedicationClassId", true, null, typeof(int), false);
            /// <summary>
            /// Uses the same argument layout as the medication metadata. Only MedicationClassName
            /// and Description carry a number, and Description is the only entry whose first flag
            /// is false.
            /// </summary>
            public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int), false);
            public PropertyMetadata MedicationClassName = new PropertyMetadata("MedicationClassName", true, 80, typeof(string), false);
            public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string), false);
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
           	public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
        }
	}
}
