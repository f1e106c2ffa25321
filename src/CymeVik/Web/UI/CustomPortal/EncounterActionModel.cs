/*
 * View model listing interval encounters for a portal page. It keeps the portal and its code
 * alongside the page state so each encounter can be turned into a link.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.Mvc;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Security;
using CymeVik.Web.UI.Core.Mvc;
using CymeVik.Web.UI.Core.Mvc.Extensions;

namespace CymeVik.Web.UI.CustomPortal
{
    public class EncounterActionModel : CustomPortalModelBase
    {
        public IList<IntervalEncounter> Encounters { get; set; }

        public string Code { get; set; }

        public Portal Portal { get; set; }

        public EncounterActionModel(Portal portal, string pagePath, PortalUrlType matchMethod, IList<IntervalEncounter> encounters)
            : base(portal.PortalId, pagePath, matchMethod)
        {
            this.Portal = portal;
            this.Code = portal.Code;
            this.Encounters = encounters;
        }

        /// <summary>
        /// Delegates to EncounterScheduleModel.GetEncounterUrl with a null encounter id, so the
        /// link carries only the interval id and uses this model's page path.
        /// </summary>
        public string GetEncounterUrl(HtmlHelper<EncounterActionModel> helper, IntervalEncounter interval)
        {
            return EncounterScheduleModel.GetEncounterUrl(helper, this, Portal, interval.IntervalId, null);
        }
    }
}
