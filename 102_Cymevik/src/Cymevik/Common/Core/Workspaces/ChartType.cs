/*
 * Chart kinds; apart from the zero NotSet, only time series exists.
 */
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Workspaces
{
    public enum ChartType
    {
        [Display(Name="Not Set")]
        NotSet = 0,
        [Display(Name="Time Series")]
        TimeSeries = 1
    }
}
