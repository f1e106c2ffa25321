/*
 * Lists CustomerValue records on a ListUserControl base. The only override, GetListView, returns
 * the page's ListView control as its ListViewDecorator. Profile and ApplicationInstance cast the
 * Context objects to their typed forms, as in the attributes control.
 */
namespace ASP {
    using System.Web;
    using System.Web.Caching;
    using System.Web.Hosting;
    using System.Web.Profile;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using CymeVik.Business.Core;
    using CymeVik.Business.Core.Configuration;
    using CymeVik.Business.Core.Constants;
    using CymeVik.Business.Core.Repository;
    using CymeVik.Business.Users;
    using CymeVik.Business.Users.Constants;
    using CymeVik.Common.Core.Configuration;
    using CymeVik.Common.Core.Service;
    using CymeVik.Mail;
    using CymeVik.Mail.Core;
    using CymeVik.Web.UI;
    using CymeVik.Web.UI.Core.Forms;
    using CymeVik.Web.UI.Core.UserControls;
    using CymeVik.Web.UI.Forms;
    using CymeVik.Web.UI.UserControls;
    using CymeVik.Web.UI.Controls;
    using CymeVik.Web.UI.Controls.ListViews;
    
    
    public partial class Customers_Controls_List : global::CymeVik.Web.UI.Core.ListUserControl<global::CymeVik.Business.Customers.CustomerValue> {
        
        /// <summary>
        /// Throws InvalidCastException when the configured profile is not a DefaultProfile.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// The cast to global_asax fails at run time if the application class is another type.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        /// <summary>
        /// Returns the ListView field itself, with no wrapping or copying.
        /// </summary>
        public override ListViewDecorator GetListView() {
                    return ListView;
                }
    }
}
