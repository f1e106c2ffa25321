/*
 * Provides a process-wide service locator: ServiceLocator<T>.Instance asks the static
 * ServiceFactory.Instance for a T, so a concrete factory subclass must be assigned there before
 * any lookup. The subclass registers interface-to-concrete type pairs in Initialize, which the
 * base constructor calls and Reset runs again after clearing the mappings. Each lookup checks test
 * instances first and returns the same object every time. Otherwise it builds a new object of the
 * mapped type through its parameterless constructor.
 */
using System;
using System.Collections.Generic;

namespace CymeVik.Business.Services.Locator
{
    public class ServiceLocator<T>
    {
        public static T Instance
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return ServiceFactory.Instance.CreateInstance<T>();
            }
        }
    }

    public abstract class ServiceFactory
    {
        /// <summary>
        /// Null until assigned, so reading ServiceLocator&lt;T&gt;.Instance before then throws
        /// NullReferenceException.
        /// </summary>
        public static ServiceFactory Instance { get; set; }
        private readonly IDictionary<Type, Type> _mapping = new Dictionary<Type, Type>();
        private readonly IDictionary<Type, object> _instanceMappings = new Dictionary<Type, object>();

        protected ServiceFactory()
        {
            // Runs during base construction, before the subclass constructor body, so Initialize
            // cannot rely on fields that the subclass constructor sets.
            this.Initialize();
        }

        public void Reset()
        {
            ClearMapping();
            Initialize();
        }
        protected abstract void Initialize();

        public void Set<TInterface, TConcrete>()
        {
            Type interfaceType = typeof (TInterface);
            if (_mapping.ContainsKey(interfaceType))
                _mapping.Remove(interfaceType);

            _mapping.Add(interfaceType, typeof (TConcrete));
        }

        protected void AddMapping<TInterface, TConcrete>() where TConcrete : TInterface
        {
            // Unlike Set, this throws ArgumentException when the interface is already mapped.
            _mapping.Add(typeof(TInterface), typeof(TConcrete));
        }

        public void AddInstanceForTesting<TInterface>(object instance)
        {
            _instanceMappings[typeof(TInterface)] = instance;
        }

        protected void ClearMapping()
        {
            _mapping.Clear();
        }

        protected void RemoveMapping<TInterface>()
        {
            _mapping.Remove(typeof(TInterface));
        }

        internal TInterface CreateInstance<TInterface>()
        {
            var serviceType = typeof(TInterface);

            object result;
            // Test instances are checked before the type mapping, and Reset does not clear them.
            if (_instanceMappings.TryGetValue(serviceType, out result))
            {
                return (TInterface) result;
            }
            
            if (_mapping.TryGetValue(serviceType, out var type))
            {
                return (TInterface)Activator.CreateInstance(type);
            }

            throw new Exception("Service not found: " + serviceType);
        }
    }
}
