namespace CymeVik.Web.App._mvc.Services
{
    /// <summary>
    /// Lets Repository&lt;T&gt; resolve instances without knowing how they were registered.
    /// </summary>
    public interface IRepositoryFactory
    {
        #region Methods (1) 

        // Public Methods (1) 

        /// <summary>
        /// Get a concrete class instance that implements the passed interface.
        /// </summary>
        TInterface Get<TInterface>();

        #endregion Methods 
    }
}
