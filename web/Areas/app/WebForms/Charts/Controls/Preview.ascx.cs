using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using Telerik.Charting;

public partial class Charts_Controls_Preview : EntityUserControl<ChartDefinition>
{
}
