/*
 * One inclusive numeric range in which a null bound leaves that side open.
 */
namespace CymeVik.Web.UI.Controls.Validators
{
    public class RangeValidatorRange
    {
        #region Properties (2) 

        public decimal? End { get; set; }

        public decimal? Start { get; set; }

        #endregion Properties 
        #region Constructors (1) 

        public RangeValidatorRange(decimal? start, decimal? end)
        {
            Start = start;
            End = end;
        }

        #endregion Constructors 

        #region Methods (1) 

        // Public Methods (1) 

        public bool IsInRange(decimal value)
        {
            // With Start 5 and End null, both 5 and 1000 pass while 4.99 fails, and with both
            // bounds null every value passes.
            bool startValid = Start == null || value >= Start;
            bool endValid = End == null || value <= End;

            return startValid && endValid;
        }

        #endregion Methods 
    }
}
