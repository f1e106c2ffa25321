using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.License;
using CymeVik.Common.Core.Validation;
using TextBox = CymeVik.Web.UI.Controls.Input.Generic.TextBox;

namespace CymeVik.Web.UI.Controls.Validators
{
    public class LicenseKeyValidator : BaseValidator
    {
        /// <summary>
        /// Not Nullable
        /// Maps to Server variable "CustomerId"
        /// </summary>
        public int CustomerId
        {
            get { return (int)ViewState["CustomerId"]; }
            set { ViewState["CustomerId"] = value; }
        }

        /// <summary>
        /// Nullable
        /// Maps to Server variable "OriginalLicenseKey". This value can be null if the customer has
        /// never had a license key.
        /// </summary>
        public string OriginalLicenseKey
        {
            get { return (string)ViewState["OriginalLicenseKey"]; }
            set { ViewState["OriginalLicenseKey"] = value; }
        }

        /// <summary>
        /// Whether the license is a customer license or a project license
        /// </summary>
        public bool IsCustomerKey
        {
            get
            {
                object isCustomerKey = ViewState["IsCustomerKey"];
                // Defaults to a customer key when the value has never been set.
                return isCustomerKey == null || (bool)isCustomerKey;
            }
            set { ViewState["IsCustomerKey"] = value; }
        }

        /// <summary>
        /// Passes when the key is unchanged or stays empty; otherwise checks the new key, or checks
        /// whether removing the key is allowed.
        /// </summary>
        protected override bool EvaluateIsValid()
        {
            var textBox = (TextBox)FindControl(ControlToValidate);
            bool isNewInput = !string.IsNullOrEmpty(textBox.Text);

            // Also covers both values being null.
            if (OriginalLicenseKey == textBox.Text)
                return true; //They are exactly equal, which is just fine.

            if (string.IsNullOrEmpty(OriginalLicenseKey) && !isNewInput)
                return true; //Both are null

            CymeVikLicense license = CymeVikLicense.CreateFromLicenseKey(textBox.Text);

            ValidationMessage message = null;

            if (isNewInput)
            {
                // The second argument tells the license whether this is the first key the customer
                // has entered.
                message = license.GetErrorMessage(IsCustomerKey, String.IsNullOrEmpty(OriginalLicenseKey));

                if (message == null && IsCustomerKey)
                {
                    var customerValue = Business.Customers.CustomerManager.GetCustomer(CustomerId);
                    // A missing customer counts as zero users, so any otherwise valid key passes
                    // this check.
                    int numberOfUsers = customerValue == null ? 0 : customerValue.NumberOfUsers;
                    // For example, 12 existing users against a key for 10 users fails; equal
                    // counts pass.
                    if (numberOfUsers > license.NumberOfUsers)
                        message =
                            new ValidationMessage("InvalidLicenseKey.NotEnoughUsers",
                                                  new object[] { numberOfUsers, license.NumberOfUsers });
                }
            }
            else if (IsCustomerKey)
            {
                //In this case the user is intentionally removing the license key.
                //We need to check that the client already has projects; if they do, then removal isn't permitted.

                var customerValue = Business.Customers.CustomerManager.GetCustomer(CustomerId);
                int numberOfProjects = customerValue == null ? 0 : customerValue.NumberOfProjects;
                // Removing a customer key is refused once any project exists; project keys can
                // always be cleared.
                if (numberOfProjects != 0)
                    message = new ValidationMessage("InvalidLicenseKey.AlreadyHaveProjects", new object[0]);
            }

            if (message != null)
            {
                string text = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.Message,
                                                                                   message.ResourceKey,
                                                                                   message.Parameters);
                // The error text is resolved from the resource key with the message's parameters
                // filled in.
                ErrorMessage = text;
                return false;
            }

            return true;
        }
    }
}
