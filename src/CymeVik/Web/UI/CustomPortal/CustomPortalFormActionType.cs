namespace CymeVik.Web.UI.CustomPortal {
    /// <summary>
    /// Identifies the type of page action to perform when the action button
    /// is clicked for the custom portal page form
    /// </summary>
    public enum CustomPortalFormActionType {
        /// <summary>
        /// None means there is nothing to do
        /// </summary>
        None,

        /// <summary>
        /// Navigate means to lookup and navigate to the corresponding web portal page
        /// </summary>
        Navigate,

        /// <summary>
        /// Save means to lookup the action function by name and invoke that function telling it
        /// it is a save operation
        /// </summary>
        Save,

        /// <summary>
        /// Submit means to lookup the action function by name and invoke that function telling it
        /// it is a submit operation
        /// </summary>
        Submit
    }
}
