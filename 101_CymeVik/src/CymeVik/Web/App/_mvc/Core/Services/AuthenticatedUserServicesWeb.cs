using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services;
using CymeVik.Web.UI.Core;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Web.App._mvc.Core.Services
{
	public class AuthenticatedUserServicesWeb : IAuthenticatedUserServices
	{
		//
		// Public methods...
		//
		public int CustomerId
		{
			get { return Env.CustomerId; }
		}

		public int UserId
		{
			get { return Env.UserId; }
		}

		public IEnumerable<ProjectRoles> ProjectRoles 
		{
			get { return CymeVik.Web.UI.Core.Env.LoginResult.ProjectRoles.Values; }
		}

		public ICollection<int> ProjectIds
		{
			get { return CymeVik.Web.UI.Core.Env.LoginResult.ProjectRoles.Values.Select(p => p.ProjectId).ToList(); }
		}
	}
}
