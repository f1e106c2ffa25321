/*
 * Point styles for chart series. Numbering starts at 1, so a default (zero) value names no member.
 */
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
    public enum ChartPointType
    {
        [Display(Name = "Bar")]
        Bar = 1,

        [Display(Name = "Cylinder")]
        Cylinder = 2,

        [Display(Name = "Cross")]
        Cross = 3,

        [Display(Name = "Line & Cross")]
        LineCross = 4
    }
}
