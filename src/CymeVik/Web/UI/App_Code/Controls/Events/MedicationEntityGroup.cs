using System.Web;

namespace CymeVik.Web.UI.App_Code.Controls.Events {
    /// <summary>
    /// Identifies the medication entity group. There are two: dosage and exposure. New ones may
    /// be added once we go to a conditional exposure grid and those have more than only dosage+exposure,
    /// but for now, there only dosage+exposure.
    /// </summary>
    public enum MedicationEntityGroup {

        /// <summary>
        /// None means no medication entity group was specified
        /// </summary>
        None = -1,

        /// <summary>
        /// Dosage means the medication dosage
        /// </summary>
        Dosage = 1,

        /// <summary>
        /// Exposure means the medication exposure
        /// </summary>
        Exposure = 2,
    }
}
