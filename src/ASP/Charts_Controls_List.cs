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
	using System.Linq;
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
	using Telerik.Web.UI.Charting.Primitives;
	using CymeVik.Web.UI.Controls.ListViews;
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("App_Web_List.ascx.cdae54e4", "0.0.0.0")]
	public partial class Charts_Controls_List: CymeVik.Web.UI.Core.ListUserControl<CymeVik.Business.Workspaces.ChartDefinitionForDisplay> {
		
		/// <summary>
		/// ListView control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::CymeVik.Web.UI.App_Code.ChartDefinitionListView ListView;
		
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
    
    public int WorkspaceId { get;set;}

    public override ListViewDecorator GetListView()
    {
      return ListView;
    }
	}
}
