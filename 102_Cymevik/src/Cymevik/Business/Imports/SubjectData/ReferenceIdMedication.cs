using System;

namespace CymeVik.Business.Imports.SubjectData
{
    /// <summary>
    /// Represents information about a subject medication.
    /// </summary>
    public sealed class ReferenceIdMedication
    {
        /// <summary>
        /// Both fields are fixed at construction. The class does not override Equals, so two
        /// instances with the same ID and name are not equal as list or set members.
        /// </summary>
        private readonly string _referenceId;
        private readonly string _tradeName;

        /// <summary>
        /// Gets the reference ID for the subject.
        /// </summary>
        public String ReferenceId { get { return _referenceId; } }

        /// <summary>
        /// Gets the name of the medication to be used when presenting the medication to the user.
        /// </summary>
        public String TradeName { get { return _tradeName; } }

        /// <summary>
        /// Returns a string representation of the reference ID medication.
        /// </summary>
        public override string ToString()
        {
            // A null part concatenates as an empty string. For example, ("R1", null) gives "R1 -
            // ".
            return ReferenceId + " - " + TradeName;
        }

        /// <summary>
        /// Instantiates a new instance of the ReferenceIdMedication class.
        /// </summary>
        public ReferenceIdMedication(String referenceId, String tradeName)
        {
            _referenceId = referenceId;
            _tradeName = tradeName;
        }
    }
}
