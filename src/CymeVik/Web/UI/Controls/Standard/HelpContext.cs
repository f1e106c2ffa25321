using System.Web;

namespace CymeVik.Web.UI.Controls.Standard {
    /// <summary>
    /// Help contexts, more will apear as the help framework is implemented into the 
    /// other controls
    /// </summary>
    public enum HelpContext {
        /// <summary>
        /// The single help context for now; add new members after it.
        /// </summary>
        SubjectFilter
    }
}
