/*
 * Registers, in one override, the concrete class that the service factory should supply for each
 * business service interface used by the web application. Initialize only declares
 * interface-to-class pairs through AddMapping. When it runs, and how instances are created and
 * shared, is decided by the ServiceFactory base class. Most targets come from the business
 * implementation namespace, while a few pairs point at web-layer classes declared in this
 * namespace.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Impl;
using CymeVik.Business.Services.Locator;

namespace CymeVik.Web.UI.Services
{
    /// <summary>
    /// A ServiceFactory that builds services appropriate for executing against a database.
    /// </summary>
    /// <remarks>This is the standard set of services used by CymeVik.</remarks>
    public class DatabaseServiceLocator : ServiceFactory
    {
        #region Methods

        /// <summary>
        /// Provide implementation mappings.
        /// </summary>
        /// <remarks>This is where you register the implementation services.</remarks>
        protected override void Initialize()
        {
            // Each interface appears exactly once in this list, so each has a single registered
            // implementation here. A service interface left out of this list gets no mapping from
            // this factory.
            AddMapping<IAdverseEventServices, AdverseEventServices>();
            AddMapping<IAuthenticationServices, AuthenticationServices>();
            AddMapping<IAuthorizationServices, AuthorizationServices>();
            AddMapping<IBatchServices, BatchServices>();
            AddMapping<ICacheServices, CacheServices>();
            AddMapping<IGoogleCaptchaServices, GoogleCaptchaServices>();
            AddMapping<IConversationServices, ConversationServices>();
            AddMapping<ICustomEntityServices, CustomEntityServices>();
            AddMapping<ICustomPortalServices, CustomPortalServices>();
            AddMapping<ICustomerServices, CustomerServices>();
            AddMapping<IDatabaseServices, DatabaseServices>();
            AddMapping<IDataEntryServices, DataEntryServices>();
            AddMapping<IDataSetServices, DataSetServices>();
            AddMapping<IDocumentServices, DocumentServices>();
            AddMapping<IEmailServices, EmailServices>();
            AddMapping<IEmailTemplateServices, EmailTemplateServices>();
            AddMapping<IEncounterServices, EncounterServices>();
            // EntityServices here, like SessionCacheServices and SessionServices below, resolves
            // to the class declared in this namespace. C# searches the enclosing namespace before
            // the namespaces imported by the using directives.
            AddMapping<IEntityServices, EntityServices>();
            AddMapping<IFilterServices, FilterServices>();
            AddMapping<IIntervalServices, IntervalServices>();
            AddMapping<IJobServices, JobServices>();
            AddMapping<ILicenseServices, LicenseServices>();
            AddMapping<IMedicationClassServices, MedicationClassServices>();
            AddMapping<IMedicationServices, MedicationServices>();
            AddMapping<IPortalPageServices, PortalPageServices>();
            AddMapping<IPortalServices, PortalServices>();
            AddMapping<IProjectServices, ProjectServices>();
            AddMapping<IProjectSubjectServices, ProjectSubjectServices>();
            AddMapping<IQueryServices, QueryServices>();
            AddMapping<IRandomizationServices, RandomizationServices>();
            AddMapping<IReportServices, ReportServices>();
            AddMapping<IReportTemplateServices, ReportTemplateServices>();
            AddMapping<IRewardServices, RewardServices>();
            AddMapping<IRewardTransactionServices, RewardTransactionServices>();
            AddMapping<ITangoServices, TangoServices>();
            // SessionCacheServices keeps its cache dictionary in the ASP.NET session under a
            // single key. It returns null when there is no current HttpContext, so session caching
            // depends on a web request being in progress.
            AddMapping<ISessionCacheServices, SessionCacheServices>();
            AddMapping<ISessionServices, SessionServices>();
            AddMapping<ISiteServices, SiteServices>();
            AddMapping<ISubjectServices, SubjectServices>();
            AddMapping<ISubjectMedicationServices, SubjectMedicationServices>();
            AddMapping<ISystemServices, SystemServices>();
            AddMapping<IUserServices, UserServices>();
            AddMapping<IUsageServices, UsageServices>();
            AddMapping<IVariableServices, VariableServices>();
            AddMapping<IVariableGroupServices, VariableGroupServices>();
            AddMapping<IVariableValueProcessingService, VariableValueProcessingService>();
            // These two interfaces map to the classes with the Web suffix. Those classes use the
            // current session's user preferences and the virtual application root, respectively.
            AddMapping<IUserPreferenceServices, UserPreferenceServicesWeb>();
            AddMapping<IUrlServices, UrlServicesWeb>();
            AddMapping<IWorkspaceServices, WorkspaceServices>();
        }

        #endregion
    }
}
