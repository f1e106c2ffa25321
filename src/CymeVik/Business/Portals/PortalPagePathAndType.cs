/*
 * Pairs a page path with its page type, keeping the type as a raw integer and casting it to
 * PortalPageType on each read.
 */
namespace CymeVik.Business.Portals
{
    public sealed class PortalPagePathAndType
    {
        private readonly int _pageTypeId;
        public readonly string Path;

        public PortalPageType PageType => (PortalPageType)_pageTypeId;

        public PortalPagePathAndType(string path, int pageTypeId)
        {
            Path = path;
            _pageTypeId = pageTypeId;
        }
    }
}
