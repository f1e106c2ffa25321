/*
 * View models for the custom portal's report list, encounter schedule and variable group list
 * pages. Each passes the portal ID, page path and URL match method to CustomPortalModelBase. Each
 * also keeps the portal data its views need for links. The link helpers build the page address
 * with PortalPageFunctionExecuter.CreateUrl from the request's application path, then call
 * helper.UrlEncrypt to attach route values such as interval, encounter, report or variable group
 * IDs.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using DateTime = System.DateTime;

using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.Core.Mvc.Extensions;


namespace CymeVik.Web.UI.CustomPortal
{
    public class ReportsModel : CustomPortalModelBase
    {
        public int? EncounterId { get; set; }
        public int? IntervalId { get; set; }
        /// <summary>
        /// Set only by the constructor, to the report list the caller passes in.
        /// </summary>
        public List<IDescriptiveEntity> Reports { get; private set; }

        public string Code { get; set; }

        public ReportsModel(Portal portal, string pagePath, PortalUrlType matchMethod, int? intervalId, int? encounterId, List<IDescriptiveEntity> encounterReports)
            : base(portal.PortalId, pagePath, matchMethod)
        {
            IntervalId = intervalId;
            EncounterId = encounterId;
            Reports = encounterReports;
            Code = portal.Code;
        }

        /// <summary>
        /// Builds the link to one report, carrying its EntityId as ReportId together with the
        /// current interval, encounter and downloadLink flag.
        /// </summary>
        public string GetViewReportUrl(HtmlHelper helper, IDescriptiveEntity report, bool downloadLink = false)
        {
            var appPath = helper.ViewContext.RequestContext.HttpContext.Request.ApplicationPath;
            // Uses the CreateUrl overload that takes the portal code instead of a Portal object,
            // since this model keeps only Code.
            var actionPath = PortalPageFunctionExecuter.CreateUrl(appPath, "", Code, PagePath, UrlMatchMethod, "", false);
            return helper.UrlEncrypt(actionPath, new { IntervalId, EncounterId, downloadLink, ReportId = report.EntityId });
        }
    }

    public class EncounterScheduleModel : CustomPortalModelBase
    {
        public IList<IntervalEncounter> Encounters { get; set; }
        public Portal Portal { get; set; }
        public EncounterSchedule Schedule { get; set; }
        public string Code { get; set; }

        public EncounterScheduleModel(Portal portal, string pagePath, PortalUrlType matchMethod, EncounterSchedule schedule, IList<IntervalEncounter> encounters)
            : base(portal.PortalId, pagePath, matchMethod)
        {
            Schedule = schedule;
            Portal = portal;
            Code = portal.Code;
            Encounters = encounters;
        }

        public string GetEncounterUrl(HtmlHelper helper, IntervalEncounter followUp)
        {
            return GetEncounterUrl(helper, this, Portal, followUp.IntervalId, followUp.EncounterId);
        }

        /// <summary>
        /// Static so any portal model can build an encounter link from its own PagePath and match
        /// method. Throws when PagePath is null or empty, naming the portal code in the message.
        /// </summary>
        public static string GetEncounterUrl(HtmlHelper helper, CustomPortalModelBase model, Portal portal, int intervalId, int? encounterId)
        {
            var appPath = helper.ViewContext.RequestContext.HttpContext.Request.ApplicationPath;
            if (String.IsNullOrEmpty(model.PagePath))
            {
                throw new Exception("PagePath is null for portal: " + portal.Code);
            }
            var actionPath = PortalPageFunctionExecuter.CreateUrl(appPath, portal, model.PagePath, model.UrlMatchMethod, "", false);
            // encounterId may be null, as it is for an IntervalEncounter with no EncounterId.
            return helper.UrlEncrypt(actionPath, new { intervalId, encounterId });
        }
    }


    public class VariableGroupListModel : CustomPortalModelBase
    {
        public int ProjectId { get; set; }
        public string Code { get; set; }
        public Portal Portal { get; set; }
        public int? EncounterId { get; set; }
        public bool IsEncounterVariableGroup { get; set; }
        public IEnumerable<SubjectVariableGroupSummary> VariableGroups { get; set; }

        public VariableGroupListModel(int? encounterId, bool isEncounterVariableGroup, Portal portal, string pagePath, PortalUrlType matchMethod, IEnumerable<SubjectVariableGroupSummary> variableGroups)
            : base(portal.PortalId, pagePath, matchMethod)
        {
            EncounterId = encounterId;
            IsEncounterVariableGroup = isEncounterVariableGroup;
            Code = portal.Code;
            Portal = portal;
            VariableGroups = variableGroups;
        }

        public string GetVariableGroupUpdateUrl(HtmlHelper<VariableGroupListModel> helper, SubjectVariableGroupSummary variableGroup)
        {
            var appPath = helper.ViewContext.RequestContext.HttpContext.Request.ApplicationPath;
            var actionPath = PortalPageFunctionExecuter.CreateUrl(appPath, Portal, PagePath, UrlMatchMethod, "", false);
            int? intervalId = null;
            int? encounterId = null;
            // Only interval-level summaries set intervalId and pass this model's EncounterId. For
            // any other summary both stay null, even when EncounterId is set.
            if (variableGroup is SubjectIntervalVariableGroupSummary)
            {
                intervalId = ((SubjectIntervalVariableGroupSummary)variableGroup).IntervalId;
                encounterId = EncounterId;
            }
            // Every link carries returnPage = true along with the group's ID and the
            // IsEncounterVariableGroup flag.
            return helper.UrlEncrypt(actionPath, new { intervalId, encounterId, variableGroup.VariableGroupId, IsEncounterVariableGroup, returnPage = true });
        }

    }
}
