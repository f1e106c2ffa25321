/*
 * Carries a single new password in a request body, as the subject account password endpoint reads
 * it.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class AccountPasswordModel
    {
        public AccountPasswordModel()
        {
        }

        public AccountPasswordModel(string password)
        {
            Password = password;
        }

        public string Password { get; set; }
    }
}
