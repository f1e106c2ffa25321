/*
 * Caches LINQ to SQL compiled query delegates in a two-level table. The outer Hashtable maps an
 * expression object to an inner Hashtable, and the inner one maps the load options (or a
 * placeholder for null) to the delegate built by CompiledQuery.Compile. The Get overloads look up
 * under a read lock first. On a miss they take the write lock, look again, and compile only if the
 * entry is still absent, so concurrent callers compile a given pair once. IsCompiled only looks,
 * and Clear empties the table under the write lock. The NoLock helpers assume the caller already
 * holds Lock.
 */
using System;
using System.Collections;
using System.Data.Linq;
using System.Linq.Expressions;
using System.Threading;

namespace CymeVik.Business.Data.Core
{
public static class CompiledQueryFactory
	{
		/// <summary>
		/// Keys are the expression objects themselves, and expression trees compare by reference. A
		/// cached delegate is therefore found only when the caller passes the same instance again,
		/// for example one kept in a static field.
		/// </summary>
		private static readonly IDictionary Expressions = new Hashtable();
		/// <summary>
		/// Guards both levels of the table: lookups share the read lock, while every insert and
		/// Clear hold the write lock.
		/// </summary>
		private static readonly ReaderWriterLockSlim Lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

		public static void Clear()
		{
			// The write lock waits for current readers to leave, so no lookup sees a half-cleared
			// table; later Get calls recompile on demand.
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
		/// Lookup only: reports whether a delegate is cached for this exact expression instance and
		/// these load options, without compiling one.
		/// </summary>
		public static bool IsCompiled<TContext, TResult>(DataLoadOptions loadOptions, Expression<Func<TContext, TResult>> expression) where TContext : DataContext
		{
			return (GetCompiledQueryWithReadLock(expression, loadOptions) != null);
		}

		public static bool IsCompiled<TContext, T1, TResult>(DataLoadOptions loadOptions, Expression<Func<TContext, T1, TResult>> expression) where TContext : DataContext
		{
			return (GetCompiledQueryWithReadLock(expression, loadOptions) != null);
		}

		public static bool IsCompiled<TContext, T1, T2, TResult>(DataLoadOptions loadOptions, Expression<Func<TContext, T1, T2, TResult>> expression) where TContext : DataContext
		{
			return (GetCompiledQueryWithReadLock(expression, loadOptions) != null);
		}

		public static bool IsCompiled<TContext, T1, T2, T3, TResult>(DataLoadOptions loadOptions, Expression<Func<TContext, T1, T2, T3, TResult>> expression) where TContext : DataContext
		{
			return (GetCompiledQueryWithReadLock(expression, loadOptions) != null);
		}

		public static Func<TContext, TResult> Get<TContext, TResult>(DataLoadOptions loadOptions, Expression<Func<TContext, TResult>> expression) where TContext : DataContext
		{
			var func = GetCompiledQueryWithReadLock(expression, loadOptions) as Func<TContext, TResult>;
			if (func == null)
			{
				Lock.EnterWriteLock();
				try
				{
					// Check again under the write lock, because another thread may have compiled
					// and stored the same query between leaving the read lock and getting the
					// write lock.
					func = GetCompiledQueryNoLock(expression, loadOptions) as Func<TContext, TResult>;
					if (func == null)
					{
						// loadOptions is not passed to Compile; it only selects the inner slot the
						// delegate is stored in.
						func = CompiledQuery.Compile(expression);
						var dic = AddCompiledQueryDictionaryNoLock(expression);
						// Example: one call with null options and one with an options object, both
						// for the same expression, compile twice and store under the keys "null"
						// and that object in the same inner table.
						dic[GetLoadOptionsKey(loadOptions)] = func;
					}
				}
				finally
				{
					Lock.ExitWriteLock();
				}
			}
			return func;
		}

		public static Func<TContext, T1, TResult> Get<TContext, T1, TResult>(DataLoadOptions loadOptions, Expression<Func<TContext, T1, TResult>> expression) where TContext : DataContext
		{
			var func = GetCompiledQueryWithReadLock(expression, loadOptions) as Func<TContext, T1, TResult>;
			if (func == null)
			{
				Lock.EnterWriteLock();
				try
				{
					func = GetCompiledQueryNoLock(expression, loadOptions) as Func<TContext, T1, TResult>;
					if (func == null)
					{
						func = CompiledQuery.Compile(expression);
						var dic = AddCompiledQueryDictionaryNoLock(expression);
						dic[GetLoadOptionsKey(loadOptions)] = func;
					}
				}
				finally
				{
					Lock.ExitWriteLock();
				}
			}
			return func;
		}

		public static Func<TContext, T1, T2, TResult> Get<TContext, T1, T2, TResult>(DataLoadOptions loadOptions, Expression<Func<TContext, T1, T2, TResult>> expression) where TContext : DataContext
		{
			var func = GetCompiledQueryWithReadLock(expression, loadOptions) as Func<TContext, T1, T2, TResult>;
			if (func == null)
			{
				Lock.EnterWriteLock();
				try
				{
					func = GetCompiledQueryNoLock(expression, loadOptions) as Func<TContext, T1, T2, TResult>;
					if (func == null)
					{
						func = CompiledQuery.Compile(expression);
						var dic = AddCompiledQueryDictionaryNoLock(expression);
						dic[GetLoadOptionsKey(loadOptions)] = func;
					}
				}
				finally
				{
					Lock.ExitWriteLock();
				}
			}
			return func;
		}

		public static Func<TContext, T1, T2, T3, TResult> Get<TContext, T1, T2, T3, TResult>(DataLoadOptions loadOptions, Expression<Func<TContext, T1, T2, T3, TResult>> expression) where TContext : DataContext
		{
			var func = GetCompiledQueryWithReadLock(expression, loadOptions) as Func<TContext, T1, T2, T3, TResult>;
			if (func == null)
			{
				Lock.EnterWriteLock();
				try
				{
					func = GetCompiledQueryNoLock(expression, loadOptions) as Func<TContext, T1, T2, T3, TResult>;
					if (func == null)
					{
						func = CompiledQuery.Compile(expression);
						var dic = AddCompiledQueryDictionaryNoLock(expression);
						dic[GetLoadOptionsKey(loadOptions)] = func;
					}
				}
				finally
				{
					Lock.ExitWriteLock();
				}
			}
			return func;
		}

		/// <summary>
		/// Sums the entries of every inner table under the read lock, giving the number of
		/// expression and load-option pairs compiled.
		/// </summary>
		private static int Count()
		{
			int result = 0;
			Lock.EnterReadLock();
			try
			{
				foreach (IDictionary dic in Expressions.Values)
				{
					result += dic.Count;
				}
			}
			finally
			{
				Lock.ExitReadLock();
			}
			return result;
		}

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

		private static object GetCompiledQueryNoLock(object expression, DataLoadOptions loadOptions)
		{
			// The Hashtable indexer returns null for a missing key and the cast passes null
			// through, so a miss returns null instead of throwing.
			IDictionary dic = (IDictionary)Expressions[expression];
			if (dic == null) return null;
			return dic[GetLoadOptionsKey(loadOptions)];
		}

		/// <summary>
		/// Caller must hold the write lock; Add throws on a duplicate key, which cannot occur here
		/// because the key is checked just before under the same lock.
		/// </summary>
		private static IDictionary AddCompiledQueryDictionaryNoLock(object expression)
		{
			IDictionary dic = (IDictionary)Expressions[expression];
			if (dic == null)
			{
				dic = new Hashtable();
				Expressions.Add(expression, dic);
			}
			return dic;
		}

		private static object GetLoadOptionsKey(DataLoadOptions loadOptions)
		{
			object key = loadOptions;
			// Hashtable rejects null keys, so null options are stored under a string instead; a
			// string never equals a DataLoadOptions object, so the two cases stay apart.
			if (loadOptions == null) key = "null";
			return key;
		}
	}

}
