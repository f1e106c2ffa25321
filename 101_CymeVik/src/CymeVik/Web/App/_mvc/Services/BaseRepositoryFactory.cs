#region Imports

using System;
using System.Collections.Generic;

#endregion

namespace CymeVik.Web.App._mvc.Services
{
    /// <summary>
    /// Repository factory base class that knows how to initialize and return repositories.
    /// </summary>
    public class BaseRepositoryFactory : IRepositoryFactory
    {
        #region Fields (1) 

        /// <summary>
        /// Holds one instance for each interface, so every Get of the same interface returns the
        /// same shared object.
        /// </summary>
        private readonly IDictionary<Type, object> _repositoryMap = new Dictionary<Type, object>();

        #endregion Fields 

        #region Methods (4) 

        // Public Methods (4)

        /// <summary>
        /// Get the concrete class based on the interface it implements.
        /// </summary>
        public TInterface Get<TInterface>()
        {
            var interfaceType = typeof(TInterface);

            // Asking for an interface that has no mapping is an error rather than a null result.
            if (!_repositoryMap.ContainsKey(interfaceType))
            {
                throw new Exception("Repository not found: " + interfaceType);
            }

            return (TInterface)_repositoryMap[interfaceType];
        }

        /// <summary>
        /// Clear all mappings from interface to concrete class
        /// </summary>
        public void ClearMapping()
        {
            _repositoryMap.Clear();
        }

        /// <summary>
        /// Add a mapping from the interface to the concrete class.  This is used to determine
        /// what concrete class should be returned when the interface is asked for.
        /// </summary>
        public void AddMapping<TInterface, TConcreate>()
        {
            // The concrete type needs a public parameterless constructor; the instance is built
            // once, here, not on each Get.
            var concreteInstance = Activator.CreateInstance<TConcreate>();
            // Dictionary.Add throws on a duplicate key, so an interface must be removed or cleared
            // before it is mapped again.
            _repositoryMap.Add(typeof(TInterface), concreteInstance);
        }

        /// <summary>
        /// Remove the mapping of an interface to a conrete class.
        /// </summary>
        public void RemoveMapping<TInterface>()
        {
            // Removing an interface that is not mapped does nothing.
            _repositoryMap.Remove(typeof(TInterface));
        }

        #endregion Methods 
    }
}
