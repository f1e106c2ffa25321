/*
 * Immutable value form of a medication group that lives apart from any data set. The constructor
 * copies five values into readonly fields. The coded-entity members map onto them: EntityId to the
 * group id, Name to the group name and Code to the export name.
 */
namespace CymeVik.Business.Medications
{
	public class MedicationGroupImpl : IMedicationGroup
	{
		private readonly string _dataExportName;
		private readonly string _description;
		private readonly int _medicationGroupId;
		private readonly string _medicationGroupName;
		private readonly string _unitOfMeasure;

		public string DataExportName
		{
			get { return _dataExportName; }
		}

		public string Description
		{
			get { return _description; }
		}

		public int MedicationGroupId
		{
			get { return _medicationGroupId; }
		}

		public string MedicationGroupName
		{
			get { return _medicationGroupName; }
		}

		public string UnitOfMeasure
		{
			get { return _unitOfMeasure; }
		}

		/// <summary>
		/// Parameter order differs from field order: pass id, name, description, export name, then
		/// unit.
		/// </summary>
		public MedicationGroupImpl(int medicationGroupId, string medicationGroupName, string description, string dataExportName, string unitOfMeasure)
		{
			_dataExportName = dataExportName;
			_description = description;
			_medicationGroupId = medicationGroupId;
			_medicationGroupName = medicationGroupName;
			_unitOfMeasure = unitOfMeasure;
		}

		#region Implementation of ICodedEntity

		public int EntityId
		{
			get { return MedicationGroupId; }
		}

		public string Name
		{
			get { return MedicationGroupName; }
		}

		/// <summary>
		/// Reading always gives false, and assigning throws NotSupportedException.
		/// </summary>
		public bool HasData
		{
			get { return false; }
			set { throw new System.NotSupportedException(); }
		}

		public string Code
		{
			get { return DataExportName; }
		}

		#endregion
	}
}
