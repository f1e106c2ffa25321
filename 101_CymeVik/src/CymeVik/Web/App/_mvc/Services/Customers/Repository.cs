namespace CymeVik.Web.App._mvc.Services.Customers
{
    /// <summary>
    /// This is a proligate singleton (i.e. it doesn't enforce instantiation).  
    /// All this singleton does is allow for easy access from anywhere to the 
    /// encapsulated repositories.  This pattern is needed because we can't 
    /// use constructor injection.
    /// </summary>
    public class Repository<T>
    {
        /// <summary>
        /// Resolves on each access through the current factory, so replacing
        /// RepositoryFactory.Instance takes effect at once.
        /// </summary>
        public static T Instance
        {
            get
            {
                return GetRepositoryFactory().Get<T>();
            }
        }

        private static IRepositoryFactory GetRepositoryFactory()
        {
            return RepositoryFactory.Instance;
        }
    }


}
