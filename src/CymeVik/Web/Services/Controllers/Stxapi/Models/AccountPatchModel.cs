/*
 * Request body for patching a subject account. Every member is nullable, so an unset lock flag or
 * password stays null, and each constructor fills only its own group of members.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class AccountPatchModel
    {
        public bool? Locked { get; set; }
        
        public string NewPassword { get; set; }
        public string OldPassword { get; set; }

        public AccountPatchModel()
        {
            
        }

        public AccountPatchModel(bool locked)
        {
            Locked = locked;
        }

        public AccountPatchModel(string oldPassword, string newPassword)
        {
            NewPassword = newPassword;
            OldPassword = oldPassword;
        }
    }
}
