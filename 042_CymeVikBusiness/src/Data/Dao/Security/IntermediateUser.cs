/*
 * Holds a user record as plain public fields and copies them onto a new User. ToUser(projectId)
 * calls the parameterless ToUser and then sets ProjectId, which the parameterless form leaves
 * unset.
 */
using CymeVik.Business.Security;

namespace CymeVik.Business.Data.Dao.Security
{
    public class IntermediateUser
    {
        public int? CustomerId;
        public string EmailAddress;
        public int FailedLoginAttempts;
        public string FirstName;
        public bool HasTasks;
        public bool IsActive;
        public bool IsDeleted;
        public bool IsVerified;
        public System.DateTime? LastLoginDate;
        public string LastName;
        public System.DateTime LastUpdateDate;
        public string MiddleInitial;
        public string Password;
        public bool? SendNotifications;
        public int? SubjectId;
        public string Title;
        public int UserId;
        public string Username;
        public int UserTypeId;

        /// <summary>
        /// Use this overload when the User must carry a project; everything else comes from the
        /// shared copy below.
        /// </summary>
        public User ToUser(int projectId)
        {
            var user = ToUser();
            user.ProjectId = projectId;
            return user;
        }

        public User ToUser()
        {
            var user = new User();
            user.CustomerId = CustomerId;
            user.EmailAddress = EmailAddress;
            user.FailedLoginAttempts = FailedLoginAttempts;
            user.FirstName = FirstName;
            user.HasTasks = HasTasks;
            user.IsActive = IsActive;
            user.IsDeleted = IsDeleted;
            user.IsVerified = IsVerified;
            user.LastLoginDate = LastLoginDate;
            user.LastName = LastName;
            user.LastUpdateDate = LastUpdateDate;
            user.MiddleInitial = MiddleInitial;
            user.Password = Password;
            // SendNotifications is nullable here but not on User; a null value becomes true, so a
            // missing setting counts as notifications on.
            user.SendNotifications = SendNotifications ?? true;
            user.SubjectId = SubjectId;
            user.Title = Title;
            user.UserId = UserId;
            user.Username = Username;
            user.UserTypeId = UserTypeId;
            return user;
        }
    }
}
