namespace CymeVik.Business.Portals
{
    /// <summary>
    /// Declares URL styles and portal user kinds, each with a zero default: None and NotSet.
    /// </summary>
    public enum PortalUrlType
    {
        None,
        FilePath,
        SubDomain,
        HostName,
    }

    public enum PortalUserType
    {
        NotSet,
        Portal,
        Subject,
        User
    }
}
