/*
 * Frame styles for a chart, numbered 0 to 11 in declaration order, with None as zero. Thin and
 * Thick have no Display attribute, so a display-name lookup finds no attribute text for them.
 */
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Workspaces
{
    public enum ChartFrameType
    {
        [Display(Name = "None")]
        None = 0,
        [Display(Name = "Common")]
        Common = 1,
        [Display(Name = "Embed")]
        Embed = 2,
        [Display(Name = "Emboss")]
        Emboss = 3,
        [Display(Name = "Rounded")]
        Rounded = 4,
        [Display(Name = "Rounded Border")]
        RoundedBorder = 5,
        [Display(Name = "Rectangular")]
        Rectangular = 6,
        Thin = 7,
        Thick = 8,
        [Display(Name = "Outer Rounded")]
        OuterRounded = 9,
        [Display(Name = "Open Left")]
        OpenLeft = 10,
        [Display(Name = "Open Right")]
        OpenRight = 11,
    }
}
