/*
 * Holds an old and a new password in a request body. The two-argument constructor takes the old
 * password first.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class MyAccountPasswordModel
    {
        public MyAccountPasswordModel()
        {

        }

        public MyAccountPasswordModel(string oldPassword, string newPassword)
        {
            NewPassword = newPassword;
            OldPassword = oldPassword;
        }

        public string NewPassword { get; set; }

        public string OldPassword { get; set; }
    }
}
