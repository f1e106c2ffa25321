/*
 * MVC form model that binds a new password and its confirmation, checked through data annotations,
 * along with a user id and flags for the account's state.
 */
using CymeVik.Web.UI.Core.Mvc.Model;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace CymeVik.Web.App._mvc.Models.Account
{
    /// <summary>
    /// Password set during verification; both fields are required.
    /// </summary>
    public class VerifyModel : FormModelBase
    {
        [Required]
        [DataType(DataType.Password)]
        public string Password { get; set; }

        /// <summary>
        /// Compare fails model validation unless this value equals Password.
        /// </summary>
        [Required]
        [DataType(DataType.Password)]
        [global::System.Web.Mvc.Compare("Password")]
        public string ConfirmPassword { get; set; }

        public int UserId { get; set; }
        public bool IsPasswordExpired { get; set; }
        public bool AlreadyVerified { get; set; }
    }
}
