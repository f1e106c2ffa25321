using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ProjectsNS
{
	public sealed class ProjectValue
	{
		private readonly int _projectId;
		private UserRoleProjectSiteDataSet _userRoleProjectSiteDataSet;

		public int ProjectId
		{
			get { return _projectId; }
		}

		public UserRoleProjectSiteDataSet UserRoleProjectSiteDataSet
		{
			get { return _userRoleProjectSiteDataSet; }
			set { _userRoleProjectSiteDataSet = value; }
		}

		public ProjectValue(int projectId)
		{
			_projectId = projectId;
		}

		public bool HasRole(UserRoleEnum role)
		{
			// These methods need UserRoleProjectSiteDataSet to have been set first, or they throw.
			foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow row in _userRoleProjectSiteDataSet.UserRoleProjectSite)
			{
				UserRoleEnum rowRole = UserRoleEnum.GetRoleFromId(row.RoleId);
				// ANY_PROJECT_ROLE matches any row, so the user needs at least one role row in the
				// project.
				if (rowRole == role || role == UserRoleEnum.ANY_PROJECT_ROLE)
					return true;
			}
			return false;
		}

		public bool HasRoleAndSite(UserRoleEnum role, int siteId)
		{
			foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow row in _userRoleProjectSiteDataSet.UserRoleProjectSite)
			{
				UserRoleEnum rowRole = UserRoleEnum.GetRoleFromId(row.RoleId);
				// A null site becomes int.MinValue, so passing int.MinValue matches the rows that
				// have no site.
				int rowSiteId = row.IsSiteIdNull() ? int.MinValue : row.SiteId;
				if (rowSiteId == siteId && (rowRole == role || role == UserRoleEnum.ANY_PROJECT_ROLE))
					return true;
			}
			return false;
		}

		public int? GetFirstSiteForRole(UserRoleEnum role)
		{
			foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow row in _userRoleProjectSiteDataSet.UserRoleProjectSite)
			{
				UserRoleEnum rowRole = UserRoleEnum.GetRoleFromId(row.RoleId);
				// A matching row with a null SiteId gives int.MinValue, as for rows without a site.
				if (rowRole == role)
					return row.IsSiteIdNull() ? int.MinValue : row.SiteId;
			}
			// No match returns int.MinValue, not null, which is the same value that HasRoleAndSite
			// uses for a missing site.
			return int.MinValue; // needs to be min value until we are using nullable ints to represent missing site ids
		}

		/// <summary>
		/// Given a role id returns all the site rows for that role.
		/// </summary>
		/// <returns>site rows</returns>
		/// <param name="role">user role enum to use to filter the site values.</param>
		public IList<UserRoleProjectSiteDataSet.UserRoleProjectSiteRow> GetProjectSitesForRole(UserRoleEnum role)
		{
			IDictionary<int, UserRoleProjectSiteDataSet.UserRoleProjectSiteRow> dynamicRows =
				new Dictionary<int, UserRoleProjectSiteDataSet.UserRoleProjectSiteRow>();

			foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow row in _userRoleProjectSiteDataSet.UserRoleProjectSite)
			{
				// Keeps only the first matching row for each site, and rows with no site are
				// skipped.
				if (row.IsSiteIdNull() == false && dynamicRows.ContainsKey(row.SiteId) == false)
				{
					bool selected = row.RoleId == role.IntValue;

					// HACK: roles in the database dictate if the user has access to a particular site
					// When we return sites for a user we are only really concerned with their lowest
					// level role - the top level role.   HOWEVER!
					// Because the multiple site user is a special case - we have a choice of two.
					// So - we are checking the user against the role001 AND 002.
					if (role.Code.StartsWith(UserRoleEnum.SUBJECT_MANAGEMENT.Code))
					{
						selected = row.RoleId == UserRoleEnum.SUBJECT_MANAGEMENT.IntValue ||
						           row.RoleId == UserRoleEnum.SUBJECT_MANAGEMENT_SECONDARY.IntValue;
					}

					if (selected)
						dynamicRows.Add(row.SiteId, row);
				}
			}
			return dynamicRows.Values.ToList();
		}

		public string GetSiteNameFromId(int siteId)
		{
			foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow row in _userRoleProjectSiteDataSet.UserRoleProjectSite)
			{
				if (row.IsSiteIdNull() == false && row.SiteId == siteId)
					return row.SiteName;
			}
			// An unknown site gives an empty string rather than null.
			return string.Empty;
		}
	}
}
