#region File

using Telerik.Web.UI;

#endregion

namespace CymeVik.Web.UI.Controls
{
    /// <summary>
    ///   A wrapper class around the Telerik Web Control for Charts
    /// </summary>
    public class StxChart : RadChart
    {
    }
}
