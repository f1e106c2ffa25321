using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
    ///<summary>The ChartSeriesType enumerator identifies the type of series we are going to show in a chart.</summary>
    public enum ChartSeriesType 
    {
        /// <summary>
        /// NotSet (0) is the default. Line and SmoothLine are separate values (2 and 5), not
        /// variants of one value.
        /// </summary>
        [Display(Name = "Not Set")]
        NotSet = 0,

        [Display(Name = "Bar")]
        Bar = 1,

        [Display(Name = "Line")]
        Line = 2,

        [Display(Name = "Pie")]
        Pie = 3,

        [Display(Name = "Point")]
        Point = 4,

        [Display(Name = "Smooth Line")]
        SmoothLine = 5
    }
}
