/*
 * Bundles a session's item and static-object collections with a details record for storage. Items
 * and StaticObjects can be replaced after construction, while the Details instance itself stays
 * fixed.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace CymeVik.Web.UI.Core.SessionManagement
{
    internal sealed class SessionStateData
    {
        private readonly SessionStateDetails _sessionStateDetails;
        public SessionStateDetails Details { get { return _sessionStateDetails; } }
        internal SessionStateItemCollection Items { get; set; }
        internal HttpStaticObjectsCollection StaticObjects { get; set; }

        internal SessionStateData(SessionStateItemCollection items, HttpStaticObjectsCollection staticObjects)
        {
            Items = items;
            StaticObjects = staticObjects;
            // Stamps creation time as the last access, using server local time.
            _sessionStateDetails = new SessionStateDetails { LastAccessTime = DateTime.Now };
        }
    }

}
