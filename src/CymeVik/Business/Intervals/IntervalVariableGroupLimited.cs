/*
 * Holds an interval id and a variable group id as a value pair. Equality and the hash both use the
 * two ids, so equal pairs count as one key in hash-based collections.
 */
using System;

namespace CymeVik.Business.Intervals {

	public class IntervalVariableGroupLimited : IEquatable<IntervalVariableGroupLimited> {
		public int IntervalId { get; set; }
		public int VariableGroupId { get; set; }

		public IntervalVariableGroupLimited(int intervalId, int variableGroupId) {
			IntervalId = intervalId;
			VariableGroupId = variableGroupId;
		}

		public override bool Equals(object obj) {
			return Equals(obj as IntervalVariableGroupLimited);
		}

		public override int GetHashCode() {
			int result = 17;

			// Worked example for ids 2 and 5: 37*17+2 gives 631, then 37*631+5 gives 23352.
			result = 37 * result + IntervalId;
			result = 37 * result + VariableGroupId;

			return result;
		}

		public bool Equals(IntervalVariableGroupLimited other) {
			return other != null && IntervalId == other.IntervalId && VariableGroupId == other.VariableGroupId;
		}
	}
}
