/*
 * Form model carrying only an email address, which validation requires to be present.
 */
using CymeVik.Web.UI.Core.Mvc.Model;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Web.App._mvc.Models.Account
{
    public class ForgotUsernameModel : FormModelBase
    {
        [Required]
        public string Email { get; set; }
    }
}
