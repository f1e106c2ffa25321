namespace CymeVik.Web.UI.Resources {
    /// <summary>
    /// Identifies the type of sorting to apply to resource list items
    /// </summary>
    public enum ListItemSort {

        /// <summary>
        /// None means to not sort
        /// </summary>
        None = 0,

        /// <summary>
        /// Value means to sort by value (eg, numeric)
        /// </summary>
        Value = 1,

        /// <summary>
        /// Text means to sort by text (alphebetically)
        /// </summary>
        Text = 2
        
    }
}
