using System.Collections.Generic;
using System.Data.Linq;

namespace CymeVik.Business.Data.Core
{
    /// <summary>
    ///   Provides a caching 'lookup' for the previously used LoadOptions.
    ///   This allows a predictable set of LoadOption objects to be reused
    ///   in order to improve query execution
    /// </summary>
    public static class LoadOptionsCache
    {
        #region Private Member

        /// <summary>
        /// Callers are expected to reuse the instances stored here so the compiled query cache,
        /// which keys on load options identity, finds its entries again.
        /// </summary>
        private static readonly Dictionary<string, DataLoadOptions> _loadOptions = new Dictionary<string, DataLoadOptions>
        ();

        #endregion

        /// <summary>
        ///   Removes all the cached load options
        /// </summary>
        public static void Clear()
        {
            lock (_loadOptions)
            {
                _loadOptions.Clear();
            }
        }

        /// <summary>
        ///   Gets the count of cached load options
        /// </summary>
        public static int Count
        {
            // Read without taking the lock, so the value can be stale while another thread adds or
            // clears.
            get { return _loadOptions.Count; }
        }

        /// <summary>
        ///   Gets the load options - returns null if none are cached
        /// </summary>
        public static DataLoadOptions Get(string daoName, int level)
        {
            return GetLoadOptions(GetChildDepthKey(daoName, level));
        }

        /// <summary>
        ///   Gets the load options using a key - returns null if none are cached
        /// </summary>
        public static DataLoadOptions Get(string daoName, string loadOptionKey)
        {
            return GetLoadOptions(GetLoadOptionsKey(daoName, loadOptionKey));
        }

        /// <summary>
        ///   Adds the specified load options to the cache by key if it does not already exist
        /// </summary>
        public static DataLoadOptions Add(string daoName, int level, DataLoadOptions loadOptions)
        {
            // Level keys take the form name plus ".ChildLevel." plus level, e.g. Study and 2 give
            // "Study.ChildLevel.2".
            return Add(GetChildDepthKey(daoName, level), loadOptions);
        }

        /// <summary>
        ///   Adds the specified load options to the cache by key if it does not already exist
        /// </summary>
        public static DataLoadOptions Add(string daoName, string loadOptionsKey, DataLoadOptions loadOptions)
        {
            // Keys are name plus "." plus key, e.g. Study and Full give "Study.Full"; a named key
            // of "ChildLevel.2" would share the entry for level 2.
            return Add(GetLoadOptionsKey(daoName, loadOptionsKey), loadOptions);
        }

        #region Private Methods

        private static DataLoadOptions Add(string key, DataLoadOptions loadOptions)
        {
            lock (_loadOptions)
            {
                // The first instance stored wins; a later Add with the same key returns the cached
                // instance and drops the one passed in, so callers must use the return value.
                if (_loadOptions.ContainsKey(key))
                    return _loadOptions[key];

                _loadOptions.Add(key, loadOptions);
                return loadOptions;
            }
        }

        private static string GetLoadOptionsKey(string daoName, string loadOptionKey)
        {
            return daoName + "." + loadOptionKey;
        }

        private static string GetChildDepthKey(string daoName, int level)
        {
            return daoName + ".ChildLevel." + level;
        }

        private static DataLoadOptions GetLoadOptions(string key)
        {
            DataLoadOptions loadOptions;
            lock (_loadOptions)
            {
                // TryGetValue leaves the output null on a miss, which callers rely on to mean not
                // cached.
                _loadOptions.TryGetValue(key, out loadOptions);
            }
            return loadOptions;
        }

        #endregion
    }
}
