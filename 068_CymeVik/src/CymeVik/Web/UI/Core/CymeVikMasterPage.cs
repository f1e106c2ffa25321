namespace CymeVik.Web.UI.Core
{
    /// <summary>
    /// Holds the methods that the different master pages must implement.
    /// </summary>
    public interface CymeVikMasterPage
    {
        /// <summary>
        /// Gets the user preference of the current user
        /// </summary>
        UserPreference UserPreference { get; }

        /// <summary>
        /// Gets or sets the show my account link
        /// </summary>
        bool EnableMyAccount { get; set; }
    }
}
