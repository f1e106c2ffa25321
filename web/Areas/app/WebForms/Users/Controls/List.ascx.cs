/*
 * Lists users, filtered by the search in SubmitButton_Click, and uses the customer's license to
 * decide whether a new user may be added. The license comes from the CustomerId page parameter
 * when that is present, otherwise from the customer cache for the inherited CustomerId. It is kept
 * for the rest of the request, and a missing license means no user limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Customers;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.License;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation.Pages;
using User = CymeVik.Business.Security.User;
using CymeVik.Web.UI.Core.Pages;

using CymeVik.Common.Core.Utils;


using CymeVik.Web.UI.Navigation;

public partial class Users_Controls_List : ListUserControl<User>
{
    private bool _showAddUsersButton = true;
    private CymeVikLicense _customerLicense;

    public bool ShowAddUsersButton
    {
        get { return _showAddUsersButton; }
        set { _showAddUsersButton = value; }
    }

    protected bool CanAddUsers
    {
        get
        {
            bool needsLicense = (CustomerLicense != null);

            // With NumberOfUsers 10, nine listed users allow adding and ten do not; without a
            // license, adding is always allowed.
            return (!needsLicense) || (List.Count < CustomerLicense.NumberOfUsers);
        }
    }

    protected string DisabledNewUserMessage
    {
        get
        {
            if (!CanAddUsers)
            {
                var message = ApplicationContext.ResourceProvider.GetToolTip(ResourceType.ErrorMessage, "NewUserDisabled",
                                                                             _customerLicense.NumberOfUsers);
                return message;
            }
            return "";
        }
    }

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected int EffectiveCustomerId
    {
        get
        {
            // When present, the page parameter overrides the inherited CustomerId.
            var customerId = PageParameters.Get<int?>("CustomerId");

            if (customerId.HasValue)
                return customerId.Value;
            return CustomerId;
        }
    }

    private bool? _usesCustomerLicense;

    private CymeVikLicense CustomerLicense
    {
        get
        {
            // False with a value means an earlier call found no license, so the lookup is not
            // repeated.
            if((_usesCustomerLicense.GetValueOrDefault()==false) && _usesCustomerLicense.HasValue)
            {
                return null;
            }

            if (_customerLicense == null)
            {
                var customerId = PageParameters.Get<int?>("CustomerId");

                if (!customerId.HasValue)
                {
                    _customerLicense = CustomerCache.GetValue(CustomerId).CustomerLicense;
                }
                else
                {
                    var customer = CustomerManager.GetCustomer(customerId.Value);
                    _customerLicense = customer.CustomerLicense;
                }

            }
            // Recording the outcome lets later calls skip the lookup when no license exists, while
            // a found license is served from _customerLicense.
            if(_customerLicense==null)
            {
                _usesCustomerLicense = false;
                return null;
            }
            _usesCustomerLicense = true;
            return _customerLicense;
        }
    }

    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        // The predicate passes each user's username, first name, last name and email address to
        // TextSearcher.IsMatch.
        PerformSearch(SearchText.Text, u => TextSearcher.IsMatch(u.Username, u.FirstName, u.LastName, u.EmailAddress));
    }
}
