/*
 * Web implementation of IUserPreferenceServices. It keeps the subject MRU list and the subject
 * search filter on the current session's user preferences, reading and writing through
 * Env.SessionManager on every access.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Subjects;
using CymeVik.Web.UI.Core;
using System.Collections.Generic;

namespace CymeVik.Web.App._mvc.Core.Services
{
	public class UserPreferenceServicesWeb : IUserPreferenceServices
	{
		public List<string> SubjectMru
		{
			get { return Env.SessionManager.UserPreference.SubjectMru; }
			set { Env.SessionManager.UserPreference.SubjectMru = value; }
		}

		public SubjectSearchParameters SubjectFilter
		{
			get { return Env.SessionManager.UserPreference.SubjectFilter; }
			set { Env.SessionManager.UserPreference.SubjectFilter = value; }
		}
	}
}
