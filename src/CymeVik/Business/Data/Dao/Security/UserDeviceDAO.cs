/*
 * Reads and writes user-device records: inserts, per-user deletes and a bulk clean run through
 * stored procedures, while lookups by device id run through a LINQ to SQL query built by hand as
 * an expression tree. Each public method takes a caller's SqlContext, and each write command is
 * built before any context work starts. The data-context helpers reuse that context's connection
 * and transaction when one is given and otherwise create a fresh SecurityDataContext. Select
 * contexts turn object tracking off, and update contexts turn deferred loading off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using CymeVik.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Security;

namespace CymeVik.Business.Data.Dao.Security
{
        public static class UserDeviceDAO
        {
                public static void Add(UserDevice entity, SqlContext context)
                {
                        // The insert command is fully parameterised before the context is created,
                        // so only its execution sits inside the try block.
                        SqlCommand cmd = CreateInsertCommand(entity);
                        using (SqlContext ctx = new SqlContext(context))
                        {
                                try
                                {
                                        ctx.InitializeCommand(cmd);
                                        cmd.ExecuteNonQuery();
                        }
                                catch (Exception ex)
                                {
                                        // Any failure from binding or executing the command is
                                        // passed to the context's HandleException rather than
                                        // handled here.
                                        ctx.HandleException(ex);
                                }
                        }
                }

                public static void Clean(SqlContext context)
                {
                        // The clean procedure takes no parameters, so what it removes is decided
                        // entirely on the database side.
                        SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UserDeviceClean");
                        SqlContext.Execute(context, (SqlContext sqlContext) =>
                        {
                                sqlContext.InitializeCommand(command);
                                command.ExecuteNonQuery();
                });
                }
               
                public static void Delete(Guid userDeviceId, int userId, SqlContext context)
                {
                        // Delete is scoped by both device id and user id, so it removes one user's
                        // pairing with a device and not the device for every user.
                        SqlCommand command = CreateDeleteCommand(userDeviceId, userId);
                        SqlContext.Execute(context, (SqlContext sqlContext) =>
                        {
                                sqlContext.InitializeCommand(command);
                                command.ExecuteNonQuery();
                        });
                }

                public static IList<UserDevice> GetForDevice(Guid userDeviceId, SqlContext context)
                {
                        //<CompiledQuery>
                        using (SecurityDataContext dc = GetDataContextForSelect(context))
                        {
                                // The query compares the given value with the DeviceId column, so
                                // one device shared by several users yields several rows. ToList
                                // materialises the results before the using block disposes the
                                // data context, because enumerating the query afterwards would
                                // fail on the disposed context.
                                return CompiledQueryExecutor.Execute(dc, LinqQuery.GetForDeviceQuery, userDeviceId).ToList();
                        }
                        //</CompiledQuery>
                }

                private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
                {
                        // Any positive depth is clamped to zero, so a call with depth 3 uses the
                        // same cache entry as depth 0; negative values pass through unchanged.
                        if (childDepth > 0)
                        {
                                childDepth = 0;
                        }
                        var options = LoadOptionsCache.Get("UserDeviceDAO", childDepth);
                        if (options != null)
                        {
                                return options;
                        }
                        options = new DataLoadOptions();
                        // The value returned by LoadOptionsCache.Add is returned here, not the
                        // local instance, so the result is whatever the cache hands back.
                        return LoadOptionsCache.Add("UserDeviceDAO", childDepth, options);
                }

                private static SecurityDataContext GetDataContextForUpdate()
                {
                        return new SecurityDataContext
                        {
                                DeferredLoadingEnabled = false,
                        };
                }

                private static SecurityDataContext GetDataContextForUpdate(SqlContext sqlContext)
                {
                        if (sqlContext == null)
                        {
                                return GetDataContextForUpdate();
                        }
                        else
                        {
                                // Sharing the caller's connection and transaction keeps updates
                                // inside the caller's unit of work.
                                return new SecurityDataContext(sqlContext.Connection)
                                {
                                        Transaction = sqlContext.Transaction,
                                        DeferredLoadingEnabled = false,
                                };
                        }
                }

                private static SecurityDataContext GetDataContextForSelect()
                {
                        return new SecurityDataContext
                        {
                                ObjectTrackingEnabled = false,
                        };
                }

                private static SecurityDataContext GetDataContextForSelect(SqlContext sqlContext)
                {
                        if (sqlContext == null)
                        {
                                return GetDataContextForSelect();
                        }
                        else
                        {
                                // Turning object tracking off makes this context read-only, which
                                // suits queries whose results are never submitted back.
                                return new SecurityDataContext(sqlContext.Connection)
                                {
                                        Transaction = sqlContext.Transaction,
                                        ObjectTrackingEnabled = false,
                                };
                        }
                }

                 private static SqlCommand CreateInsertCommand(UserDevice entity)
                {
                        SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.UserDeviceInsert");

                        cmd.Parameters.Add(SqlUtil.CreateUniqueIdentifierParam("DeviceId", entity.DeviceId));
                        cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", entity.UserId));
                        // The three parameter names must match the insert procedure's parameters
                        // by name.
                        cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("ExpirationDate", entity.ExpirationDate));

                        return cmd;
                }

                private static SqlCommand CreateDeleteCommand(Guid deviceId, int userId)
                {
                        SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.UserDeviceDelete");

                        cmd.Parameters.Add(SqlUtil.CreateUniqueIdentifierParam("DeviceId", deviceId));
                        cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));

                        return cmd;
                }

                private static class LinqQuery
                {
                        //<CompiledQuery>
                        internal static readonly Expression<Func<SecurityDataContext, Guid, IQueryable<UserDevice>>> GetForDeviceQuery;
                        /// <summary>
                        /// The static constructor runs once, before the first access to
                        /// GetForDeviceQuery, so the tree is built only once per application
                        /// domain. It is equivalent to db =&gt; db.UserDevice.Where(ud =&gt;
                        /// ud.DeviceId == userDeviceId).
                        /// </summary>
                        static LinqQuery()
                        {
                                var dcParam = Expression.Parameter(typeof(SecurityDataContext), "db");
                                var userDeviceIdParam = Expression.Parameter(typeof(Guid), "userDeviceId");
                                var whereParam = Expression.Parameter(typeof(UserDevice), "ud");
                                // The Guid parameter is captured in the inner lambda's body, so it
                                // becomes the query's second parameter rather than a constant.
                                var whereLambda = Expression.Lambda<Func<UserDevice, Boolean>>(
                                        Expression.Equal(
                                                Expression.Property(whereParam, typeof(UserDevice).GetProperty("DeviceId")),
                                                userDeviceIdParam
                                        ),
                                        whereParam
                                );
                                // Queryable has two Where overloads with one generic argument.
                                // These checks keep only the one that takes Expression<Func<T,
                                // bool>> and skip the indexed Func<T, int, bool> form. Single
                                // throws if the match is not exactly one method.
                                var whereMethod = typeof(System.Linq.Queryable).GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly).Single(m => m.Name == "Where" && m.IsGenericMethodDefinition == true && m.IsStatic == true && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2 && m.ReturnType == typeof(System.Linq.IQueryable<>).MakeGenericType(m.GetGenericArguments()[0]) && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[] { typeof(System.Linq.IQueryable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(System.Linq.Expressions.Expression<>).MakeGenericType(typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], typeof(System.Boolean))) })).MakeGenericMethod(typeof(UserDevice));
                                var selectBody = Expression.Call(
                                        null,
                                        whereMethod,
                                        Expression.Property(dcParam, typeof(SecurityDataContext).GetProperty("UserDevice")),
                                        Expression.Quote(whereLambda)
                                );
                                GetForDeviceQuery = Expression.Lambda<Func<SecurityDataContext, Guid, IQueryable<UserDevice>>>(selectBody, dcParam, userDeviceIdParam);
                        }
                        //</CompiledQuery>
                }
        }
}
