/*
 * Base page state shared by the portal view models: the portal id, the page path and how the
 * portal was matched in the URL. EncounterScheduleModel.GetEncounterUrl reads these to build
 * links.
 */
using System.ComponentModel.DataAnnotations;
using CymeVik.Business.Portals;

namespace CymeVik.Web.UI.CustomPortal
{
    public class CustomPortalModelBase
    {
        private string _pagePath;

        public int PortalId { get; set; }

        public PortalUrlType UrlMatchMethod { get; set; }

        public string PagePath
        {
            get { return _pagePath; }
            set
            {
                _pagePath = value;
            }
        }

        /// <summary>
        /// Leaves PortalId at 0, PagePath null and UrlMatchMethod at its default.
        /// </summary>
        public CustomPortalModelBase()
        {
        }

        public CustomPortalModelBase(int portalId, string pagePath, PortalUrlType matchMethod)
        {
            PortalId = portalId;
            PagePath = pagePath;
            UrlMatchMethod = matchMethod;
        }
    }
}
