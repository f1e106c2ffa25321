using System;
using System.Data.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.Threading;

namespace CymeVik.Business.Data.Core
{
    /// <summary>
    /// A factory class which helps with the compilation and caching of compiled queries
    /// </summary>
    public static class CompiledQueryFactory
    {  
        #region Members

        /// <summary>
        ///A collection of the expressions to be compiled, with a
        ///dictionary of <c>DataLoadOptions</c>s for each expression
        /// </summary>
        private static readonly IDictionary Expressions = new Hashtable();

        /// <summary>
        /// Locking object for thread safe access
        /// </summary>
        private static readonly ReaderWriterLockSlim Lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        #endregion

        #region Public Methods

        /// <summary>
        /// Remove all of the compiled queries
        /// </summary>
        public static void Clear()
        {
            // The write lock keeps readers from walking the tables while they are emptied; queries
            // already handed out keep working, and only later calls recompile.
            Lock.EnterWriteLock();
            try
            {
                Expressions.Clear();
            }
            finally
            {
                Lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Determines whether a query matching the expression AND load options 
        /// has been executed and therefore is compiled
        /// </summary>
        /// <typeparam name="TContext">TContext must be a class that inherits from <c>DataContext</c></typeparam>
        /// <typeparam name="TResult">TRESULT can ba anything supported by Linq to SQL</typeparam>
        /// <param name="loadOptions">The load options (e.g. LoadWith) used by the search context</param>
        /// <param name="expression">A predefined expression which will be used to create the compiled query</param>
        /// <returns></returns>
        public static bool IsCompiled<TContext, TResult>(
            DataLoadOptions loadOptions,
            Expression<Func<TContext, TResult>> expression)
            where TContext : DataContext
        {
            // Only checks the cache and never compiles; a false result means Get would compile on
            // its next call for this exact expression instance and load options.
            return (GetCompiledQueryWithReadLock(expression, loadOptions) != null);
        }

        /// <summary>
        /// Determines whether a query matching the expression AND load options 
        /// has been executed and therefore is compiled
        /// </summary>
        /// <typeparam name="TContext">TContext must be a class that inherits from <c>DataContext</c></typeparam>
        /// <typeparam name="T1">A generic type</typeparam>
        /// <typeparam name="TResult">TRESULT can ba anything supported by Linq to SQL</typeparam>
        /// <param name="loadOptions">The load options (e.g. LoadWith) used by the search context</param>
        /// <param name="expression">A predefined expression which will be used to create the compiled query</param>
        /// <returns></returns>
        public static bool IsCompiled<TContext, T1, TResult>(
            DataLoadOptions loadOptions,
            Expression<Func<TContext, T1, TResult>> expression)
            where TContext : DataContext
        {
            // Lookup is by expression instance, so an equal but separately built expression tree
            // counts as not compiled.
            return (GetCompiledQueryWithReadLock(expression, loadOptions) != null);
        }

        /// <summary>
        /// Determines whether a query matching the expression AND load options 
        /// has been executed and therefore is compiled
        /// </summary>
        /// <typeparam name="TContext">TContext must be a class that inherits from <c>DataContext</c></typeparam>
        /// <typeparam name="T1">A generic type</typeparam>
        /// <typeparam name="T2">A generic type</typeparam>
        /// <typeparam name="TResult">TRESULT can ba anything supported by Linq to SQL</typeparam>
        /// <param name="loadOptions">The load options (e.g. LoadWith) used by the search context</param>
        /// <param name="expression">A predefined expression which will be used to create the compiled query</param>
        /// <returns></returns>
        public static bool IsCompiled<TContext, T1, T2, TResult>(
            DataLoadOptions loadOptions,
            Expression<Func<TContext, T1, T2, TResult>> expression)
            where TContext : DataContext
        {
            // Same cache lookup as the other overloads; the number of generic arguments does not
            // change the key.
            return (GetCompiledQueryWithReadLock(expression, loadOptions) != null);
        }

        /// <summary>
        /// Determines whether a query matching the expression AND load options 
        /// has been executed and therefore is compiled
        /// </summary>
        /// <typeparam name="TContext">TContext must be a class that inherits from <c>DataContext</c></typeparam>
        /// <typeparam name="T1">A generic type</typeparam>
        /// <typeparam name="T2">A generic type</typeparam>
        /// <typeparam name="T3">A generic type</typeparam>
        /// <typeparam name="TResult">TRESULT can ba anything supported by Linq to SQL</typeparam>
        /// <param name="loadOptions">The load options (e.g. LoadWith) used by the search context</param>
        /// <param name="expression">A predefined expression which will be used to create the compiled query</param>
        /// <returns></returns>
        public static bool IsCompiled<TContext, T1, T2, T3, TResult>(
            DataLoadOptions loadOptions,
            Expression<Func<TContext, T1, T2, T3, TResult>> expression)
            where TContext : DataContext
        {
            // Same cache lookup as the other overloads; the number of generic arguments does not
            // change the key.
            return (GetCompiledQueryWithReadLock(expression, loadOptions) != null);
        }

        /// <summary>
        /// Gets the compiled query which will be either retrieved from cache, or compiled and added to the cache
        /// along with the <c>DataLoadOptions</c> specified
        /// </summary>
        /// <typeparam name="TContext">TContext must be a class that inherits from <c>DataContext</c></typeparam>
        /// <typeparam name="TResult">TRESULT can ba anything supported by Linq to SQL</typeparam>
        /// <param name="loadOptions">The load options (e.g. LoadWith) used by the search context</param>
        /// <param name="expression">A predefined expression which will be used to create the compiled query</param>
        /// <returns></returns>
        public static Func<TContext, TResult> Get<TContext, TResult>(
            DataLoadOptions loadOptions,
            Expression<Func<TContext, TResult>> expression)
            where TContext : DataContext
        {
            // The read lock is taken first so that concurrent callers for an already compiled
            // query only share a read lock and never wait on each other; the write lock is needed
            // only on a miss.
            Func<TContext, TResult> compiledQuery =
                (Func<TContext, TResult>) GetCompiledQueryWithReadLock(expression, loadOptions);
            if (compiledQuery == null)
            {
                // The write lock allows recursion, so calling the read-locked helpers from inside
                // it would not deadlock, but the NoLock helpers are used here to avoid
                // re-entering.
                Lock.EnterWriteLock();
                try
                {
                    // Checked again under the write lock because another thread may have compiled
                    // and stored the same query between releasing the read lock and entering the
                    // write lock; without this second look the query would be compiled twice and
                    // the first entry overwritten.
                    compiledQuery = (Func<TContext, TResult>) GetCompiledQueryNoLock(expression, loadOptions);
                    if (compiledQuery == null)
                    {
                        // Compilation happens while the write lock is held, so all other readers
                        // and writers wait until it finishes; if it throws, nothing is stored and
                        // the finally block still releases the lock.
                        compiledQuery = CompiledQuery.Compile(expression);
                        // The cache is two levels deep: expression instance to a table keyed by
                        // load options, so the same expression used with two different load
                        // options yields two separate compiled queries.
                        AddCompiledQueryDictionaryNoLock(expression)[GetLoadOptionsKey(loadOptions)] = compiledQuery;
                    }
                }
                finally
                {
                    Lock.ExitWriteLock();
                }
            }
            return compiledQuery;
        }

        /// <summary>
        /// Gets the compiled query which will be either retrieved from cache, or compiled and added to the cache
        /// along with the <c>DataLoadOptions</c> specified
        /// </summary>
        /// <typeparam name="TContext">TContext must be a class that inherits from <c>DataContext</c></typeparam>
        /// <typeparam name="T1">A generic type</typeparam>
        /// <typeparam name="TResult">TRESULT can ba anything supported by Linq to SQL</typeparam>
        /// <param name="loadOptions">The load options (e.g. LoadWith) used by the search context</param>
        /// <param name="expression">A predefined expression which will be used to create the compiled query</param>
        /// <returns></returns>
        public static Func<TContext, T1, TResult> Get<TContext, T1, TResult>(
            DataLoadOptions loadOptions,
            Expression<Func<TContext, T1, TResult>> expression)
            where TContext : DataContext
        {
            // Same double-checked pattern as the parameterless overload: read lock first, then
            // recheck under the write lock before compiling.
            Func<TContext, T1, TResult> compiledQuery =
                (Func<TContext, T1, TResult>) GetCompiledQueryWithReadLock(expression, loadOptions);
            if (compiledQuery == null)
            {
                Lock.EnterWriteLock();
                try
                {
                    compiledQuery = (Func<TContext, T1, TResult>) GetCompiledQueryNoLock(expression, loadOptions);
                    if (compiledQuery == null)
                    {
                        compiledQuery = CompiledQuery.Compile(expression);
                        AddCompiledQueryDictionaryNoLock(expression)[GetLoadOptionsKey(loadOptions)] = compiledQuery;
                    }
                }
                finally
                {
                    Lock.ExitWriteLock();
                }
            }
            return compiledQuery;
        }

        /// <summary>
        /// Gets the compiled query which will be either retrieved from cache, or compiled and added to the cache
        /// along with the <c>DataLoadOptions</c> specified
        /// </summary>
        /// <typeparam name="TContext">TContext must be a class that inherits from <c>DataContext</c></typeparam>
        /// <typeparam name="T1">A generic type</typeparam>
        /// <typeparam name="T2">A generic type</typeparam>
        /// <typeparam name="TResult">TRESULT can ba anything supported by Linq to SQL</typeparam>
        /// <param name="loadOptions">The load options (e.g. LoadWith) used by the search context</param>
        /// <param name="expression">A predefined expression which will be used to create the compiled query</param>
        /// <returns></returns>
        public static Func<TContext, T1, T2, TResult> Get<TContext, T1, T2, TResult>(
            DataLoadOptions loadOptions,
            Expression<Func<TContext, T1, T2, TResult>> expression)
            where TContext : DataContext
        {
            // Same double-checked pattern as the parameterless overload: read lock first, then
            // recheck under the write lock before compiling.
            Func<TContext, T1, T2, TResult> compiledQuery =
                (Func<TContext, T1, T2, TResult>) GetCompiledQueryWithReadLock(expression, loadOptions);
            if (compiledQuery == null)
            {
                Lock.EnterWriteLock();
                try
                {
                    compiledQuery = (Func<TContext, T1, T2, TResult>) GetCompiledQueryNoLock(expression, loadOptions);
                    if (compiledQuery == null)
                    {
                        compiledQuery = CompiledQuery.Compile(expression);
                        AddCompiledQueryDictionaryNoLock(expression)[GetLoadOptionsKey(loadOptions)] = compiledQuery;
                    }
                }
                finally
                {
                    Lock.ExitWriteLock();
                }
            }
            return compiledQuery;
        }

        /// <summary>
        /// Gets the compiled query which will be either retrieved from cache, or compiled and added to the cache
        /// along with the <c>DataLoadOptions</c> specified
        /// </summary>
        /// <typeparam name="TContext">TContext must be a class that inherits from <c>DataContext</c></typeparam>
        /// <typeparam name="T1">A generic type</typeparam>
        /// <typeparam name="T2">A generic type</typeparam>
        /// <typeparam name="T3">A generic type</typeparam>
        /// <typeparam name="TResult">TRESULT can ba anything supported by Linq to SQL</typeparam>
        /// <param name="loadOptions">The load options (e.g. LoadWith) used by the search context</param>
        /// <param name="expression">A predefined expression which will be used to create the compiled query</param>
        /// <returns></returns>
        public static Func<TContext, T1, T2, T3, TResult> Get<TContext, T1, T2, T3, TResult>(
            DataLoadOptions loadOptions,
            Expression<Func<TContext, T1, T2, T3, TResult>> expression)
            where TContext : DataContext
        {
            // Same double-checked pattern as the parameterless overload: read lock first, then
            // recheck under the write lock before compiling.
            Func<TContext, T1, T2, T3, TResult> compiledQuery =
                (Func<TContext, T1, T2, T3, TResult>) GetCompiledQueryWithReadLock(expression, loadOptions);
            if (compiledQuery == null)
            {
                Lock.EnterWriteLock();
                try
                {
                    compiledQuery =
                        (Func<TContext, T1, T2, T3, TResult>) GetCompiledQueryNoLock(expression, loadOptions);
                    if (compiledQuery == null)
                    {
                        compiledQuery = CompiledQuery.Compile(expression);
                        AddCompiledQueryDictionaryNoLock(expression)[GetLoadOptionsKey(loadOptions)] = compiledQuery;
                    }
                }
                finally
                {
                    Lock.ExitWriteLock();
                }
            }
            return compiledQuery;
        }

        /// <summary>
        /// Gets the compiled query which will be either retrieved from cache, or compiled and added to the cache
        /// along with the <c>DataLoadOptions</c> specified
        /// </summary>
        /// <typeparam name="TContext">TContext must be a class that inherits from <c>DataContext</c></typeparam>
        /// <typeparam name="T1">A generic type</typeparam>
        /// <typeparam name="T2">A generic type</typeparam>
        /// <typeparam name="T3">A generic type</typeparam>
        /// <typeparam name="T4">A generic type</typeparam>
        /// <typeparam name="TResult">TRESULT can ba anything supported by Linq to SQL</typeparam>
        /// <param name="loadOptions">The load options (e.g. LoadWith) used by the search context</param>
        /// <param name="expression">A predefined expression which will be used to create the compiled query</param>
        /// <returns></returns>
        public static Func<TContext, T1, T2, T3, T4, TResult> Get<TContext, T1, T2, T3, T4, TResult>(
            DataLoadOptions loadOptions,
            Expression<Func<TContext, T1, T2, T3, T4, TResult>> expression)
            where TContext : DataContext
        {
            // Same double-checked pattern as the parameterless overload: read lock first, then
            // recheck under the write lock before compiling.
            Func<TContext, T1, T2, T3, T4, TResult> compiledQuery =
                (Func<TContext, T1, T2, T3, T4, TResult>) GetCompiledQueryWithReadLock(expression, loadOptions);
            if (compiledQuery == null)
            {
                Lock.EnterWriteLock();
                try
                {
                    compiledQuery =
                        (Func<TContext, T1, T2, T3, T4, TResult>) GetCompiledQueryNoLock(expression, loadOptions);
                    if (compiledQuery == null)
                    {
                        compiledQuery = CompiledQuery.Compile(expression);
                        AddCompiledQueryDictionaryNoLock(expression)[GetLoadOptionsKey(loadOptions)] = compiledQuery;
                    }
                }
                finally
                {
                    Lock.ExitWriteLock();
                }
            }
            return compiledQuery;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the number of compiled queries across all expressions and load options
        /// </summary>
        private static int Count()
        {
            int count = 0;
            Lock.EnterReadLock();
            try
            {
                // Sums the inner tables, so one expression cached with three different load
                // options counts as 3.
                foreach (IDictionary loadOptions in Expressions.Values)
                {
                    count += loadOptions.Count;
                }
            }
            finally
            {
                Lock.ExitReadLock();
            }
            return count;
        }

        /// <summary>
        /// Get a compiled query from the cache with a read lock
        /// </summary>
        private static object GetCompiledQueryWithReadLock(object expression, DataLoadOptions loadOptions)
        {
            Lock.EnterReadLock();
            try
            {
                return GetCompiledQueryNoLock(expression, loadOptions);
            }
            finally
            {
                Lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Get a compiled query from the query cache without a locking. 
        /// </summary>
        private static object GetCompiledQueryNoLock(object expression, DataLoadOptions loadOptions)
        {
            // Hashtable compares keys with Equals, and expression trees do not override it, so the
            // key is the expression object's identity; callers must reuse the same expression
            // instance to get cache hits.
            var loadOptionsDictionary = (IDictionary) Expressions[expression];
            if (loadOptionsDictionary == null) return null; // no compiled queries for this expresion
            // An absent entry in a Hashtable indexer returns null rather than throwing, which is
            // what the callers treat as not yet compiled.
            return loadOptionsDictionary[GetLoadOptionsKey(loadOptions)];
        }

        /// <summary>
        /// Add a dictionary to the query lookup seeded with the current 
        /// expression if it is not already contained.
        /// </summary>
        private static IDictionary AddCompiledQueryDictionaryNoLock(object expression)
        {
            var loadOptionsDictionary = (IDictionary) Expressions[expression];
            if (loadOptionsDictionary == null)
            {
                loadOptionsDictionary = new Hashtable();
                // Called only under the write lock, so no other thread can have added the same key
                // between the lookup and this Add.
                Expressions.Add(expression, loadOptionsDictionary);
            }
            return loadOptionsDictionary;
        }

        /// <summary>
        /// Builds a key based on Load options which can be stored in the dictionary
        /// </summary>
        private static object GetLoadOptionsKey(DataLoadOptions loadOptions)
        {
            object key = loadOptions;
            // A Hashtable cannot take a null key, so a null load options is mapped to a fixed
            // string so that queries without load options are cached too; real load options are
            // keyed by instance identity.
            if (loadOptions == null) key = "null";

            return key;
        }

        #endregion
    }
}
