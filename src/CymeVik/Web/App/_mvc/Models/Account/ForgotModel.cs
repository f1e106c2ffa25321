/*
 * Form model carrying an email and a username, both marked required for validation.
 */
using CymeVik.Web.UI.Core.Mvc.Model;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Web.App._mvc.Models.Account
{
    public class ForgotModel : FormModelBase
    {
        [Required]
        public string Email { get; set; }

        [Required]
        public string Username { get; set; }
    }
}
