using CymeVik.Web.UI.Navigation;

/// <summary>
/// Creates the URL for a variable group.
/// </summary>
public delegate UrlCreator CreateUrlDelegate(int variableGroupId);
