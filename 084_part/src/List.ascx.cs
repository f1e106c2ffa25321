/*
 * Lists a customer's users and uses that customer's license to decide whether more users may be
 * added, and which message to show when they cannot. The license comes from the customer named by
 * the CustomerId page parameter, or from the login result when that parameter is absent. The
 * lookup result is kept in fields for the life of the control instance. When there is no license,
 * adding has no limit.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using App_Code;
using CymeVik.Common.Core.License;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.Security;
using CymeVik.Business.Customers;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;

using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;

public partial class Users_Controls_List : ListUserControl<Users>
{
    /// <summary>
    /// _usesCustomerLicense records the lookup outcome: null means not yet looked up, and false
    /// means no license was found. Either way the lookup is not repeated.
    /// </summary>
    private CymeVik.Common.Core.License.CymeVikLicense _customerLicense = null;
    private bool? _usesCustomerLicense = null;

    #region Properties

    public bool ShowAddUsersButton
    {
        get { return _showAddUsersButton; }
        set { _showAddUsersButton = value; }
    }
    private bool _showAddUsersButton = true;

    protected bool CanAddUsers
    {
        get
        {
            // With a license for 10 users, 9 listed users still allows adding and 10 does not.
            // Without a license, adding is always allowed.
            return CustomerLicense == null || List.Count < CustomerLicense.NumberOfUsers;
        }
    }
    protected string DisabledNewUserMessage
    {
        get
        {
            if (!CanAddUsers)
            {
                // This is reached only when CanAddUsers is false, which needs a non-null license,
                // so NumberOfUsers can be read here.
                return ApplicationContext.ResourceProvider.GetToolTip(ResourceType.Message, "NewUserDisabled", CustomerLicense.NumberOfUsers);
            }

            return "";
        }
    }

    protected int EffectiveCustomerId
    {
        get
        {
            // A CustomerId page parameter takes precedence. Otherwise the customer of the current
            // authorization context is used.
            var customerId = PageParameters.Get<int?>("CustomerId");

            if (customerId.HasValue)
            {
                return customerId.Value;
            }

            return ContextManager.Current.SessionManager.AuthorizationContext.CustomerId;
        }
    }

    private CymeVik.Common.Core.License.CymeVikLicense CustomerLicense
    {
        get
        {
            if (_usesCustomerLicense.HasValue && !_usesCustomerLicense.Value)
            {
                return null;
            }

            if (_customerLicense == null)
            {
                var customerId = PageParameters.Get<int?>("CustomerId");

                if (customerId == null)
                {
                    _customerLicense = SessionManager.AuthorizationContext.LoginResult.CustomerLicense;
                }
                else
                {
                    var customer = CustomerManager.GetCustomer(customerId.Value);

                    _customerLicense = customer.CustomerLicense;
                }
            }

            // A null license from either source is remembered, so later reads return null at once
            // without another lookup.
            if (_customerLicense == null)
            {
                _usesCustomerLicense = false;

                return null;
            }

            _usesCustomerLicense = true;

            return _customerLicense;
        }
    }

    #endregion


    public override ListViewDecorator GetListView()
    {
        return ListView;
    }
}
