/*
 * Event handler for list commands, passing the target entity ID before sender and arguments.
 */
using System;

namespace CymeVik.Web.UI.Core
{
    public delegate void ListUserControlCommandHandler(int entityId, Object sender, EventArgs e);
}
