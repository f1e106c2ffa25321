using CymeVik.Business.Core.Data;

using System.Data.Linq;
using System.Collections.Generic;
using System.Threading;

namespace CymeVik.Business.Data.Core
{
    /// <summary>
    /// Cache of DataLoadOptions. 
    /// </summary>
    public static class LoadOptionsCache
    {
        #region Fields

        /// <summary>
        /// Keys are either "dao.key" or "dao.ChildLevel.n". A key of one form can collide with the
        /// other if a custom key is "ChildLevel.n".
        /// </summary>
        private static readonly Dictionary<string, DataLoadOptions> _loadOptions = new Dictionary<string, DataLoadOptions>();

        #endregion

        #region Properties

        /// <summary>
        /// Get the number of cached DataLoadOptions.
        /// </summary>
        public static int Count
        {
            // Read without taking the lock that Add holds.
            get { return _loadOptions.Count; }
        }

        #endregion

        #region Get Methods

        /// <summary>
        /// Get the load options for a child level.
        /// </summary>
        /// <param name="daoName">The name of the dao.</param>
        /// <param name="level">The level of children loaded for this dao (0 = just the core dao). 
        /// Must be 1 or higher.</param>
        /// <returns>The configured DataLoadOptions, or null if none exist.</returns>
        public static DataLoadOptions Get(string daoName, int level)
        {
            // For example, dao "Project" at level 2 looks up the key "Project.ChildLevel.2".
            return GetLoadOptions(GetChildDepthKey(daoName, level));
        }

        /// <summary>
        /// Get the load options.
        /// </summary>
        /// <param name="daoName">The name of the dao.</param>
        /// <param name="loadOptionKey">The key for this set of load options.</param>
        /// <returns>The configured DataLoadOptions, or null if none exist.</returns>
        public static DataLoadOptions Get(string daoName, string loadOptionKey)
        {
            return GetLoadOptions(GetLoadOptionsKey(daoName, loadOptionKey));
        }

        #endregion

        #region Add Methods

        /// <summary>
        /// Add the given load options to the cache for the given dao and child depth.
        /// </summary>
        /// <param name="daoName">The name of the dao.</param>
        /// <param name="level">The level of children loaded for this dao (0 = just the core dao). 
        /// Must be 1 or higher.</param>
        /// <param name="loadOptions">The DataLoadOptions to cache.</param>
        public static DataLoadOptions Add(string daoName, int level, DataLoadOptions loadOptions)
        {
            // Callers should use the returned instance. If another thread added one first, the
            // returned instance is not the one passed in.
            return Add(GetChildDepthKey(daoName, level), loadOptions);
        }

        /// <summary>
        /// Add the given load options to the cache for the given dao and key.
        /// </summary>
        /// <param name="daoName">The name of the dao.</param>
        /// <param name="loadOptionsKey">The key for this set of load options.</param>
        /// <param name="loadOptions">Tht DataLoadOptions to cache.</param>
        public static DataLoadOptions Add(string daoName, string loadOptionsKey, DataLoadOptions loadOptions)
        {
            return Add(GetLoadOptionsKey(daoName, loadOptionsKey), loadOptions);
        }

        /// <summary>
        /// Add the given load options. If an existing one exists at the given key, then that
        /// one will be returned.
        /// </summary>
        private static DataLoadOptions Add(string key, DataLoadOptions loadOptions)
        {
            // The lock makes the check and the insert one step, so two threads adding the same key
            // keep a single entry.
            Monitor.Enter(_loadOptions);

            try
            {
                // First writer wins: an existing entry is never replaced, even if the new options
                // differ.
                if (_loadOptions.ContainsKey(key))
                {
                    return _loadOptions[key];
                }

                _loadOptions.Add(key, loadOptions);

                return loadOptions;
            }
            finally
            {
                Monitor.Exit(_loadOptions);
            }
        }

        #endregion

        #region Private Methods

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
            // Reads take the same lock as Add, so a lookup never runs while Add is writing to the
            // dictionary. A missing key yields null.
            lock (_loadOptions)
            {
                _loadOptions.TryGetValue(key, out loadOptions);
            }

            return loadOptions;
        }

        #endregion
    }
}
