/*
 * Chart frame styles numbered 0 to 11 with no gaps, None being zero.
 */
namespace CymeVik.Common.Core.Workspaces
{
    public enum ChartFrameType
    {
        None = 0,
        Common = 1,
        Embed = 2,
        Emboss = 3,
        Rounded = 4,
        RoundedBorder = 5,
        Rectangular = 6,
        Thin = 7,
        Thick = 8,
        OuterRounded = 9,
        OpenLeft = 10,
        OpenRight = 11
    }
}
