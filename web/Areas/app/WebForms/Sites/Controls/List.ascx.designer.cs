using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core;
using App_Code;
using CymeVik.Web.UI.Controls.ListViews;

public partial class Sites_Controls_List
    {
    	protected global::CymeVik.Web.UI.App_Code.SiteListViewOld ListView;

		/// <summary>
		/// Gets the typed <see cref="System.Web.Profile.DefaultProfile"/> instance for this user.
		/// </summary>
		protected new System.Web.Profile.DefaultProfile Profile
		{
			get
			{
				return (System.Web.Profile.DefaultProfile)this.Context.Profile;
			}
		}

		/// <summary>
		/// Gets the typed <see cref="global_asax"/> instance for this user.
		/// </summary>
		protected new ASP.global_asax ApplicationInstance
		{
			get
			{
				return (ASP.global_asax) this.Context.ApplicationInstance;
			}
		}
}
