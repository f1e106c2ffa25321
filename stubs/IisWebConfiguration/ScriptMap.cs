// Stand-in for the IIS web-configuration classes that CymeVik.Common.Core.Web (ApplicationPool2.cs)
// uses from the global namespace without shipping them: the item type of a saved configuration's
// script-map list. The project only stores and reloads that list, so the type carries no members.
// Written for this project from the calls its code makes; it is not a vendor's code.

/// <summary>One script map of a web site, as kept in a saved web configuration.</summary>
public class ScriptMap
{
}
