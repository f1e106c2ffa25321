/*
 * Exposes the Medication and MedicationClass tables through LINQ to SQL, on either the factory's
 * default connection or one the caller supplies. All instances share one static attribute mapping
 * source, so mapping metadata is built once rather than for each new context.
 */
using CymeVik.Business.Medications;
using CymeVik.Data.Core;
using System.Data.Linq;

namespace CymeVik.Business.Data.DataContexts
{
	public class MedicationDataContext : DataContext
	{
		private static readonly System.Data.Linq.Mapping.MappingSource _sharedMappingSource = new System.Data.Linq.Mapping.AttributeMappingSource();

		[System.Diagnostics.DebuggerNonUserCode]
		public MedicationDataContext () : 
				base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource) 
		{
		}
		
		[System.Diagnostics.DebuggerNonUserCode]
		public MedicationDataContext(System.Data.SqlClient.SqlConnection connection) : 
				base(connection, _sharedMappingSource) 
		{
		}

		public System.Data.Linq.Table<Medication> Medication
		{
			get
			{
				return this.GetTable<Medication>();
			}
		}
		
		public System.Data.Linq.Table<MedicationClass> MedicationClass
		{
			get
			{
				return this.GetTable<MedicationClass>();
			}
		}
	} // End of MedicationDataContext
}
