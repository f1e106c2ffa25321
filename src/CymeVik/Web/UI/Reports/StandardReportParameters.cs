/*
 * Gives typed access to a string-keyed object dictionary of standard report settings. Values are
 * converted on read with TypeConvert.ChangeType or a direct string cast.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Reports
{
	public class StandardReportParameters
	{
		/// <summary>
		/// With the default dictionary, every setter's Add throws ArgumentException when the same
		/// property is set twice. Every getter's indexer throws KeyNotFoundException for a property
		/// that was never set.
		/// </summary>
		public DateTime? FromDate {
			get { return TypeConvert.ChangeType<DateTime?>(Parameters["FromDate"]); }
			set { Parameters.Add("FromDate", value); }
		}

		public bool IncludeOnlyEnrolledSubjects {
			get { return TypeConvert.ChangeType<bool>(Parameters["IncludeOnlyEnrolledSubjects"]); }
			set { Parameters.Add("IncludeOnlyEnrolledSubjects", value); }
		}

		public int OutputIntervalGroupId {
			get { return TypeConvert.ChangeType<int>(Parameters["OutputIntervalGroupId"]); }
			set { Parameters.Add("OutputIntervalGroupId", value); }
		}

		private IDictionary<string, object> _parameters = new Dictionary<string, object>();
		public IDictionary<string, object> Parameters {
			get { return _parameters; }
			// Replacing the dictionary also replaces what every typed property reads and writes.
			set { _parameters = value; }
		}

		public int ProjectId {
			get { return TypeConvert.ChangeType<int>(Parameters["ProjectId"]); }
			set { Parameters.Add("ProjectId", value); }
		}

		public string ProjectName {
			get { return ((string)Parameters["ProjectName"]); }
			set { Parameters.Add("ProjectName", value); }
		}

		public string ReferenceId {
			get { return (string)Parameters["ReferenceId"]; }
			set { Parameters.Add("ReferenceId", value); }
		}

		public DateTime? ToDate {
			get { return TypeConvert.ChangeType<DateTime?>(Parameters["ToDate"]); }
			set { Parameters.Add("ToDate", value); }
		}
	}
}
