/*
 * View model for a portal page that lists a subject's variable groups and builds, for each group,
 * an edit link back to the same page.
 */
using System.Collections.Generic;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Core.Mvc.Extensions;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services;

namespace CymeVik.Web.UI.CustomPortal
{
	/// <summary>
	/// Holds the list of variable group information for the reports page that allows users to go into the variable groups again to update them.
	/// </summary>
	public class VariableGroupListModel : CustomPortalModelBase
	{
		public int ProjectId { get; set; }

		public string Code { get; set; }
		
		public Portal Portal { get; set; }
		
		public int? EncounterId { get; set; }

		public bool IsEncounterVariableGroup { get; set; }

		public IEnumerable<SubjectVariableGroupSummary> VariableGroups { get; set; }

		/// <summary>
		/// The portal supplies the portal id to the base class, plus the Code and the Portal used
		/// when URLs are built.
		/// </summary>
		public VariableGroupListModel(int? encounterId, bool isEncounterVariableGroup, Portal portal, string pagePath, PortalUrlType matchMethod, IEnumerable<SubjectVariableGroupSummary> variableGroups)
			: base(portal.PortalId, pagePath, matchMethod)
		{
			EncounterId = encounterId;
			IsEncounterVariableGroup = isEncounterVariableGroup;

			Code = portal.Code;
			Portal = portal;
			VariableGroups = variableGroups;
		}
		
		public string GetVariableGroupUpdateUrl(System.Web.Mvc.HtmlHelper<VariableGroupListModel> helper, SubjectVariableGroupSummary variableGroup)
		{
			var url = PortalPageFunctionExecuter.CreateUrl(helper.ViewContext.RequestContext.HttpContext.Request.ApplicationPath, Portal, PagePath, UrlMatchMethod);

			int? intervalId = null;
			int? encounterId = null;

			// Only interval variable groups carry interval and encounter ids; e.g. an interval
			// group with IntervalId 7 on a model with EncounterId 12 yields IntervalId 7 and
			// EncounterId 12, while any other group sends both as null.
			var isEncounterVariableGroup = variableGroup as SubjectIntervalVariableGroupSummary != null;
			if(isEncounterVariableGroup)
			{
				intervalId = ((SubjectIntervalVariableGroupSummary) variableGroup).IntervalId;
				encounterId = EncounterId;
			}

			// IsEncounterVariableGroup here is the model's flag from the constructor, not the
			// per-group type test above, and Edit is always true.
			return helper.UrlEncrypt(url, new { IntervalId = intervalId, EncounterId = encounterId, variableGroup.VariableGroupId, IsEncounterVariableGroup = IsEncounterVariableGroup, Edit = true});
		}
	}
}
