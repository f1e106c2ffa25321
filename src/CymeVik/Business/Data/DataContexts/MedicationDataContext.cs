/*
 * Exposes a LINQ to SQL context over medications, medication classes and the table linking them.
 * It is built on the factory connection or a given one, with a static attribute mapping source
 * shared by all its instances.
 */
#pragma warning disable 1591

namespace CymeVik.Business.Data.DataContexts
{
	using CymeVik.Business.Medications;
	using CymeVik.Data.Core;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data.SqlClient;
	using System.Diagnostics;
	
	
	public class MedicationDataContext : System.Data.Linq.DataContext
	{
		
		/// <summary>
		/// Shared by all instances, so the attribute mapping for this context is built only once.
		/// </summary>
		private static readonly MappingSource _sharedMappingSource = new AttributeMappingSource();
		
		[DebuggerNonUserCode()]
		public MedicationDataContext() : 
				base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource)
		{
		}
		
		[DebuggerNonUserCode()]
		public MedicationDataContext(SqlConnection connection) : 
				base(connection, _sharedMappingSource)
		{
		}

		public Table<Medication> Medication
		{
			get
			{
				return this.GetTable<Medication>();
			}
		}

		public Table<MedicationClass> MedicationClass
		{
			get
			{
				return this.GetTable<MedicationClass>();
			}
		}

		/// <summary>
		/// Maps the link table between classes and medications; with no wrappers here, all reads
		/// and writes go through these three tables and SubmitChanges.
		/// </summary>
		public Table<MedicationClassMedication> MedicationClassMedication
		{
			get
			{
				return this.GetTable<MedicationClassMedication>();
			}
		}
	}
}
#pragma warning restore 1591
