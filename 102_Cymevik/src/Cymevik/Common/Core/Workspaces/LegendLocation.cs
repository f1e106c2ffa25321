/*
 * Positions for a chart legend, numbered 1 to 8. There is no zero member, so a default-initialized
 * value matches none of these names.
 */
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Workspaces
{
    public enum LegendLocation
    {
        [Display(Name = "Bottom")]
        Bottom = 1,
        [Display(Name = "Bottom Left")]
        BottomLeft = 2,
        [Display(Name = "Bottom Right")]
        BottomRight = 3,
        [Display(Name = "Left")]
        Left = 4,
        [Display(Name = "Right")]
        Right = 5,
        [Display(Name = "Top")]
        Top = 6,
        [Display(Name = "Top Left")]
        TopLeft = 7,
        [Display(Name = "Top Right")]
        TopRight = 8
    }
}
