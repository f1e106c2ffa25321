/*
 * Nullable settable properties whose types match what SqlReader.SetProperties produces: byte
 * columns land in a bool, decimal in a double, and byte arrays in a Binary.
 */
using System;
using System.Data.Linq;

namespace CymeVik.Data.Core {
	public class ResultsForUnitTesting {

		public Nullable<bool> MyBit { get; set; }

		public Nullable<DateTime> MyDate { get; set; }

		public Nullable<double> MyDecimal { get; set; }

		public Nullable<int> MyInt { get; set; }

		public Nullable<bool> MyIntTiny { get; set; }

		public Nullable<Guid> MyGuid { get; set; }

		public Binary MyRowVersion { get; set; }

		public string MyString { get; set; }

		public string MyStringMax { get; set; }
	}
}
