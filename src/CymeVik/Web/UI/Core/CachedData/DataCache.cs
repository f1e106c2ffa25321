/*
 * Memoizes loaded objects in one Hashtable keyed by the loader delegate, or by any object the
 * caller chooses. A loader whose result is not null therefore runs once per cache, until the cache
 * is cleared or the entry removed. Overloads that take explicit arguments call the loader with
 * those arguments. Overloads without arguments hand the loader and the shared Parameters
 * dictionary to FunctionInvoker, and they throw when Parameters is null. The mustExist overloads
 * build on the argument-free ones and turn a null result into a concurrency CymeVikException.
 */
using System;
using System.Collections;
using CymeVik.Business.Data;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Dao;
using CymeVik.Common.Core.FunctionInvoker;

namespace CymeVik.Web.UI.Core.CachedData
{
    /// <summary>
    /// This class will cache variable details so they are loaded from the database only once.
    /// It is useful, for example, in situations where first we pull something from the database, then there's
    /// custom validation, sending email, etc.
    /// </summary>
    public class DataCache
    {
        #region Fields

        /// <summary>
        /// Keys are loader delegates, strings or other objects. Delegates compare by target and
        /// method, so two delegates for the same method on the same target share one entry. The
        /// arguments passed to a loader are never part of the key.
        /// </summary>
        private readonly IDictionary _cache = new Hashtable();
        /// <summary>
        /// Read only by the argument-free GetCachedObject overloads, which pass it to
        /// FunctionInvoker.
        /// </summary>
        private IDictionary _parameters = new Hashtable();

        #endregion

        #region Methods

        /// <summary>
        /// Unlike ReplaceCachedObject, this never overwrites. A key that is already present throws,
        /// even when its stored value is null.
        /// </summary>
        public void AddCachedObject(object dataLoader, object cacheObject)
        {
            if (_cache.Contains(dataLoader))
            {
                throw new Exception("Cache already in use.");
            }
            _cache[dataLoader] = cacheObject;
        }

        /// <summary>
        /// After this, every loader runs again the first time it is requested.
        /// </summary>
        public void Clear()
        {
            _cache.Clear();
            _parameters = null;
        }

        public bool Contains(object dataLoader)
        {
            return _cache.Contains(dataLoader);
        }

        /// <summary>
        /// Casts whatever is stored under the string key. A missing key yields null, which casts
        /// cleanly for a reference type T but throws when unboxed to a value type.
        /// </summary>
        public T GetCachedObject<T>(string key)
        {
            return (T) _cache[key];
        }

        /// <summary>
        /// Get a cached object from the cache.  This method will throw an exception if the specified object does not exist.
        /// </summary>
        public TResult GetCachedObject<T1, TResult>(Function<T1, TResult> dataLoader, bool mustExist)
            where TResult : class
        {
            // Resolves to the argument-free overload below, so Parameters must be set. A null from
            // the loader raises the concurrency error only when mustExist is true; otherwise null
            // is returned.
            TResult result = GetCachedObject(dataLoader);
            if (mustExist && result == null)
            {
                const string message = "This entity no longer exists in the database";
                // The error carries the Concurrency.Generic validation key. A null result here is
                // reported as the entity having left the database.
                CymeVikError error = ErrorDefinition.General.ConcurrencyError.ToError(message);
                ValidationMessage validationMessage = new ValidationMessage(resourceKey:"Concurrency.Generic");
                throw new CymeVikException(message, error, validationMessage);
            }
            return result;
        }

        public TResult GetCachedObject<TResult>(Function<TResult> dataLoader)
        {
            // A null lookup covers both a missing key and a stored null. The loader therefore runs
            // in either case, and its result is stored under the same delegate.
            object result = _cache[dataLoader];
            if (result == null)
            {
                result = dataLoader();
                _cache[dataLoader] = result;
            }
            // The cast throws InvalidCastException if this delegate key was earlier given an
            // object of another type, for example through AddCachedObject.
            return (TResult) result;
        }

