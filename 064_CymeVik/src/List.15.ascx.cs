/*
 * Lists a customer's users, filters them by search text, and limits adding users by the customer's
 * license seat count. The customer is taken from the "CustomerId" page parameter when present and
 * otherwise falls back to the base or session customer. CustomerLicense loads the license once and
 * remembers both the license and whether it exists. CanAddUsers and DisabledNewUserMessage build
 * on that cached result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.License;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Core.WebForms.Input;
using CymeVik.Web.UI.Navigation.Pages;

   public partial class Users_Controls_List 
      : ListUserControl<User>
      {    
      /// <summary>
      /// Cached license, filled on first use by CustomerLicense.
      /// </summary>
      private CymeVik.Common.Core.License.CymeVikLicense _customerLicense;
      /// <summary>
      /// Three states: null means not checked yet, false means no license, true means
      /// _customerLicense holds one.
      /// </summary>
      private bool? _usesCustomerLicense;
      private bool _showAddUsersButton = true;

      protected int CustomerId
         {
         get
            {
            // The page parameter overrides the base customer ID when present.
            var containerCustomerId = PageParameters.Get<int?>("CustomerId");
            return containerCustomerId ?? base.CustomerId;   
            }
         }

      public bool ShowAddUsersButton
         {
         get { return _showAddUsersButton; }
         set { _showAddUsersButton = value; }
         }

      protected bool CanAddUsers
         {
         get
            {           
            // No license means no limit; otherwise the listed users must be below the seat count,
            // so 10 seats with 10 listed users disables adding.
            return CustomerLicense == null || List.Count < CustomerLicense.NumberOfUsers;
            }
         }

      protected string DisabledNewUserMessage
         {
         get
            {
            // Reads the field directly; this branch runs only after CanAddUsers has loaded a
            // non-null license.
            return CanAddUsers ? "" : ResourceContext.ResourceProvider.GetToolTip(ResourceType.Default, "NewUserDisabled", _customerLicense.NumberOfUsers);
            }
         }

      // return the session customer id.  
      // This is the same as the master page's CustomerId, if in Admin, then
      // the session is the same as the defaculut user prefernceCustomerId
      protected int EffectiveCustomerId 
         {
         get
            {
            var containerCustomerId = PageParameters.Get<int?>("CustomerId");
            // Without the page parameter, the session's customer is used rather than
            // base.CustomerId.
            return containerCustomerId ?? CymeVik.Web.UI.Security.CymeVikPrincipal.Current.Session.CustomerId;
            }
         }
      
      
      private CymeVik.Common.Core.License.CymeVikLicense CustomerLicense
         {
         get
            {
            // Once a license is known to be missing, later calls skip the lookups.
            if (_usesCustomerLicense == false)
               {
               return null;
               }
            
            if (_customerLicense == null)
               {
               
               // Holds the "CustomerId" page parameter, which decides where the license comes
               // from.
               var customerLicense = PageParameters.Get<int?>("CustomerId");
               if (!customerLicense.HasValue)
                  {
                  // Without the parameter, the license comes from the customer cache.
                  _customerLicense = CustomerCache.GetValue(CustomerId).CustomerLicense;
                  }
               else
                  {
                  // With the parameter, the customer is fetched through the customer services
                  // instead of the cache.
                  var customer = ServiceLocator<ICustomerServices>.Instance.GetCustomer(customerLicense.Value);
                  _customerLicense = customer.CustomerLicense;
                  }
               }
            
            if(_customerLicense == null)
               {
               _usesCustomerLicense = false;
               return null;
               }
            _usesCustomerLicense = true;
            return _customerLicense;
            }
         }

      public override ListViewDecorator GetListView()
         {
         return ListView;
         }
      
      protected string DisabledResourceKey(User user)
         {
         // Returns the key that disables delete for the current user's own row and for users whose
         // primary customer differs from CustomerId; an empty string leaves delete enabled.
         return user.UserId == UserId || user.PrimaryCustomerId != CustomerId ? "UserDeleteDisabled" : "";
         }

      protected void SubmitButton_Click(object sender, EventArgs e)
         {
         // The search text is matched against username, first name, last name and email address.
         PerformSearch(SearchText.Text, u => TextSearcher.IsMatch(u.Username, u.FirstName, u.LastName, u.EmailAddress));
         }
      }
