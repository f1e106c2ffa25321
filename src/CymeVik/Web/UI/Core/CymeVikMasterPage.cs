using CymeVik.Web.UI.BinaryResources;
using CymeVik.Web.UI.Core;
using System.Web;
using System.Web.UI;

namespace CymeVik.Web.UI.Core {
    /// <summary>
    /// This interface provides the functions that pages that can handle the top tray
    /// most implement.
    /// </summary>
    public interface CymeVikMasterPage {

        /// <summary>
        /// Gets the copy of the user preference for this page
        /// </summary>
        UserPreference UserPreference { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the MyAccount link should be enabled
        /// </summary>
        bool EnableMyAccount { get; set; }
    }
}