        public TResult GetCachedObject<T1, TResult>(Function<T1, TResult> dataLoader, T1 t1)
        {
            // The arguments are used only when the loader actually runs. For example, loading with
            // id 5 and then with id 7 through the same delegate returns the id-5 object both
            // times.
            object result = _cache[dataLoader];
            if (result == null)
            {
                result = dataLoader(t1);
                _cache[dataLoader] = result;
            }
            return (TResult)result;
        }

        public TResult GetCachedObject<T1, T2, TResult>(Function<T1, T2, TResult> dataLoader, T1 t1, T2 t2)
        {
            object result = _cache[dataLoader];
            if (result == null)
            {
                // Same lookup-then-load steps as the one-argument overload, with two arguments.
                // Only the delegate decides the entry.
                result = dataLoader(t1, t2);
                _cache[dataLoader] = result;
            }
            return (TResult)result;
        }

        public TResult GetCachedObject<T1, T2, T3, TResult>(Function<T1, T2, T3, TResult> dataLoader, T1 t1, T2 t2, T3 t3)
        {
            object result = _cache[dataLoader];
            if (result == null)
            {
                result = dataLoader(t1, t2, t3);
                _cache[dataLoader] = result;
            }
            return (TResult)result;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, TResult>(Function<T1, T2, T3, T4, TResult> dataLoader, T1 t1, T2 t2, T3 t3, T4 t4)
        {
            object result = _cache[dataLoader];
            if (result == null)
            {
                result = dataLoader(t1, t2, t3, t4);
                _cache[dataLoader] = result;
            }
            return (TResult)result;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, T5, TResult>(Function<T1, T2, T3, T4, T5, TResult> dataLoader, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5)
        {
            object result = _cache[dataLoader];
            if (result == null)
            {
                // With five arguments the rule still holds: changing any argument without changing
                // the delegate returns the cached value.
                result = dataLoader(t1, t2, t3, t4, t5);
                _cache[dataLoader] = result;
            }
            return (TResult)result;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, T5, T6, TResult>(Function<T1, T2, T3, T4, T5, T6, TResult> dataLoader, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6)
        {
            object result = _cache[dataLoader];
            if (result == null)
            {
                result = dataLoader(t1, t2, t3, t4, t5, t6);
                _cache[dataLoader] = result;
            }
            return (TResult)result;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, T5, T6, T7, TResult>(Function<T1, T2, T3, T4, T5, T6, T7, TResult> dataLoader, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, T7 t7)
        {
            object result = _cache[dataLoader];
            if (result == null)
            {
                // The widest explicit-argument form. Its caching behaves exactly like the
                // one-argument overload.
                result = dataLoader(t1, t2, t3, t4, t5, t6, t7);
                _cache[dataLoader] = result;
            }
            return (TResult)result;
        }

        /// <summary>
        /// Argument-free form: the caller supplies no loader arguments, and FunctionInvoker works
        /// from the Parameters dictionary. Parameters is checked before the cache lookup, so a null
        /// Parameters throws even when the value is already cached.
        /// </summary>
        public TResult GetCachedObject<T1, TResult>(Function<T1, TResult> dataLoader)
        {
            if (_parameters == null)
            {
                throw new Exception("You forgot to set the Parameters on the DataCache.");
            }
            object result = _cache[dataLoader];
            if (result == null)
            {
                // The Parameters dictionary is passed as it stands. Whatever FunctionInvoker
                // returns is cached like any other loader result, including a null, which leads to
                // another call next time.
                result = FunctionInvoker.InvokeFunction(dataLoader, _parameters);
                _cache[dataLoader] = result;
            }
            return (TResult) result;
        }

        public TResult GetCachedObject<T1, T2, TResult>(Function<T1, T2, TResult> dataLoader, bool mustExist)
            where TResult : class
        {
            // Dispatches to the two-type-argument, argument-free overload below, so the Parameters
            // check applies here too.
            TResult result = GetCachedObject(dataLoader);
            if (mustExist && result == null)
            {
                const string message = "This entity no longer exists in the database";
                CymeVikError error = ErrorDefinition.General.ConcurrencyError.ToError(message);
                ValidationMessage validationMessage = new ValidationMessage(resourceKey: "Concurrency.Generic");
                throw new CymeVikException(message, error, validationMessage);
            }
            return result;
        }

        public TResult GetCachedObject<T1, T2, TResult>(Function<T1, T2, TResult> dataLoader)
        {
            if (_parameters == null)
            {
                throw new Exception("You forgot to set the Parameters on the DataCache.");
            }
            object result = _cache[dataLoader];
            if (result == null)
            {
                // Two-type-argument loaders get their values from Parameters through
                // FunctionInvoker, exactly as in the one-argument case.
                result = FunctionInvoker.InvokeFunction(dataLoader, _parameters);
                _cache[dataLoader] = result;
            }
            return (TResult) result;
        }

        public TResult GetCachedObject<T1, T2, T3, TResult>(Function<T1, T2, T3, TResult> dataLoader, bool mustExist)
            where TResult : class
        {
            // Same null check as the other mustExist overloads, on top of the three-type-argument,
            // argument-free load.
            TResult result = GetCachedObject(dataLoader);
            if (mustExist && result == null)
            {
                const string message = "This entity no longer exists in the database";
                CymeVikError error = ErrorDefinition.General.ConcurrencyError.ToError(message);
                ValidationMessage validationMessage = new ValidationMessage(resourceKey:"Concurrency.Generic");
                throw new CymeVikException(message, error, validationMessage);
            }
            return result;
        }

        public TResult GetCachedObject<T1, T2, T3, TResult>(Function<T1, T2, T3, TResult> dataLoader)
        {
            if (_parameters == null)
            {
                throw new Exception("You forgot to set the Parameters on the DataCache.");
            }
            object result = _cache[dataLoader];
            if (result == null)
            {
                result = FunctionInvoker.InvokeFunction(dataLoader, _parameters);
                _cache[dataLoader] = result;
            }
            return (TResult) result;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, TResult>(Function<T1, T2, T3, T4, TResult> dataLoader, bool mustExist)
            where TResult : class
        {
            // Reuses the four-type-argument, argument-free overload, so both the Parameters check
            // and the cache come before the null test.
            TResult result = GetCachedObject(dataLoader);
            if (mustExist && result == null)
            {
                const string message = "This entity no longer exists in the database";
                CymeVikError error = ErrorDefinition.General.ConcurrencyError.ToError(message);
                ValidationMessage validationMessage = new ValidationMessage(resourceKey:"Concurrency.Generic");
                throw new CymeVikException(message, error, validationMessage);
            }
            return result;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, TResult>(Function<T1, T2, T3, T4, TResult> dataLoader)
        {
            if (_parameters == null)
            {
                throw new Exception("You forgot to set the Parameters on the DataCache.");
            }
            object result = _cache[dataLoader];
            if (result == null)
            {
                result = FunctionInvoker.InvokeFunction(dataLoader, _parameters);
                _cache[dataLoader] = result;
            }
            return (TResult) result;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, T5, TResult>(Function<T1, T2, T3, T4, T5, TResult> dataLoader, bool mustExist)
            where TResult : class
        {
            // Five-type-argument variant of the mustExist check. The concurrency error is thrown
            // only after the loader has run, or the cache has been read, and produced null.
            TResult result = GetCachedObject(dataLoader);
            if (mustExist && result == null)
            {
                const string message = "This entity no longer exists in the database";
                CymeVikError error = ErrorDefinition.General.ConcurrencyError.ToError(message);
                ValidationMessage validationMessage = new ValidationMessage(resourceKey:"Concurrency.Generic");
                throw new CymeVikException(message, error, validationMessage);
            }
            return result;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, T5, TResult>(Function<T1, T2, T3, T4, T5, TResult> dataLoader)
        {
            if (_parameters == null)
            {
                throw new Exception("You forgot to set the Parameters on the DataCache.");
            }
            object result = _cache[dataLoader];
            if (result == null)
            {
                result = FunctionInvoker.InvokeFunction(dataLoader, _parameters);
                _cache[dataLoader] = result;
            }
            return (TResult) result;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, T5, T6, TResult>(Function<T1, T2, T3, T4, T5, T6, TResult> dataLoader, bool mustExist)
            where TResult : class
        {
            // Six-type-argument variant. A stored null is reloaded through FunctionInvoker before
            // the null test runs.
            TResult result = GetCachedObject(dataLoader);
            if (mustExist && result == null)
            {
                const string message = "This entity no longer exists in the database";
                CymeVikError error = ErrorDefinition.General.ConcurrencyError.ToError(message);
                ValidationMessage validationMessage = new ValidationMessage(resourceKey:"Concurrency.Generic");
                throw new CymeVikException(message, error, validationMessage);
            }
            return result;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, T5, T6, TResult>(Function<T1, T2, T3, T4, T5, T6, TResult> dataLoader)
        {
            if (_parameters == null)
            {
                throw new Exception("You forgot to set the Parameters on the DataCache.");
            }
            object result = _cache[dataLoader];
            if (result == null)
            {
                result = FunctionInvoker.InvokeFunction(dataLoader, _parameters);
                _cache[dataLoader] = result;
            }
            return (TResult) result;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, T5, T6, T7, TResult>(Function<T1, T2, T3, T4, T5, T6, T7, TResult> dataLoader, bool mustExist)
            where TResult : class
        {
            // Seven-type-argument variant, the widest form. mustExist set to false simply passes a
            // null result through.
            TResult result = GetCachedObject(dataLoader);
            if (mustExist && result == null)
            {
                const string message = "This entity no longer exists in the database";
                CymeVikError error = ErrorDefinition.General.ConcurrencyError.ToError(message);
                ValidationMessage validationMessage = new ValidationMessage(resourceKey:"Concurrency.Generic");
                throw new CymeVikException(message, error, validationMessage);
            }
            return result;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, T5, T6, T7, TResult>(Function<T1, T2, T3, T4, T5, T6, T7, TResult> dataLoader)
        {
            if (_parameters == null)
            {
                throw new Exception("You forgot to set the Parameters on the DataCache.");
            }
            object result = _cache[dataLoader];
            if (result == null)
            {
                // Like the other argument-free overloads, the loader receives no values from this
                // call, only through Parameters.
                result = FunctionInvoker.InvokeFunction(dataLoader, _parameters);
                _cache[dataLoader] = result;
            }
            return (TResult) result;
        }

        /// <summary>
        /// Removing the entry lets the loader run again on its next GetCachedObject call. A key
        /// that is not present is ignored by Hashtable.Remove.
        /// </summary>
        public void Remove(object dataLoader)
        {
            _cache.Remove(dataLoader);
        }

        public void ReplaceCachedObject(object dataLoader, object cacheObject)
        {
            // Adds or overwrites without the duplicate check in AddCachedObject, for example to
            // store a reloaded object under the same loader.
            _cache[dataLoader] = cacheObject;
        }

        /// <summary>
        /// Untyped lookup for code in this assembly. A missing key returns null rather than
        /// throwing.
        /// </summary>
        internal object GetCachedObject(object key)
        {
            return _cache[key];
        }

        #endregion

        #region "Properties"

        /// <summary>
        /// The parameters passed to the data loaders by the GetCachedObject() overloads that take no explicit arguments.
        /// Clear() sets them to null, so after clearing they have to be set again before those overloads are used.
        /// </summary>
        public IDictionary Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }

        #endregion
    }
}
