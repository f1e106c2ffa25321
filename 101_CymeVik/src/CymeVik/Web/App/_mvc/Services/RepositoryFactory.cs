#region Imports

using CymeVik.Web.App._mvc.Services.Customers;
using CymeVik.Web.App._mvc.Services.Databases;
using CymeVik.Web.App._mvc.Services.System;
using CymeVik.Web.App._mvc.Services.Users;

#endregion

namespace CymeVik.Web.App._mvc.Services
{
    /// <summary>
    /// The repository factory that knows how to return a repository based on an interface.
    /// </summary>
    public class RepositoryFactory : BaseRepositoryFactory
    {
        #region Fields (1) 

        /// <summary>
        /// Shared by every Repository&lt;T&gt; lookup; assigning Instance swaps the repositories
        /// for the whole application domain.
        /// </summary>
        private static RepositoryFactory _instance = new RepositoryFactory();

        #endregion Fields 

        #region Constructors (1) 

        public RepositoryFactory()
        {
            Initialize();
        }

        #endregion Constructors 

        #region Properties (1) 

        public static RepositoryFactory Instance
        {
            get
            {
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        #endregion Properties 

        #region Methods (2) 

        // Public Methods (2) 

        /// <summary>
        /// Maps every repository interface to its database backed implementation.
        /// </summary>
        public void Initialize()
        {
            // Clearing first lets Initialize run more than once without Add throwing on keys that
            // are already mapped.
            ClearMapping();
            AddMapping<IDatabaseRepository, DatabaseRepository>();
            AddMapping<IUserRepository, UserRepository>();
            AddMapping<ICustomerRepository, CustomerRepository>();
            AddMapping<ISystemRepository, SystemRepository>();
        }

        /// <summary>
        /// Maps the user and customer repositories to in-memory implementations.
        /// </summary>
        public void CreateInMemory()
        {
            // After this only users and customers resolve; asking for the database or system
            // repository throws "Repository not found".
            ClearMapping();
            AddMapping<IUserRepository, UserRepositoryInMemory>();
            AddMapping<ICustomerRepository, CustomerRepositoryInMemory>();
        }

        #endregion Methods 
    }
}
