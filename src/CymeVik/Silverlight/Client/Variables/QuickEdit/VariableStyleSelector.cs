/*
 * Gives each Telerik grid cell a new style that disables it when QuickEditGrid.IsFieldAllowed
 * rejects the cell's column for the row's variable type; allowed cells get an empty style.
 */
using System.Windows;
using CymeVik.Silverlight.Client.QuickEditServiceReference;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace CymeVik.Silverlight.Client.Variables.QuickEdit
{
	public class VariableStyleSelector : StyleSelector
	{
    public override Style SelectStyle(object item, DependencyObject container)
    {
      SLCVariable variable = (SLCVariable) item;
			var gridViewCell = (GridViewCell)container;

			var style = new Style(typeof (GridViewCell));

		if (!QuickEditGrid.IsFieldAllowed(variable.VariableType, gridViewCell.Column.UniqueName))
		{
			style.Setters.Add(new Setter(GridViewCell.IsEnabledProperty, false));
		}

			return style;

    }
	}
}
