using System;
using System.Web;

namespace CymeVik.Web.UI.Core
{
    /// <summary>
    /// Delegate called by event handler with a clear data method, to tell the event handler to clear the data
    /// </summary>
    public delegate void ClearDataDelegate();
}
