/*
 * Holds the identity of one logged-in user session: customer, user, session id, client IP address,
 * and an optional portal and project. A nested singleton describes several of these properties for
 * code that works from metadata. Most setters are private or internal, so outside this assembly
 * the values are fixed at construction apart from RemainingSeconds.
 */
using System;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Sessions
{
    public class Session
    {

        /// <summary>
        /// Portal and project default to null when the session is not bound to either.
        /// </summary>
        public Session(int customerId, int userId, int sessionId, string ipAddress, int? portalId = null, int? projectId = null)
        {
            this.CustomerId = customerId;
            this.UserId = userId;
            this.SessionId = sessionId;
            this.IpAddress = ipAddress;
            this.PortalId = portalId;
            this.ProjectId = projectId;
        }

        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }


        /// <summary>
        /// The private constructor and the static readonly instance mean every Session shares one
        /// metadata object, created once when the type is first used.
        /// </summary>
        public class ClassMetadata
        {

            private ClassMetadata()
            {
            }

            private static readonly ClassMetadata _instance = new ClassMetadata();

            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            /// <summary>
            /// Each entry pairs a property name with fixed settings and the CLR type of that
            /// property.
            /// </summary>
            public PropertyMetadata SessionId = new PropertyMetadata("SessionId", true, null, typeof(Int32), false);
            public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(Int32), false);
            public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(Int32), false);
            public PropertyMetadata IpAddress = new PropertyMetadata("IpAddress", false, 45, typeof(string), false);
            public PropertyMetadata PortalId = new PropertyMetadata("PortalId", false, null, typeof(Int32), false);
            public PropertyMetadata Expiration = new PropertyMetadata("Expiration", true, null, typeof(DateTime), false);
        }

        public int CustomerId { get; private set; }
        public string IpAddress { get; private set; }
        public int RemainingSeconds { get; set; }

        public int? PortalId { get; private set; }

        public int? ProjectId { get; private set; }

        public string PortalName { get; internal set; }

        public int SessionId { get; internal set; }

        public int UserId { get; private set; }

        public string Username { get; internal set; }
    }
}
