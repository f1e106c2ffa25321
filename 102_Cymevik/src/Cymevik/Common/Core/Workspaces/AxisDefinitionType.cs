/*
 * The chart axis a definition applies to, X or Y, with NotSet as zero.
 */
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Workspaces
{
    public enum AxisDefinitionType
    {
        [Display(Name = "Not Set")]
        NotSet = 0,
        [Display(Name = "X Axis")]
        XAxis = 1,
        [Display(Name = "Y Axis")]
        YAxis = 2
    }
}
