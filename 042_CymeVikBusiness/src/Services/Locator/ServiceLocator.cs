/*
 * Provides a static registry of one service object per interface type. The static
 * ServiceLocator.Instance must be assigned before ServiceLocator<T>.Instance is read, because the
 * generic property calls Get on it. Subclasses fill the map through the protected mapping methods.
 */
using System;
using System.Collections.Generic;

namespace CymeVik.Business.Services.Locator {
	public class ServiceLocator<T> {
		public static T Instance {
			get { return GetServiceLocator().Get<T>(); }
		}
		private static IServiceLocator GetServiceLocator() {
			return ServiceLocator.Instance;
		}
	}

	public class ServiceLocator : IServiceLocator {
		public static IServiceLocator Instance { get; set; }

		public TInterface Get<TInterface>() {
			var key = typeof(TInterface);

			if (!_map.ContainsKey(key)) {
				// An unregistered interface type throws rather than returning null.
				throw new Exception("Service not found: " + key);
			}

			return (TInterface)_map[key];
		}

		protected void AddMapping<TInterface, TConcreate>() where TConcreate : TInterface {
			// Activator.CreateInstance requires TConcreate to have a public parameterless
			// constructor. The one object created here is returned by every later Get for
			// TInterface.
			var concrete = Activator.CreateInstance<TConcreate>();
			// Dictionary.Add throws ArgumentException if TInterface is already mapped; call
			// RemoveMapping first to replace a service.
			_map.Add(typeof(TInterface), concrete);
		}

		protected void ClearMapping() {
			_map.Clear();
		}

		protected void RemoveMapping<TInterface>() {
			_map.Remove(typeof(TInterface));
		}

		private readonly IDictionary<Type, object> _map = new Dictionary<Type, object>();
	}
}
