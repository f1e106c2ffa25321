/*
 * Holds objects for reuse, keyed mostly by the loader delegates that produce them. The
 * GetCachedObject overloads for loaders of one to seven arguments look the loader up in a
 * Hashtable. On a miss they run it through FunctionInvoker.InvokeFunction with the shared
 * Parameters dictionary and store what it returns. The overloads taking mustExist wrap that lookup
 * and turn a null result into a CymeVikException. Parameters must be set before any loader-based
 * lookup, and Clear resets it to null, so it has to be set again afterwards.
 */
using System;
using System.Collections;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Web.UI.Core.CachedData
{
    public class DataCache
    {
        /// <summary>
        /// Keys are usually loader delegates. Delegate equality compares target and method, so two
        /// delegate instances for the same method on the same object share one entry.
        /// </summary>
        private readonly IDictionary _cache = new Hashtable();
        /// <summary>
        /// Passed whole to every loader call. The cache key is the loader alone, so changing these
        /// values does not refresh a result already stored for that loader.
        /// </summary>
        private IDictionary _parameters = new Hashtable();

        public IDictionary Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }

        /// <summary>
        /// Fails if the key is already present, unlike ReplaceCachedObject, which overwrites
        /// without checking.
        /// </summary>
        public void AddCachedObject(object dataLoader, object cacheObject)
        {
            if (_cache.Contains(dataLoader))
            {
                throw new Exception("Cache already in use.");
            }

            _cache[dataLoader] = cacheObject;
        }

        public void Clear()
        {
            _cache.Clear();
            // Dropping the parameters as well means every loader-based lookup throws until
            // Parameters is assigned again.
            _parameters = null;
        }

        public bool Contains(object dataLoader)
        {
            return _cache.Contains(dataLoader);
        }

        public void Remove(object dataLoader)
        {
            _cache.Remove(dataLoader);
        }

        public void ReplaceCachedObject(object dataLoader, object cacheObject)
        {
            _cache[dataLoader] = cacheObject;
        }

        /// <summary>
        /// Only finds entries stored under a string key through AddCachedObject or
        /// ReplaceCachedObject; a missing key gives null, which cannot be cast to a value type T.
        /// </summary>
        public T GetCachedObject<T>(string key)
        {
            return (T) _cache[key];
        }

        /// <summary>
        /// Resolves to the same-arity overload without mustExist, so the value is loaded or taken
        /// from the cache first, and only then checked.
        /// </summary>
        public TResult GetCachedObject<T1, TResult>(FunctionInvoker.Function<T1, TResult> dataLoader, bool mustExist)
            where TResult : class
        {
            TResult rc = GetCachedObject(dataLoader);

            // A null result with mustExist set is reported as a concurrency problem under the
            // "Concurrency.Generic" message key; with mustExist false the null is returned as is.
            if (mustExist && rc == null)
            {
                var msg = new ValidationMessage("Concurrency.Generic");
                throw new CymeVikException("This entity no longer exists in the database", msg);
            }

            return rc;
        }

        /// <summary>
        /// Shared pattern for all loader overloads: check Parameters, look up by delegate, invoke
        /// and store on a miss, then cast.
        /// </summary>
        public TResult GetCachedObject<TResult>(FunctionInvoker.Function<TResult> dataLoader)
        {
            if (_parameters == null)
            {
                throw new Exception("You forgot to set the Parameters on the DataCache.");
            }

            // The Hashtable indexer yields null for a missing key, so a miss and a stored null
            // look the same.
            object cacheResult = _cache[dataLoader];

            if (cacheResult == null)
            {
                // Because a null result is stored as null, a loader that returns null is invoked
                // again on every later lookup.
                cacheResult = FunctionInvoker.InvokeFunction(dataLoader, _parameters);
                _cache[dataLoader] = cacheResult;
            }

            return (TResult) cacheResult;
        }

        /// <summary>
        /// Same load-and-store steps as the zero-argument loader form, for one-argument loaders.
        /// </summary>
        public TResult GetCachedObject<T1, TResult>(FunctionInvoker.Function<T1, TResult> dataLoader)
        {
            if (_parameters == null)
            {
                throw new Exception("You forgot to set the Parameters on the DataCache.");
            }

            object cacheResult = _cache[dataLoader];

            if (cacheResult == null)
            {
                cacheResult = FunctionInvoker.InvokeFunction(dataLoader, _parameters);
                _cache[dataLoader] = cacheResult;
            }

            return (TResult) cacheResult;
        }

        /// <summary>
        /// Must-exist check as in the one-argument form, here for two-argument loaders.
        /// </summary>
        public TResult GetCachedObject<T1, T2, TResult>(FunctionInvoker.Function<T1, T2, TResult> dataLoader, bool mustExist)
            where TResult : class
        {
            TResult rc = GetCachedObject(dataLoader);

            if (mustExist && rc == null)
            {
                var msg = new ValidationMessage("Concurrency.Generic");
                throw new CymeVikException("This entity no longer exists in the database", msg);
            }

            return rc;
        }

        public TResult GetCachedObject<T1, T2, TResult>(FunctionInvoker.Function<T1, T2, TResult> dataLoader)
        {
            if (_parameters == null)
            {
                throw new Exception("You forgot to set the Parameters on the DataCache.");
            }

            object cacheResult = _cache[dataLoader];

            if (cacheResult == null)
            {
                cacheResult = FunctionInvoker.InvokeFunction(dataLoader, _parameters);
                _cache[dataLoader] = cacheResult;
            }

            return (TResult) cacheResult;
        }

        /// <summary>
        /// The three- to seven-argument pairs below repeat the same two patterns: load-and-store,
        /// and the null check that throws when mustExist is true.
        /// </summary>
        public TResult GetCachedObject<T1, T2, T3, TResult>(FunctionInvoker.Function<T1, T2, T3, TResult> dataLoader, bool mustExist)
            where TResult : class
        {
            TResult rc = GetCachedObject(dataLoader);

            if (mustExist && rc == null)
            {
                var msg = new ValidationMessage("Concurrency.Generic");
                throw new CymeVikException("This entity no longer exists in the database", msg);
            }

            return rc;
        }

        public TResult GetCachedObject<T1, T2, T3, TResult>(FunctionInvoker.Function<T1, T2, T3, TResult> dataLoader)
        {
            if (_parameters == null)
            {
                throw new Exception("You forgot to set the Parameters on the DataCache.");
            }

            object cacheResult = _cache[dataLoader];

            if (cacheResult == null)
            {
                cacheResult = FunctionInvoker.InvokeFunction(dataLoader, _parameters);
                _cache[dataLoader] = cacheResult;
            }

            return (TResult) cacheResult;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, TResult>(FunctionInvoker.Function<T1, T2, T3, T4, TResult> dataLoader,
                                                                bool mustExist)
            where TResult : class
        {
            TResult rc = GetCachedObject(dataLoader);

            if (mustExist && rc == null)
            {
                var msg = new ValidationMessage("Concurrency.Generic");
                throw new CymeVikException("This entity no longer exists in the database", msg);
            }

            return rc;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, TResult>(FunctionInvoker.Function<T1, T2, T3, T4, TResult> dataLoader)
        {
            if (_parameters == null)
            {
                throw new Exception("You forgot to set the Parameters on the DataCache.");
            }

            object cacheResult = _cache[dataLoader];

            if (cacheResult == null)
            {
                cacheResult = FunctionInvoker.InvokeFunction(dataLoader, _parameters);
                _cache[dataLoader] = cacheResult;
            }

            return (TResult) cacheResult;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, T5, TResult>(FunctionInvoker.Function<T1, T2, T3, T4, T5, TResult> dataLoader,
                                                                    bool mustExist)
            where TResult : class
        {
            TResult rc = GetCachedObject(dataLoader);

            if (mustExist && rc == null)
            {
                var msg = new ValidationMessage("Concurrency.Generic");
                throw new CymeVikException("This entity no longer exists in the database", msg);
            }

            return rc;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, T5, TResult>(FunctionInvoker.Function<T1, T2, T3, T4, T5, TResult> dataLoader)
        {
            if (_parameters == null)
            {
                throw new Exception("You forgot to set the Parameters on the DataCache.");
            }

            object cacheResult = _cache[dataLoader];

            if (cacheResult == null)
            {
                cacheResult = FunctionInvoker.InvokeFunction(dataLoader, _parameters);
                _cache[dataLoader] = cacheResult;
            }

            return (TResult) cacheResult;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, T5, T6, TResult>(FunctionInvoker.Function<T1, T2, T3, T4, T5, T6, TResult> dataLoader,
            bool mustExist)
            where TResult : class
        {
            TResult rc = GetCachedObject(dataLoader);

            if (mustExist && rc == null)
            {
                var msg = new ValidationMessage("Concurrency.Generic");
                throw new CymeVikException("This entity no longer exists in the database", msg);
            }

            return rc;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, T5, T6, TResult>(FunctionInvoker.Function<T1, T2, T3, T4, T5, T6, TResult> dataLoader)
        {
            if (_parameters == null)
            {
                throw new Exception("You forgot to set the Parameters on the DataCache.");
            }

            object cacheResult = _cache[dataLoader];

            if (cacheResult == null)
            {
                cacheResult = FunctionInvoker.InvokeFunction(dataLoader, _parameters);
                _cache[dataLoader] = cacheResult;
            }

            return (TResult) cacheResult;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, T5, T6, T7, TResult>(FunctionInvoker.Function<T1, T2, T3, T4, T5, T6, T7, TResult> dataLoader,
            bool mustExist)
            where TResult : class
        {
            TResult rc = GetCachedObject(dataLoader);

            if (mustExist && rc == null)
            {
                var msg = new ValidationMessage("Concurrency.Generic");
                throw new CymeVikException("This entity no longer exists in the database", msg);
            }

            return rc;
        }

        public TResult GetCachedObject<T1, T2, T3, T4, T5, T6, T7, TResult>(FunctionInvoker.Function<T1, T2, T3, T4, T5, T6, T7, TResult> dataLoader)
        {
            if (_parameters == null)
            {
                throw new Exception("You forgot to set the Parameters on the DataCache.");
            }

            object cacheResult = _cache[dataLoader];

            if (cacheResult == null)
            {
                cacheResult = FunctionInvoker.InvokeFunction(dataLoader, _parameters);
                _cache[dataLoader] = cacheResult;
            }

            return (TResult) cacheResult;
        }

        /// <summary>
        /// Raw lookup under any key type, with no Parameters check and no loading.
        /// </summary>
        internal object GetCachedObject(object key)
        {
            return _cache[key];
        }
    }
}
