/*
 * Links the subject search action, either as a plain search by project or as an ad hoc search. The
 * ad hoc criteria travel as query parameters named like the search model's Parameters properties.
 */
using CymeVik.Business.Config;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Web.UI.Navigation.Mvc
{
	public class SubjectSearchMvcPageLink : MvcPageLink
	{
		public SubjectSearchMvcPageLink(string controller, string action)
			: base(controller, action)
		{
		}
		

		public string GetUrl(Int32? projectId)
		{
			// Uses UrlBuilder rather than the inherited query building, with the same
			// EncryptParameters setting.
			var builder = UrlBuilder.CreateForController(ApplicationContext.CymeVikSettings.EncryptParameters, Controller, Action);
			builder.AddParameter("Parameters.ProjectId", projectId);

			return builder.ToAbsoluteUrl();
		}

		public string GetAdHocUrl(Int32? projectId, Int32? siteId, SubjectSearchType subjectSearchType)
		{
			// Enum and bool values are written through ToString, giving the search type's name and
			// "True".
			return GetUrl(
				"Parameters.ProjectId", projectId,
				"Parameters.SiteId", siteId,
				"Parameters.SearchType", subjectSearchType,
				"AdhocSearch", true);
		}

		public string GetAdHocUrl(Int32? projectId, SubjectQuickSearchType quickSearchType, String searchValue)
		{
			var parameters = new List<object>();

			parameters.Add("Parameters.ProjectId");
			parameters.Add(projectId);

			parameters.Add("AdhocSearch");
			parameters.Add(true);

			switch (quickSearchType)
			{
				case SubjectQuickSearchType.ReferenceId:
					parameters.Add("Parameters.ReferenceId");
					parameters.Add(searchValue);
					break;
				case SubjectQuickSearchType.ProjectSpecificId:
					parameters.Add("Parameters.ProjectSpecificId");
					parameters.Add(searchValue);
					break;
				case SubjectQuickSearchType.Name:

					// Splits on commas without trimming: "Smith, John" gives last name "Smith" and
					// first name " John". Parts after the second are ignored, and searchValue must
					// not be null.
					var splitName = searchValue.Split(',');

					parameters.Add("Parameters.LastName");
					parameters.Add(splitName[0]);

					if (splitName.Length > 1)
					{
						parameters.Add("Parameters.FirstName");
						parameters.Add(splitName[1]);
					}

					break;
			}

			return GetUrl(parameters.ToArray());
		}
	}
}
