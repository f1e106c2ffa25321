namespace CymeVik.Common.Core.Applications
{
    /// <summary>
    /// Describes a type of resource.
    /// </summary>
    public enum ResourceType
    {
        /// <summary>
        /// Applies to Entity Names and descriptions.
        /// </summary>
        Entity,

        /// <summary>
        /// Specifies a list of objects.
        /// </summary>
        EntityList,

        /// <summary>
        /// Specifies an error message.
        /// </summary>
        ErrorMessage,

        /// <summary>
        /// Applies to Entity Help Balloon text (stemming from Help.resx).
        /// </summary>
        Help,

        /// <summary>
        /// Applies to general UI label text.
        /// </summary>
        Label,

        /// <summary>
        /// Image files.
        /// </summary>
        Images,

        /// <summary>
        /// Master page resources.
        /// </summary>
        MasterPage,

        /// <summary>
        /// Page resources.
        /// </summary>
        Page,

        /// <summary>
        /// General Toolbar Buttons
        /// </summary>
        ToolbarButton,
    }
}
