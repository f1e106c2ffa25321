using System.Web;
using System.Web.UI;

using System;

namespace CymeVik.Web.UI.Core
{
    /// <summary>
    /// Delegate for encapsulating listusercontrol command handlers.
    /// </summary>
    public delegate void ListUserControlCommandHandler( int entityId, object sender, EventArgs e );
}
