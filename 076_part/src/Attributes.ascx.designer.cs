using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;

public partial class Sites_Controls_Attributes
    {
    	protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox SiteCode;

		protected global::CymeVik.Web.UI.Controls.Validators.UniquenessValidator UniquenessValidator;

		protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox SiteName;

		protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea Description;

		protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea Address;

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
