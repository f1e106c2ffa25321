/*
 * Validates a license key typed into a TextBox. A key that is unchanged passes, and so does a
 * field left empty when there was no original key. Otherwise the key is parsed and checked. For
 * customer keys, the customer's primary-user count must not exceed the key's user limit, and the
 * key cannot be cleared once the customer has projects. The first failure found becomes
 * ErrorMessage.
 */
#region

using CymeVik.Common.Core.License;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Controls.Input.Generic;

#endregion

namespace CymeVik.Web.UI.Controls.Validators
{
    /// <summary>
    ///   A server-side validator for license keys
    /// </summary>
    public class LicenseKeyValidator : System.Web.UI.WebControls.BaseValidator
    {
        public int CustomerId
        {
            get
            {
                // Unboxing fails if CustomerId is read before it has been set.
                return (int)ViewState["CustomerId"];
            }
            set
            {
                ViewState["CustomerId"] = value;
            }
        }

        public string OriginalLicenseKey
        {
            get
            {
                return (string)ViewState["OriginalLicenseKey"];
            }
            set
            {
                ViewState["OriginalLicenseKey"] = value;
            }
        }

        public bool IsCustomerKey
        {
            get
            {
                // Defaults to true when never set, so keys are treated as customer keys unless
                // told otherwise.
                var isKey = ViewState["IsCustomerKey"];

                if (isKey == null)
                {
                    return true;
                }

                return (bool)ViewState["IsCustomerKey"];
            }

            set
            {
                ViewState["IsCustomerKey"] = value;
            }
        }

        /// <summary>
        ///   Validates the license key and checks it against the customer's users and projects
        /// </summary>
        protected override bool EvaluateIsValid()
        {
            var ctrl = (TextBox)FindControl(ControlToValidate);
            var licenseKeyIsNotEmpty = !string.IsNullOrEmpty(ctrl.Text);

            // An unchanged key skips every check, even if the key itself would now fail them.
            if (OriginalLicenseKey == ctrl.Text)
            {
                return true;
            }
            
            // With no original key, an empty field is accepted without consulting the customer.
            if (string.IsNullOrEmpty(OriginalLicenseKey) && !licenseKeyIsNotEmpty)
            {
                return true;
            }

            // The key is parsed even when the text is empty, but its own checks run only for
            // non-empty text.
            var licenseKey = CymeVikLicense.CreateFromLicenseKey(ctrl.Text);

            // The second argument is true when no key existed before, that is, when a key is being
            // entered for the first time.
            var errorMessage = licenseKeyIsNotEmpty ? licenseKey.GetErrorMessage(IsCustomerKey, string.IsNullOrEmpty(OriginalLicenseKey)) : null;

            if (errorMessage == null && licenseKeyIsNotEmpty && IsCustomerKey)
            {
                var customer = CymeVik.Business.Customers.CustomerManager.GetCustomer(CustomerId);
                // A missing customer counts as zero users, so the limit check passes.
                var numberOfPrimaryUsers = customer == null ? 0 : customer.NumberOfPrimaryUsers;

                // For example, 12 primary users against a key allowing 10 gives NotEnoughUsers
                // with parameters 12 and 10.
                if (numberOfPrimaryUsers > licenseKey.NumberOfUsers)
                {
                    errorMessage = new CymeVik.Common.Core.Validation.ValidationMessage(
                        "InvalidLicenseKey.NotEnoughUsers",
                        numberOfPrimaryUsers,
                        licenseKey.NumberOfUsers);
                }
            }

            // This branch covers clearing an existing customer key: an empty field with a
            // non-empty original.
            if(errorMessage == null && !licenseKeyIsNotEmpty && IsCustomerKey)
            {
                var customer = CymeVik.Business.Customers.CustomerManager.GetCustomer(CustomerId);

                // A missing customer counts as having no projects, so clearing the key is allowed.
                if((customer == null ? 0 : customer.NumberOfProjects) != 0)
                {
                    errorMessage = new CymeVik.Common.Core.Validation.ValidationMessage(
                        "InvalidLicenseKey.AlreadyHaveProjects");
                }
            }

            if (errorMessage != null)
            {
                ErrorMessage = errorMessage.GetErrorMessage();

                return false;
            }

            return true;
        }
    }
}
