/*
 * Help sections; NotSet is zero, the default value.
 */
namespace CymeVik.Common.Core.Applications
{
    public enum HelpSection
    {
        NotSet = 0,

        Help = 1
    }
}
