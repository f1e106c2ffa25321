/*
 * Form model carrying only a username, which validation requires to be present.
 */
using CymeVik.Web.UI.Core.Mvc.Model;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Web.App._mvc.Models.Account
{
    public class ForgotPasswordModel : FormModelBase
    {
        [Required]
        public string Username { get; set; }
    }
}
