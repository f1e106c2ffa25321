namespace CymeVik.Common.Core.Applications
{
    /// <summary>
    /// Contains the sections of help that the user may seek to view
    /// </summary>
    public enum HelpSection
    {
        /// <summary>
        /// Top level help.
        /// </summary>
        NotSet,

        /// <summary>
        /// First level help.
        /// </summary>
        Help
    }
}
