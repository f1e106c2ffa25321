/*
 * Extension methods that run a LINQ to SQL query expression against a DataContext. Each one hands
 * the context's current LoadOptions and the expression to CompiledQueryFactory.Get, then calls the
 * returned delegate with the context and its arguments. The five overloads differ only in taking
 * zero to four query arguments. LoadOptions is read at call time, so callers must set it before
 * calling, as NotificationLogDAO.GetByKey does.
 */
using System;
using System.Data.Common;
using System.Data.Linq;
using System.Linq.Expressions;

namespace CymeVik.Business.Data.Core
{
  public static class CompiledQueryExecutor
  {
    public static TResult Execute<TContext, TResult>(this TContext context, Expression<Func<TContext, TResult>> expression)
      where TContext : System.Data.Linq.DataContext
    {
      // The delegate is called at once, and its result is returned as is, including an IQueryable
      // that has not been enumerated.
      return CompiledQueryFactory.Get(context.LoadOptions, expression)(context);
    }

    public static TResult Execute<TContext, T1, TResult>(this TContext context, Expression<Func<TContext, T1, TResult>> expression, T1 t1)
      where TContext : System.Data.Linq.DataContext
    {
      return CompiledQueryFactory.Get(context.LoadOptions, expression)(context, t1);
    }

    public static TResult Execute<TContext, T1, T2, TResult>(this TContext context, Expression<Func<TContext, T1, T2, TResult>> expression, T1 t1, T2 t2)
      where TContext : System.Data.Linq.DataContext
    {
      return CompiledQueryFactory.Get(context.LoadOptions, expression)(context, t1, t2);
    }

    public static TResult Execute<TContext, T1, T2, T3, TResult>(this TContext context, Expression<Func<TContext, T1, T2, T3, TResult>> expression, T1 t1, T2 t2, T3 t3)
      where TContext : System.Data.Linq.DataContext
    {
      return CompiledQueryFactory.Get(context.LoadOptions, expression)(context, t1, t2, t3);
    }

    public static TResult Execute<TContext, T1, T2, T3, T4, TResult>(this TContext context, Expression<Func<TContext, T1, T2, T3, T4, TResult>> expression, T1 t1, T2 t2, T3 t3, T4 t4)
      where TContext : System.Data.Linq.DataContext
    {
      return CompiledQueryFactory.Get(context.LoadOptions, expression)(context, t1, t2, t3, t4);
    }
  }
}
