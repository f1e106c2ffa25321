/*
 * Maps the application's chart series enum onto Telerik's ChartSeriesType through
 * EnumUtils.Convert, and declares StxChart as a RadChart subclass with no added members.
 */
using CymeVik.Common.Core.Utils;
using Telerik.Charting;
using Telerik.Web.UI;

namespace CymeVik.Web.UI.Controls
{
    public static class TelerikUtils
    {
        public static Telerik.Charting.ChartSeriesType GetSeriesType(Common.Core.Enums.ChartSeriesType enumValue)
        {
            return EnumUtils.Convert<Telerik.Charting.ChartSeriesType>(enumValue);
        }
    }

    public class StxChart : RadChart
    {
    }
}
