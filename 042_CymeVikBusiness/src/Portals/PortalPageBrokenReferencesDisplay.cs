/*
 * Immutable result row naming a portal, one of its pages by id and code, and a page code that page
 * references but that is reported as invalid; all values are set once in the constructor.
 */
namespace CymeVik.Business.Portals
{
	public sealed class PortalPageBrokenReferencesDisplay
	{
		public PortalPageBrokenReferencesDisplay(int portalId, int portalPageId, string portalPageCode, string invalidPortalPageCode)
		{
			PortalId = portalId;
			PortalPageId = portalPageId;
			PortalPageCode = portalPageCode;
			InvalidPortalPageCode = invalidPortalPageCode;
		}

		public int PortalId { get; private set; }

		public int PortalPageId { get; private set; }

		public string PortalPageCode { get; private set; }

		public string InvalidPortalPageCode { get; private set; }
	}
}
