/*
 * Maps the customer attributes form onto a CustomerValue entity. Save reads the current text box
 * and check box values and assigns them to Entity, converting the four numeric boxes to int.
 * Profile and ApplicationInstance give typed access to the request's profile and application
 * objects by casting what Context holds.
 */
namespace ASP {
    using CymeVik.Web.UI;
    using CymeVik.Web.UI.Controls;
    using CymeVik.Business.Customers;
    using CymeVik.Web.UI.Forms;
    using CymeVik.Web.UI.Core.Forms;
    using CymeVik.Web.UI.Core.UserControls;
    using CymeVik.Web.UI.Controls.ListViews;
    using System.Web.Security;
    using CymeVik.Business.Core.Constants;
    using CymeVik.Business.Customers.Constants;
    using CymeVik.Business.Core.Configuration;
    using CymeVik.Common.Core.Configuration;
    using System.Web.UI.WebControls;
    using CymeVik.Business.Core;
    using CymeVik.Business.Core.Repository;
    using System.Web.Profile;
    using NHibernate;
    using System.Web.SessionState;
    using System.Web.Caching;
    using System.Web.Hosting;
    using System.Web.Routing;
    
    
    public partial class Customers_Controls_Attributes : global::CymeVik.Web.UI.Core.UserControls.UpdateEntityUserControl<global::CymeVik.Business.Customers.CustomerValue> {
        
        /// <summary>
        /// Explicit cast: if Context.Profile holds a type other than DefaultProfile, reading this
        /// property throws InvalidCastException.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Likewise casts to global_asax; a different application class makes the cast fail at run
        /// time.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        public override void Save() {
                    // Entity is read once into a local so every assignment below lands on the same
                    // object.
                    CustomerValue currentEntity = this.Entity;
					currentEntity.CustomerName = ((global::System.Web.UI.WebControls.TextBox)(CustomerName)).Text;
					// Numeric fields go through TypeConvert.ChangeType<int>, so a box holding "90"
					// sets the property to 90.
					currentEntity.DaysPasswordIsValid = CymeVik.Common.Core.TypeConvert.ChangeType<int>(((global::System.Web.UI.WebControls.TextBox)(DaysPasswordIsValid)).Text);
					currentEntity.FailedLoginAttemptsAllowed = CymeVik.Common.Core.TypeConvert.ChangeType<int>(((global::System.Web.UI.WebControls.TextBox)(FailedLoginAttemptsAllowed)).Text);
					// The check box state maps straight onto the boolean, with no conversion.
					currentEntity.HideInaccessibleUniversalVariables = ((global::System.Web.UI.WebControls.CheckBox)(HideInaccessibleUniversalVariables)).Checked;
					currentEntity.LicenseKey = ((global::System.Web.UI.WebControls.TextBox)(LicenseKey)).Text;
					currentEntity.MinimumPasswordLength = CymeVik.Common.Core.TypeConvert.ChangeType<int>(((global::System.Web.UI.WebControls.TextBox)(MinimumPasswordLength)).Text);
					currentEntity.PasswordNonRepeatCount = CymeVik.Common.Core.TypeConvert.ChangeType<int>(((global::System.Web.UI.WebControls.TextBox)(PasswordNonRepeatCount)).Text);
				}
    }
}
