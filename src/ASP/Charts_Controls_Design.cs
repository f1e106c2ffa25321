namespace ASP
{
	using System.Web;
	using System.Web.Caching;
	using System.Web.Profile;
	using System.Web.Security;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using ASP;
	using System.Web.Profile;
	using CymeVik.Web.UI;
	using CymeVik.Web.UI.Core.UserControls;
	using CymeVik.Web.UI.Core;
	using CymeVik.Web.UI.Controls.Input;
	using CymeVik.Web.UI.Controls.Input.DataBound;
	using CymeVik.Web.UI.Controls.Input.Generic;
	using CymeVik.Common.Core;
	using CymeVik.Common.Core.Entities;
	using CymeVik.Web.UI.Controls.ListViews;
	using CymeVik.Business.Workspaces;
	using Telerik.Web.UI;
	using Telerik.Web.UI.Charting;
	using Telerik.Web.UI.Map.GeoConversion;
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("App_Web_Design.ascx.cdae54e4", "0.0.0.0")]
	public partial class Charts_Controls_Design: CymeVik.Web.UI.Core.UserControls.UpdateEntityUserControl<CymeVik.Business.Workspaces.ChartDefinition> {
		
		/// <summary>
		/// ValidationSummary control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
		
		/// <summary>
		/// FromBackColor control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::Telerik.Web.UI.RadColorPicker FromBackColor;
		
		/// <summary>
		/// ToBackColor control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::Telerik.Web.UI.RadColorPicker ToBackColor;
		
		/// <summary>
		/// Height control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Height;
		
		/// <summary>
		/// Width control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Width;
		
		/// <summary>
		/// Title control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Title;
		
		/// <summary>
		/// TitleFontInfo control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::CymeVik.Web.UI.App_Code.Controls.FontInfoSelector TitleFontInfo;
		
		/// <summary>
		/// LegendBackColor control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::Telerik.Web.UI.RadColorPicker LegendBackColor;
		
		/// <summary>
		/// LegendFontInfo control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::CymeVik.Web.UI.App_Code.Controls.FontInfoSelector LegendFontInfo;
		
		/// <summary>
		/// XAxisTitle control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox XAxisTitle;
		
		/// <summary>
		/// XAxisFontInfo control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::CymeVik.Web.UI.App_Code.Controls.FontInfoSelector XAxisFontInfo;
		
		/// <summary>
		/// YAxisTitle control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox YAxisTitle;
		
		/// <summary>
		/// YAxisFontInfo control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::CymeVik.Web.UI.App_Code.Controls.FontInfoSelector YAxisFontInfo;
		
		/// <summary>
		/// Profile property.
		/// </summary>
		/// <remarks>
		/// Auto-generated property.
		/// </remarks>
		protected new global::System.Web.Profile.DefaultProfile Profile {
			get {
				return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
			}
		}
		
		/// <summary>
		/// ApplicationInstance property.
		/// </summary>
		/// <remarks>
		/// Auto-generated property.
		/// </remarks>
		protected global::ASP.global_asax ApplicationInstance {
			get {
				return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
			}
		}

    public override void Save()
    {
      Entity.ChartDisplayProperties.Height = Height.Text.ChangeType<int>();
      Entity.ChartDisplayProperties.Width = Width.Text.ChangeType<int>();
      Entity.ChartDisplayProperties.BackColorFrom = FromBackColor.SelectedColor;
      Entity.ChartDisplayProperties.BackColorTo = ToBackColor.SelectedColor;
      Entity.ChartTitle = Title.Text;
      Entity.ChartDisplayProperties.FontInfo = TitleFontInfo.FontInfo;
      Entity.ChartDisplayProperties.LegendDefinition.BackColor = LegendBackColor.SelectedColor;
      Entity.ChartDisplayProperties.LegendDefinition.FontInfo = LegendFontInfo.FontInfo;
      Entity.XAxis.AxisTitle = XAxisTitle.Text;
      Entity.XAxis.FontInfo = XAxisFontInfo.FontInfo;
      Entity.YAxis.AxisTitle = YAxisTitle.Text;
      Entity.YAxis.FontInfo = YAxisFontInfo.FontInfo;
    }
	}
}
