/*
 * Form model holding the editable fields of a user account, including a password and its
 * confirmation, with no validation attributes.
 */
using CymeVik.Web.UI.Core.Mvc.Model;

namespace CymeVik.Web.App._mvc.Models.Account
{
    public class UpdateAccountModel : FormModelBase
    {
        public int UserId { get; set; }
        public string Username { get; set; }
        public string FirstName { get; set; }
        public string MiddleInitial { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Password and ConfirmPassword are separate plain strings, and nothing in this class
        /// compares them.
        /// </summary>
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        public bool Active { get; set; }
        public bool ExpirePassword { get; set; }
    }
}
