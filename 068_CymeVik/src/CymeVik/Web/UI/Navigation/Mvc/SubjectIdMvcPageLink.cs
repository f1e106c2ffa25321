/*
 * Links an MVC action with a single subject id parameter, sent empty when null.
 */
using System;

namespace CymeVik.Web.UI.Navigation.Mvc
{
	public class SubjectIdMvcPageLink : MvcPageLink
	{
		public SubjectIdMvcPageLink(string controller, string action)
			: base(controller, action)
		{
		}

		public string GetUrl(Int32? subjectId)
		{
			return GetUrl(MvcRequestParameter.SubjectId, subjectId);
		}
	}
}
