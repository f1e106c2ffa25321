/*
 * Form model for editing a portal page and choosing its parent page from entities.
 */
using CymeVik.Business.Portals;
using CymeVik.Web.UI.Core.Mvc.Model;
using System.Collections.Generic;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Web.App._mvc.Models.Portals
{
    public class UpdatePageModel : FormModelBase
    {
        public PortalPage Page { get; set; }

        public IEnumerable<IEntity> ParentPageOptions { get; set; }
    }
}
