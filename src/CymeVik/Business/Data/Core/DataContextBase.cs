using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;

namespace CymeVik.Business.Data.Core
{
    /// <summary>
    /// Base for data contexts whose DAOs declare their queries with CompileQuery. CompileQuery only
    /// types the lambda as an expression; CompiledQueryExecutor compiles and caches it on first use.
    /// </summary>
    public abstract class DataContextBase : DataContext
    {
        protected DataContextBase(IDbConnection connection, MappingSource mapping)
            : base(connection, mapping)
        {
        }

        public static Expression<Func<TContext, TResult>> CompileQuery<TContext, TResult>(Expression<Func<TContext, TResult>> query)
            where TContext : DataContext
        {
            return query;
        }

        public static Expression<Func<TContext, T1, TResult>> CompileQuery<TContext, T1, TResult>(Expression<Func<TContext, T1, TResult>> query)
            where TContext : DataContext
        {
            return query;
        }

        public static Expression<Func<TContext, T1, T2, TResult>> CompileQuery<TContext, T1, T2, TResult>(Expression<Func<TContext, T1, T2, TResult>> query)
            where TContext : DataContext
        {
            return query;
        }

        public static Expression<Func<TContext, T1, T2, T3, TResult>> CompileQuery<TContext, T1, T2, T3, TResult>(Expression<Func<TContext, T1, T2, T3, TResult>> query)
            where TContext : DataContext
        {
            return query;
        }
    }
}
