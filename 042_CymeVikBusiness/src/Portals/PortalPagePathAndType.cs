using System.Linq;

namespace CymeVik.Business.Portals
{
    public sealed class PortalPagePathAndType
    {
        private readonly int _pageTypeId;

        /// <summary>This is intended to be a SiteId that is "/"-concatenated with the path to the ASPX file encoding that page.
        /// This path will be relative to a virtual root for protal pages.  This needs to have "/"s instead of "\"s even if run
        /// from a Windows server.  Further normalization of this path will be required before it is used to do any file reading.
        /// </summary>
        public readonly string Path;

        /// <summary>
        /// This will always use the enum provided in PortalPageType.
        /// </summary>
        public PortalPageType PageType { get { return (PortalPageType)_pageTypeId; } }

        /// <summary>
        /// Neither argument is checked. Path is stored as given, and any int is accepted as a page
        /// type id.
        /// </summary>
        public PortalPagePathAndType(string path, int pageTypeId)
        {
            this.Path = path;
            this._pageTypeId = pageTypeId;
        }
    }
}
