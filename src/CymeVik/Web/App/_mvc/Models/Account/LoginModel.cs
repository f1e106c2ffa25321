/*
 * Login form model in which Username and Password are required, while Locked and ReferenceId carry
 * no validation attributes.
 */
using CymeVik.Web.UI.Core.Mvc.Model;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Web.App._mvc.Models.Account
{
    public class LoginModel : FormModelBase
    {
        public bool Locked { get; set; }

        [Required]
        public string Password { get; set; }

        public string ReferenceId { get; set; }

        [Required]
        public string Username { get; set; }
    }
}
