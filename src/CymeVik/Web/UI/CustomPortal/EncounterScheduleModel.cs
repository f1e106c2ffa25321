/*
 * View model for a portal's encounter schedule, holding the schedule, its encounters and the
 * portal, and building a link for each encounter. Both URL methods end in the static
 * GetEncounterUrl. It creates the portal page URL from the model's page path and match method and
 * hands the interval and encounter ids to UrlEncrypt with it.
 */
using System;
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
    public class EncounterScheduleModel : CustomPortalModelBase
    {
        public IList<IntervalEncounter> Encounters { get; set; }

        public Portal Portal { get; set; }

        public EncounterSchedule Schedule { get; set; }

        public string Code { get; set; }

        public EncounterScheduleModel(Portal portal, string pagePath, PortalUrlType matchMethod, EncounterSchedule schedule, IList<IntervalEncounter> encounters)
            : base(portal.PortalId, pagePath, matchMethod)
        {
            this.Schedule = schedule;
            this.Portal = portal;
            this.Code = portal.Code;
            this.Encounters = encounters;
        }

        public string GetEncounterUrl(HtmlHelper helper, IntervalEncounter followUp)
        {
            return GetEncounterUrl(helper, this, Portal, followUp.IntervalId, followUp.EncounterId);
        }

        public static string GetEncounterUrl(HtmlHelper helper, CustomPortalModelBase model, Portal portal, int intervalId, int? encounterId)
        {
            string applicationPath = helper.ViewContext.RequestContext.HttpContext.Request.ApplicationPath;
            // An empty page path leaves no page to link to, so the method throws and names the
            // portal code in the message.
            if (string.IsNullOrEmpty(model.PagePath))
            {
                throw new Exception("PagePath is null for portal: " + portal.Code);
            }

            // The query string is empty here; the ids are passed only through the UrlEncrypt call
            // that follows.
            string url = PortalPageFunctionExecuter.CreateUrl(applicationPath, portal, model.PagePath, model.UrlMatchMethod, "", false);
            return helper.UrlEncrypt(url, new { intervalId, encounterId });
        }
    }
}
