/*
 * View model listing a portal's interval encounters, keeping the portal and its code for building
 * links. GetEncounterUrl passes this model, the portal and the interval's IntervalId to
 * EncounterScheduleModel.GetEncounterUrl. The constructor reads portal.PortalId, so portal must
 * not be null.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;

namespace CymeVik.Web.UI.CustomPortal
{
	public class EncounterActionModel: CustomPortalModelBase
	{
		public IList<IntervalEncounter> Encounters { get; set; }

		public string Code { get; set; }

		public Portal Portal { get; set; }

		public EncounterActionModel(Portal portal, string pagePath, PortalUrlType matchMethod, IList<IntervalEncounter> encounters)
			: base(portal.PortalId, pagePath, matchMethod)
		{
			Portal = portal;
			Code = portal.Code;
			Encounters = encounters;
		}

		public string GetEncounterUrl(HtmlHelper<EncounterActionModel> helper, IntervalEncounter interval)
		{
			return EncounterScheduleModel.GetEncounterUrl(helper, this, Portal, interval.IntervalId);
		}
	}
}
