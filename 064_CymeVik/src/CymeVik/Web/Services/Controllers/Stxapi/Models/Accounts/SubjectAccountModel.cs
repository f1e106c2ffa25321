/*
 * Wraps a subject's login account for the API. It is built only from users tied to a subject, and
 * it converts back to a User of type SubjectAccount bound to the given customer, project and
 * subject.
 */
using System;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Accounts
{
    public class SubjectAccountModel
    {
        public SubjectAccountModel()
        {
            Account = new AccountModel();
        }

        public SubjectAccountModel(User user)
        {
            // A user without a subject id is rejected here. PrimaryCustomerId is also read with
            // .Value, so it has to be set as well, or the constructor throws.
            if (!user.SubjectId.HasValue)
                throw new Exception("Model only valid for subject user accounts.");

            Account = new AccountModel(user);
            Notifications = user.SendNotifications;
            PrimaryCustomerId = user.PrimaryCustomerId.Value;
            SubjectId = user.SubjectId.Value;
        }

        public User ToBusinessObject(int customerId, int projectId, int subjectId)
        {
            var user = Account.ToBusinessObject(projectId);

            user.PrimaryCustomerId = customerId;
            user.ProjectId = projectId;
            user.SubjectId = subjectId;
            user.SendNotifications = Notifications;

            user.UserType = UserType.SubjectAccount; 

            return user;
        }

        public AccountModel Account { get; set; }

        public bool Notifications { get; set; }

        public int SubjectId { get; set; }

        public int PrimaryCustomerId { get; set; }
    }
}
