/*
 * Carries a session's ids, client IP address and remaining lifetime in seconds between the web
 * services layer and the business Session type. The Session constructor copies these values in,
 * and ToBusinessObject builds a fresh Session from them.
 */
using System;
using CymeVik.Business.Sessions;

namespace CymeVik.Web.Services.Models
{
    public class SessionModel
    {
        #region Properties

        public Int32 Id { get; set; }
        public Int32 CustomerId { get; set; }
        public String IpAddress { get; set; }
        public Int32 RemainingSeconds { get; set; }
        public Int32 UserId { get; set; }
        public int? PortalId { get; set; }
        public int? ProjectId { get; set; }

        #endregion Properties

        #region Public methods

        public SessionModel()
        {
        }

        public SessionModel(Session session)
        {
            Id = session.SessionId;
            CustomerId = session.CustomerId;
            UserId = session.UserId;
            IpAddress = session.IpAddress;
            PortalId = session.PortalId;
            ProjectId = session.ProjectId;
            RemainingSeconds = session.RemainingSeconds;
        }

        public Session ToBusinessObject()
        {
            // RemainingSeconds is set through the initializer after the Session constructor runs,
            // so it replaces whatever value the constructor gave it; the last constructor argument
            // is passed as null.
            var session = new Session(CustomerId, UserId, Id, IpAddress, PortalId, null) { RemainingSeconds = this.RemainingSeconds };
            return session;
        }

        #endregion Public methods

    }
}
