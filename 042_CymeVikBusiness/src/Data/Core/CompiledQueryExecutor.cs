using System;
using System.Data.Linq;
using System.Linq.Expressions;

namespace CymeVik.Business.Data.Core
{
    /// <summary>
    /// An executor for running compiled LINQ queries.
    /// </summary>
    public static class CompiledQueryExecutor
    {
        /// <summary>
        /// Executes the specified query expression.
        /// </summary>
        /// <typeparam name="TContext">The type of the context.</typeparam>
        /// <typeparam name="TResult">The type of the result.</typeparam>
        /// <param name="context">The context.</param>
        /// <param name="expression">The expression.</param>
        /// <returns>The query result.</returns>
        public static TResult Execute<TContext, TResult>(
                                                     TContext context
                                                   , Expression<Func<TContext, TResult>> expression
                                                 ) where TContext: DataContext
        {
            // The context's LoadOptions are passed along with the expression because LINQ to SQL
            // only runs a compiled query against a context whose load options match those it was
            // compiled with. This overload takes no arguments beyond the context.
            return CompiledQueryFactory.Get<TContext, TResult>(
                context.LoadOptions,
                expression
            )(context);
        }

        /// <summary>
        /// Executes the specified query expression.
        /// </summary>
        /// <typeparam name="TContext">The type of the context.</typeparam>
        /// <typeparam name="T1">The type of the first argument.</typeparam>
        /// <typeparam name="TResult">The type of the result.</typeparam>
        /// <param name="context">The context.</param>
        /// <param name="expression">The expression.</param>
        /// <param name="t1">The first argument.</param>
        /// <returns>The query result.</returns>
        public static TResult Execute<TContext, T1, TResult>(
                                                         TContext context
                                                       , Expression<Func<TContext, T1, TResult>> expression
                                                       , T1 t1
                                                     ) where TContext : DataContext
        {
            // This is the one-argument form. The expression's parameter order (context, t1) must
            // match the call below, and t1 becomes a parameter of the compiled query rather than a
            // constant folded into it.
            return CompiledQueryFactory.Get<TContext, T1, TResult>(
                context.LoadOptions,
                expression
            )(context, t1);
        }

        /// <summary>
        /// Executes the specified query expression.
        /// </summary>
        /// <typeparam name="TContext">The type of the context.</typeparam>
        /// <typeparam name="T1">The type of the first argument.</typeparam>
        /// <typeparam name="T2">The type of the second argument.</typeparam>
        /// <typeparam name="TResult">The type of the result.</typeparam>
        /// <param name="context">The context.</param>
        /// <param name="expression">The expression.</param>
        /// <param name="t1">The first argument.</param>
        /// <param name="t2">The second argument.</param>
        /// <returns>The query result.</returns>
        public static TResult Execute<TContext, T1, T2, TResult>(
                                                         TContext context
                                                       , Expression<Func<TContext, T1, T2, TResult>> expression
                                                       , T1 t1
                                                       , T2 t2
                                                     ) where TContext : DataContext
        {
            // This is the two-argument form. The same load-option pairing applies, and t1 and t2
            // are passed positionally in the order the expression declares them.
            return CompiledQueryFactory.Get<TContext, T1, T2, TResult>(
                context.LoadOptions,
                expression
            )(context, t1, t2);
        }

        /// <summary>
        /// Executes the specified query expression.
        /// </summary>
        /// <typeparam name="TContext">The type of the context.</typeparam>
        /// <typeparam name="T1">The type of the first argument.</typeparam>
        /// <typeparam name="T2">The type of the second argument.</typeparam>
        /// <typeparam name="T3">The type of the third argument.</typeparam>
        /// <typeparam name="TResult">The type of the result.</typeparam>
        /// <param name="context">The context.</param>
        /// <param name="expression">The expression.</param>
        /// <param name="t1">The first argument.</param>
        /// <param name="t2">The second argument.</param>
        /// <param name="t3">The third argument.</param>
        /// <returns>The query result.</returns>
        public static TResult Execute<TContext, T1, T2, T3, TResult>(
                                                             TContext context
                                                           , Expression<Func<TContext, T1, T2, T3, TResult>> expression
                                                           , T1 t1
                                                           , T2 t2
                                                           , T3 t3
                                                         ) where TContext : DataContext
        {
            // This is the three-argument form. It covers the most parameters this executor
            // supports, so queries needing more must bundle values or add a further overload
            // following this pattern.
            return CompiledQueryFactory.Get<TContext, T1, T2, T3, TResult>(
                context.LoadOptions,
                expression
            )(context, t1, t2, t3);
        }
    }
}
