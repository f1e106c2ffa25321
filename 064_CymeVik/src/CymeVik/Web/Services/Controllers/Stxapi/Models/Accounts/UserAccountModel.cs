/*
 * Wraps a staff user account for the API, adding the user id and name fields around the shared
 * AccountModel. ToBusinessObject builds the account part first, then sets the id, the names and
 * UserType.User on it.
 */
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Accounts
{
    public class UserAccountModel
    {
        public UserAccountModel()
        {
            Account = new AccountModel();
        }

        public UserAccountModel(User user)
        {
            UserId = user.UserId;
            FirstName = user.FirstName;
            MiddleInitial = user.MiddleInitial;
            LastName = user.LastName;

            Account = new AccountModel(user);
        }

        public User ToBusinessObject()
        {
            // Account has to be non-null here; the parameterless constructor creates one, so a
            // model built without an account still has it.
            var user = Account.ToBusinessObject();


            user.UserId = UserId;
            user.UserType = UserType.User;
            user.FirstName = FirstName;
            user.MiddleInitial = MiddleInitial;
            user.LastName = LastName;

            return user;
        }

        public AccountModel Account { get; set; }

        public int UserId { get; set; }

        public string FirstName { get; set; }

        public string MiddleInitial { get; set; }

        public string LastName { get; set; }
    }
}
