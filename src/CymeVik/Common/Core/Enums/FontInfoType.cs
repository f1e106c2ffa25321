/*
 * Values are fixed at 0 to 5, and an unassigned field defaults to Unknown (0).
 */
namespace CymeVik.Common.Core.Enums
{
    public enum FontInfoType
    {
        Unknown = 0,
        ChartTitleBorder = 1,
        LegendDefinition = 2,
        ValueLabelsDefinition = 3,
        XAxisDefinition = 4,
        YAxisDefinition = 5
    }
}
