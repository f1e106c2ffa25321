/*
 * Copies the chart's display settings from the form onto the entity: size, background gradient
 * colours, title and its font, legend colour and font, and the titles and fonts of both axes.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core.UserControls;

public partial class Charts_Controls_Design : UpdateEntityUserControl<ChartDefinition>
{
    #region Methods

    public override void Save()
    {
        // Height and Width come from free text and are converted through TypeConvert.ChangeType.
        this.Entity.ChartDisplayProperties.Height = TypeConvert.ChangeType<int>(this.Height.Text);
        this.Entity.ChartDisplayProperties.Width = TypeConvert.ChangeType<int>(this.Width.Text);
        this.Entity.ChartDisplayProperties.BackColorFrom = this.FromBackColor.SelectedColor;
        this.Entity.ChartDisplayProperties.BackColorTo = this.ToBackColor.SelectedColor;
        this.Entity.ChartTitle = this.Title.Text;
        this.Entity.ChartDisplayProperties.FontInfo = this.TitleFontInfo.FontInfo;
        this.Entity.ChartDisplayProperties.LegendDefinition.BackColor = this.LegendBackColor.SelectedColor;
        this.Entity.ChartDisplayProperties.LegendDefinition.FontInfo = this.LegendFontInfo.FontInfo;
        this.Entity.XAxis.AxisTitle = this.XAxisTitle.Text;
        this.Entity.XAxis.FontInfo = this.XAxisFontInfo.FontInfo;
        this.Entity.YAxis.AxisTitle = this.YAxisTitle.Text;
        this.Entity.YAxis.FontInfo = this.YAxisFontInfo.FontInfo;
    }
    #endregion
}
