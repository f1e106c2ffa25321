namespace CymeVik.Web.UI.Controls.Validators
{
    /// <summary>
    /// Class describing the range for the numeric range validator control.
    /// </summary>
    public class RangeValidatorRange
    {
        public double? End { get; set; }
        public double? Start { get; set; }

        /// <summary>
        /// Constructor for the numeric range validator.
        /// </summary>
        /// <remarks>
        /// If you do not want to include a range parameter, set it to null.
        /// 
        /// ie: "The value must be at least 0" = new RangeValidatorRange(0, null)
        /// </remarks>
        /// <param name="start">The starting point for the range.</param>
        /// <param name="end">The ending point of the range.</param>
        public RangeValidatorRange(double? start, double? end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// Function to determine if a value is within the numeric range.
        /// </summary>
        /// <param name="value">Value to look for.</param>
        /// <returns>True if the value is within the range, false otherwise.</returns>
        public bool IsInRange(double value)
        {
            // Both bounds are inclusive, and a null bound is open. For example, (0, 10) accepts 0
            // and 10 but rejects 10.5. (null, null) accepts everything. NaN fails whenever a bound
            // is set.
            return (Start == null || Start <= value) && (End == null || value <= End);
        }
    }
}
