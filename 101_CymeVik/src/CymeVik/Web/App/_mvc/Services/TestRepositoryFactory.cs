#region Imports

using CymeVik.Web.App._mvc.Services.Users;

#endregion

namespace CymeVik.Web.App._mvc.Services
{
    /// <summary>
    /// The repository factory that knows how to return a repository based on an interface.
    /// </summary>
    public class TestRepositoryFactory : BaseRepositoryFactory
    {
        #region Constructors (1) 

        /// <summary>
        /// Maps only users; every other interface throws when asked for.
        /// </summary>
        public TestRepositoryFactory()
        {
            AddMapping<IUserRepository, UserRepositoryInMemory>();
        }

        #endregion Constructors 
    }
}
