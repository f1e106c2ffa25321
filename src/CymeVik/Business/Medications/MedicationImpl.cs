/*
 * Read-only value form of a medication: the constructor copies six values into readonly fields,
 * and the coded-entity members are derived from them.
 */
namespace CymeVik.Business.Medications
{
	public class MedicationImpl : IMedication
	{
		private readonly string _dataExportName;
		private readonly string _description;
		private readonly string _genericName;
		private readonly int _medicationId;
		private readonly string _tradeName;
		private readonly string _unitOfMeasure;

		public string DataExportName
		{
			get { return _dataExportName; }
		}

		public string Description
		{
			get { return _description; }
		}

		public string GenericName
		{
			get { return _genericName; }
		}

		public int MedicationId
		{
			get { return _medicationId; }
		}

		public string TradeName
		{
			get { return _tradeName; }
		}

		public string UnitOfMeasure
		{
			get { return _unitOfMeasure; }
		}

		/// <summary>
		/// Parameter order is id, generic name, trade name, description, export name, then unit.
		/// </summary>
		public MedicationImpl(
			int medicationId,
			string genericName,
			string tradeName,
			string description,
			string dataExportName,
			string unitOfMeasure
			)
		{
			_medicationId = medicationId;
			_genericName = genericName;
			_tradeName = tradeName;
			_description = description;
			_dataExportName = dataExportName;
			_unitOfMeasure = unitOfMeasure;
		}

		#region Implementation of ICodedEntity

		public int EntityId
		{
			get { return MedicationId; }
		}

		public string Name
		{
			// Generic "A" and trade "B" give "A (B)"; a null part formats as empty text.
			get { return string.Format("{0} ({1})", GenericName, TradeName); }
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
