namespace ASP
{
	using System.Web;
	using System.Web.Caching;
	using System.Collections;
	using System.Web.Profile;
	using System.Web.Security;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using ASP;
	using System.Web.Profile;
	using System.Collections.Generic;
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
  using CymeVik.Web.UI.DataLoaders;
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("App_Web_Attributes.ascx.cdae54e4", "0.0.0.0")]
	public partial class Charts_Controls_Attributes: CymeVik.Web.UI.Core.UserControls.UpdateEntityUserControl<CymeVik.Business.Workspaces.ChartDefinition> {
		
		/// <summary>
		/// ValidationSummary control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
		
		/// <summary>
		/// Name control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Name;
		
		/// <summary>
		/// Description control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea Description;
		
		/// <summary>
		/// Code control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Code;
		
		/// <summary>
		/// DataViewDrop control.
		/// </summary>
		/// <remarks>
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </remarks>
		protected global::CymeVik.Web.UI.Controls.Input.DataBound.EntityDrop DataViewDrop;
		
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
    
    protected IList<IEntity> DataViews
    {
      get
      {
        DataCache.Parameters["workspaceId"] = Entity.WorkspaceId;

        return DataCache.GetCachedObject<int, List<DataViewDefinitionForDisplay>>(WorkspaceDataLoaders.DataViewList).Cast<IEntity>().ToList();
      }
    }

    public override void Save()
    {
      var chartDefinition = Entity;

      chartDefinition.ChartDefinitionName = Name.Text; 
      chartDefinition.Description = Description.Text;
      chartDefinition.Code = Code.Text;

      if (chartDefinition.DataViewDefinitionId != TypeConvert.ChangeType<int>(DataViewDrop.SelectedValue))
      {
        //the data view changed, throw away the data item definitions
        chartDefinition.ChartItemDefinitionList.Clear();
        DataCache.Remove(WorkspaceDataLoaders.DataView);
        chartDefinition.DataViewDefinitionId = TypeConvert.ChangeType<int>(DataViewDrop.SelectedValue);
      }
    }
	}
}
