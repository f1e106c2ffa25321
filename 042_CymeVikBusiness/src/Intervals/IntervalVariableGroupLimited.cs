/*
 * Holds an interval id and variable group id pair with value equality: two instances with the same
 * ids are equal and hash alike, so the pair can serve as a key in hash-based collections.
 */
using System;

namespace CymeVik.Business.Intervals {

    /// <summary>
    /// Lightweight version of the interval variable groups that only stores the
    /// <see cref="IntervalId"/> and <see cref="VariableGroupId"/>.
    /// </summary>
    public class IntervalVariableGroupLimited : IEquatable<IntervalVariableGroupLimited> {
        public int IntervalId { get; set; }
        public int VariableGroupId { get; set; }

        public IntervalVariableGroupLimited(int intervalId, int variableGroupId) {
            IntervalId = intervalId;
            VariableGroupId = variableGroupId;
        }

        /// <summary>
        /// Any object that is not an IntervalVariableGroupLimited becomes null here and so compares
        /// unequal.
        /// </summary>
        public override bool Equals(Object obj) {
            return Equals(obj as IntervalVariableGroupLimited);
        }

        /// <summary>
        /// Computes 17*37+IntervalId, then multiplies by 37 and adds VariableGroupId; unchecked
        /// lets large ids wrap instead of throwing. Example: ids 2 and 3 give 629+2=631, then
        /// 23347+3=23350.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int result = 17;                            // prime
                result = 37 * result + IntervalId;          // another prime
                result = 37 * result + VariableGroupId;     // another prime
                return result;
            }
        }

        public bool Equals(IntervalVariableGroupLimited other) {
            if (ReferenceEquals(null, other)) {
                return false;
            }
            return (IntervalId == other.IntervalId) &&
                   (VariableGroupId == other.VariableGroupId);
        }
    }
}
