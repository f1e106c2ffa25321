/*
 * Service locator for the web application. Construction clears the mappings and then pairs each
 * service interface with its implementation class. The first group maps to shared business
 * implementations, and the second maps to the web-specific classes.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services.Impl;
using CymeVik.Web.App._mvc.Core.Services;

namespace CymeVik.Web.App._mvc.Core
{
	public class WebAppServiceLocator : ServiceLocator
	{
		#region Constructor

		public WebAppServiceLocator()
		{
			Initialize();
		}

		#endregion

		#region Private Methods

		private void Initialize()
		{
			ClearMapping();

			AddMapping<ICustomerServices, CustomerServices>();
			AddMapping<IDatabaseServices, DatabaseServices>();
			AddMapping<IProjectServices, ProjectServices>();
			AddMapping<ISubjectServices, SubjectServices>();
			AddMapping<ISystemServices, SystemServices>();
			AddMapping<IUserServices, UserServices>();

			// These interfaces resolve to web-layer classes. For example,
			// AuthenticatedUserServicesWeb reads the current principal and UrlServicesWeb resolves
			// virtual paths.
			AddMapping<IAuthenticatedUserServices, AuthenticatedUserServicesWeb>();
			AddMapping<IResourceServices, ResoucreServicesWeb>();
			AddMapping<IUserPreferenceServices, UserPreferenceServicesWeb>();
			AddMapping<IUrlServices, UrlServicesWeb>();
			AddMapping<IUserRoleServices, UserRoleServicesWeb>();
		}

		#endregion
	}
}
