/*
 * URL types numbered explicitly; None, at zero, is the default value.
 */
namespace CymeVik.Business.Portals
{
	public enum PortalUrlType
	{
		None = 0,
		FilePath = 1,
		SubDomain = 2,
		HostName = 3
	}
}
