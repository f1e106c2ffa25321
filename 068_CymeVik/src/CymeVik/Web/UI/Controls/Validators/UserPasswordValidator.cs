/*
 * Validates a new password through UserManager.VerifyPasswordRules for a given customer and
 * managed user, checking it against the original hashed password held in session. When the rules
 * return a message, validation fails and that message is turned into a localized error.
 */
using System.Web.UI.WebControls;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Web.UI.Controls.Validators
{
    public class UserPasswordValidator : BaseValidator
    {
        #region Properties (3) 

        public string OriginalHashedPassword
        {
            // Stored in session under a key that includes UniqueID, so the value survives
            // postbacks and separate validator instances do not collide.
            get { return (string)Context.Session["OriginalPassword_" + UniqueID]; }
            set { Context.Session["OriginalPassword_" + UniqueID] = value; }
        }

        public int CustomerId
        {
            // Both ids are unboxed from ViewState, so they must be set before validation, or their
            // getters throw.
            get { return (int)ViewState["CustomerId"]; }
            set { ViewState["CustomerId"] = value; }
        }

        public int UserIdBeingManaged
        {
            get { return (int)ViewState["UserIdBeingManaged"]; }
            set { ViewState["UserIdBeingManaged"] = value; }
        }

        #endregion Properties 

        #region Methods (1) 

        // Protected Methods (1) 

        protected override bool EvaluateIsValid()
        {
            TextBox result = (TextBox)FindControl(ControlToValidate);
            string password = result.Text;

            ValidationMessage message = UserManager.VerifyPasswordRules(CustomerId, UserIdBeingManaged, password, OriginalHashedPassword);

            if (message == null)
            {
                return true;
            }
            //error
            else
            {
                ErrorMessage = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.Framework, message.ResourceKey, message.Parameters);
                // The inline text shrinks to a non-breaking space, while ErrorMessage carries the
                // localized message.
                Text = "&nbsp;";
                return false;
            }
        }

        #endregion Methods 
    }
}
