namespace CymeVik.Business.Services.Locator
{
    using System;
    using System.Collections.Generic;
    using CymeVik.Business.Expressions;
    using CymeVik.Business.GridSettings;
    using CymeVik.Business.Grids;
    using CymeVik.Business.Logging;
    using CymeVik.Business.Notifications;
    using CymeVik.Business.Packaging;
    using CymeVik.Business.ProjectRoles;
    using CymeVik.Business.Projects;
    using CymeVik.Business.UserNS;
    using CymeVik.Business.Portals;
    using CymeVik.Business.Subjects;
    using CymeVik.Business.VariableGroups;
    using CymeVik.Business.Variables;
    using CymeVik.Business.Reporting;
    using CymeVik.Business.PasswordNS;
    using CymeVik.Business.Notifications.Templates;
    using CymeVik.Business.Intervals;



    /// <summary>
    /// The Service Factory Interface. Tightly coupling all instances would prevent unit testing for portions of the BLL. All external BLL methods access Services using the ServiceFactory.  
    /// The ServiceFactory constructor loads a Translation Table (defined by the parent class). It maps interfaces to concrete classes.
    /// The ServiceFactory is later used to create an instance / object using inversion of control. Therefore, the calling class does not have to know which class instantiates the interface.
    /// </summary>
    public abstract class ServiceFactory
    {
        #region Private Members

        // Map of interface types to concrete types for the services.
        private readonly IDictionary<Type, Type> _mapping = new Dictionary<Type, Type>();

        // Mappings of types (key) to instances (value) to always return during testing.
        private readonly IDictionary<Type, object> _instanceMappings = new Dictionary<Type, object>();

        /// <summary>
        /// Initialize is virtual and runs in the base constructor, before derived constructors and
        /// field initialisers, so it must not rely on derived state.
        /// </summary>
        protected ServiceFactory()
        {
            Initialize();
        }

        #endregion

        #region Public Methods

        public void Reset()
        {
            ClearMapping();
            // Clearing first matters because AddMapping throws on a duplicate interface. Instances
            // added for testing are not cleared.
            Initialize();
        }

        /// <summary>
        /// Unlike AddMapping, this replaces an existing mapping and does not check that the
        /// concrete type implements the interface; a bad pair fails only at the cast in
        /// CreateInstance.
        /// </summary>
        public void Set<TInterface, TConcrete>()
        {
            var type = typeof(TInterface);
            if (_mapping.ContainsKey(type))
            {
                _mapping.Remove(type);
            }

            _mapping.Add(type, typeof(TConcrete));
        }

        #endregion

        #region Protected Methods

        protected void AddMapping<TInterface, TConcrete>() where TConcrete : TInterface
        {
            _mapping.Add(typeof(TInterface), typeof(TConcrete));
        }

        // NOTE: Use this function with caution.
        public void AddInstanceForTesting<TInterface>(object instance)
        {
            // Throws on a second instance for the same interface, and the instance then wins over
            // any type mapping on every call, sharing one object.
            _instanceMappings.Add(typeof(TInterface), instance);
        }


        /// <summary>
        /// Clears any mapping of interfaces to concrete types.
        /// </summary>
        protected void ClearMapping()
        {
            _mapping.Clear();
        }

        /// <summary>
        /// Removes the interface to concrete type mapping for the given interface.
        /// </summary>
        protected void RemoveMapping<TInterface>()
        {
            _mapping.Remove(typeof(TInterface));
        }

        #endregion

        #region Internal Methods

        protected abstract void Initialize();

        /// <summary>
        /// Test instances take precedence over type mappings. Otherwise a new object is built each
        /// call via the public parameterless constructor, and an unmapped interface throws.
        /// </summary>
        internal TInterface CreateInstance<TInterface>()
        {
            var interfaceType = typeof(TInterface);

            object instance;
            if (_instanceMappings.TryGetValue(interfaceType, out instance))
            {
                return (TInterface)instance;
            }

            Type concreteType;
            if (_mapping.TryGetValue(interfaceType, out concreteType))
            {
                return (TInterface)Activator.CreateInstance(concreteType);
            }

            throw new Exception("Service not found: " + interfaceType);
        }

        /// <summary>
        /// The Service Factory itself.
        /// </summary>
        public static ServiceFactory Instance { get; set; }

        #endregion
    }
}
