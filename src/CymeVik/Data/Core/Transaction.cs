/*
 * Pairs a SqlConnection with a SqlTransaction so both travel together.
 */
using System.Data.SqlClient;

namespace CymeVik.Data.Core {
	public sealed class Transaction {
		public SqlConnection Connection { get; set; }
		public SqlTransaction SqlTransaction { get; set; }
	}
}
