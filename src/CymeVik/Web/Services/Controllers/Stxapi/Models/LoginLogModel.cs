using System;
using CymeVik.Business.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    /// <summary>
    /// A username password login record.
    /// </summary>
    public class LoginLogModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoginLogModel" /> class.
        /// </summary>
        public LoginLogModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginLogModel"/> class with the specified 
        /// <paramref name="userId"/> and <paramref name="loginLog"/>.
        /// </summary>
        /// <param name="userId">The identifier of the user the login log is associated with.</param>
        /// <param name="loginLog">The username password login record.</param>
        public LoginLogModel(int userId, LoginLog loginLog)
        {
            LoginDate = loginLog.ActionDate;
            // An entry counts as assisted only when the requesting user differs from the logged-in
            // user and the login names a subject or carries a reference id. The user's own logins
            // are never flagged, even for a subject.
            ByAdministrator = userId != loginLog.UserId && (loginLog.SubjectId.HasValue || loginLog.ReferenceId != null);
            IpAddress = loginLog.IpAddress;
            // True whenever the log names a subject, whoever performed the login.
            ForSubject = loginLog.SubjectId.HasValue;
            Successful = loginLog.Successful;
        }
        /// <summary>
        /// Gets or sets the date and time the user logged in.
        /// </summary>
        public DateTime LoginDate { get; set; }

        /// <summary>
        /// Gets or sets whether the user logged in with the assistance of a study or organization administrator.
        /// </summary>
        public bool ByAdministrator { get; set; }

        /// <summary>
        /// Gets or sets the user's Internet Protocol (IP) address when logging in.
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// Gets or sets whether the user logging in was a subject or study team member.
        /// </summary>
        public bool ForSubject { get; set; }

        /// <summary>
        /// Gets or sets whether the username/password login was successful.
        /// </summary>
        public bool Successful { get; set; }
    }
}
