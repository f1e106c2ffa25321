using System.Web;

namespace CymeVik.Business.Randomizers
{
    /// <summary>
    /// Common behavior of a treatment group
    /// </summary>
    public interface ITreatmentGroup
    {
        /// <summary>
        /// unique ID of the group
        /// </summary>
        int TreatmentGroupId { get; }

        /// <summary>
        /// name of the treatment
        /// </summary>
        string TreatmentName { get; }

        /// <summary>
        /// weight used to drive the random assignment process
        /// </summary>
        int TreatmentWeight { get; }

        /// <summary>
        /// a unique code automatically generated
        /// </summary>
        string TreatmentCode { get; }

        /// <summary>
        /// the name displayed on the UI including the treatment code
        /// </summary>
        string DisplayName { get; }
    }
}
