/*
 * Reads and writes reward transaction rows for projects and subjects. Single-row lookups and
 * project-wide point totals run hand-built LINQ expression trees, through
 * Core.CompiledQueryExecutor, against a SubjectDataContext on the caller's connection and
 * transaction. List queries, per-subject totals, inserts and amount updates call stored procedures
 * through SqlUtil. Most methods wrap the passed SqlContext in a new SqlContext and dispose that
 * wrapper in finally. Insert instead runs inside SqlContext.ExecuteTransaction and copies the
 * generated id and action date back onto the entity.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Rewards;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using RewardTransaction = CymeVik.Business.Rewards.RewardTransaction;

#pragma warning disable 618
namespace CymeVik.Business.Data.Dao.Rewards
{
	public static class RewardTransactionDAO
	{
		/// <summary>
		/// Returns the transaction whose RewardTransactionId matches, or null when none does,
		/// because the query ends in FirstOrDefault.
		/// </summary>
		internal static RewardTransaction Get(int rewardTransactionId, SqlContext context)
		{
			var sqlContext = new SqlContext(context);
			try
			{
				// The data context shares the wrapper's connection and transaction, and the using
				// block disposes it before finally disposes the wrapper.
				using (var dataContext = GetDataContextForSelect(sqlContext))
					return Core.CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetQuery, rewardTransactionId);
			}
			finally
			{
				if (sqlContext != null)
					sqlContext.Dispose();
			}
		}

		/// <summary>
		/// QueryRewardTransactions copies the projectId and subjectId given here onto every
		/// returned row instead of reading them from the reader.
		/// </summary>
		public static IList<RewardTransaction> GetEncounterList(int projectId, int subjectId, int encounterId, SqlContext context)
		{
			var command = SqlUtil.CreateSqlCommand("dbo.RewardTransactionEncounterListSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", encounterId));
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
			return QueryRewardTransactions(projectId, subjectId, command, context);
		}

		/// <summary>
		/// With a null subjectId, QueryRewardTransactions reads each row's SubjectId column; with a
		/// value, that value is copied onto every row.
		/// </summary>
		public static IList<RewardTransaction> GetList(int projectId, int? subjectId, SqlContext context)
		{
			var command = SqlUtil.CreateSqlCommand("dbo.RewardTransactionListSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));
			return QueryRewardTransactions(projectId, subjectId, command, context);
		}


		/// <summary>
		/// Sums Amount over every transaction in the project, with an empty project giving 0. For
		/// example, amounts 5, -2 and 10 give 13.
		/// </summary>
		internal static int GetRewardPoints(int projectId, SqlContext context)
		{
			var sqlContext = new SqlContext(context);
			try
			{
				using (var dataContext = GetDataContextForSelect(sqlContext))
					return Core.CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetProjectPointsQuery, projectId);
			}
			finally
			{
				if (sqlContext != null)
					sqlContext.Dispose();
			}
		}

		/// <summary>
		/// The (int) cast expects the stored procedure to return a non-null integer scalar.
		/// </summary>
		public static int GetRewardPoints(int projectId, int subjectId, SqlContext context)
		{
			var command = SqlUtil.CreateSqlCommand("dbo.RewardTransactionSumPointsSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
			var sqlContext = new SqlContext(context);
			try
			{
				sqlContext.InitializeCommand(command);
				return (int)command.ExecuteScalar();
			}
			finally
			{
				if (sqlContext != null)
					sqlContext.Dispose();
			}
		}

		public static void Insert(RewardTransaction entity, SqlContext sqlContext)
		{
			var command = SqlUtil.CreateSqlCommand("dbo.RewardTransactionInsert");
			// Special case: for an insert, we want to initialize an output variable for the identity column
			command.Parameters.Add(SqlUtil.CreateIntParam("RewardTransactionId", 0, true));
			command.Parameters.Add(SqlUtil.CreateIntParam("UserId", entity.UserId));
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", entity.ProjectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", entity.SubjectId));
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", entity.EncounterId));
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("VariableGroupId", entity.VariableGroupId));
			command.Parameters.Add(SqlUtil.CreateIntParam("Amount", entity.Amount));
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("OriginalAmount", entity.OriginalAmount));
			// The enum is stored as its integer value, and QueryRewardTransactions casts it back.
			command.Parameters.Add(SqlUtil.CreateIntParam("TypeId", (int)entity.Type));
			command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Reason", entity.Reason));
			// ActionDate is an output parameter. It is seeded with SqlDateTime.MinValue, the
			// smallest SQL datetime value, and the procedure's value is read back after execution.
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("ActionDate", SqlDateTime.MinValue.Value, true));
			// The output values are read only after ExecuteNonQuery returns, so the entity's id
			// and ActionDate change only when the insert succeeds.
			SqlContext.ExecuteTransaction(sqlContext, doExecute =>
			{
				doExecute.InitializeCommand(command);
				command.ExecuteNonQuery();
				// Special case: retrieve the identity from the output parameter, since it's an insert
				entity.RewardTransactionId = SqlUtil.GetIntFromOutputParameter(command, "RewardTransactionId");
				entity.ActionDate = SqlUtil.GetDateTimeFromOutputParameter(command, "ActionDate");
			});
		}

		/// <summary>
		/// An exception from ExecuteNonQuery goes to sqlContext.HandleException, and that method
		/// decides whether it propagates.
		/// </summary>
		public static void UpdateRewardPoints(int rewardTransactionId, int amount, SqlContext context)
		{
			var command = SqlUtil.CreateSqlCommand("dbo.RewardTransactionUpdateRewardPoints");
			command.Parameters.Add(SqlUtil.CreateIntParam("RewardTransactionId", rewardTransactionId));
			command.Parameters.Add(SqlUtil.CreateIntParam("Amount", amount));
			var sqlContext = new SqlContext(context);
			try
			{
				sqlContext.InitializeCommand(command);
				try
				{
					command.ExecuteNonQuery();
				}
				catch (Exception e)
				{
					sqlContext.HandleException(e);
				}
			}
			finally
			{
				if (sqlContext != null)
					sqlContext.Dispose();
			}
		}

		#region Private members

		/// <summary>
		/// Builds one RewardTransaction per result row and returns an empty list when there are no
		/// rows. ProjectId always comes from the argument, not from the reader. The reader is
		/// disposed before the wrapper context.
		/// </summary>
		private static List<RewardTransaction> QueryRewardTransactions(int projectId, int? subjectId, SqlCommand command, SqlContext context)
		{
			var instances = new List<RewardTransaction>();
			var sqlContext = new SqlContext(context);
			try
			{
				sqlContext.InitializeCommand(command);
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						var entity = new RewardTransaction()
						{
							RewardTransactionId = SqlUtil.ReadIntValue(reader, "RewardTransactionId"),
							UserId = SqlUtil.ReadIntValue(reader, "UserId"),
							ProjectId = projectId,
							SubjectId = subjectId ?? SqlUtil.ReadIntValue(reader, "SubjectId"),
							EncounterId = SqlUtil.ReadNullableIntValue(reader, "EncounterId"),
							EncounterDeleted = SqlUtil.ReadBit(reader, "EncounterDeleted"),
							IntervalId = SqlUtil.ReadNullableIntValue(reader, "IntervalId"),
							IntervalName = SqlUtil.ReadStringValue(reader, "IntervalName", true),
							VariableGroupId = SqlUtil.ReadNullableIntValue(reader, "VariableGroupId"),
							VariableGroupName = SqlUtil.ReadStringValue(reader, "VariableGroupName", true),
							Amount = SqlUtil.ReadIntValue(reader, "Amount"),
							OriginalAmount = SqlUtil.ReadNullableIntValue(reader, "OriginalAmount"),
							Type = (RewardTransactionType)SqlUtil.ReadIntValue(reader, "TypeId"),
							Reason = SqlUtil.ReadStringValue(reader, "Reason", true),
							ActionDate = SqlUtil.ReadDateTimeValue(reader, "ActionDate")
						};
						instances.Add(entity);
					}
				}
				return instances;
			}
			finally
			{
				if (sqlContext != null)
					sqlContext.Dispose();
			}
		}

		#endregion

		#region Data Context

		/// <summary>
		/// Object tracking is off, so LINQ to SQL does not track the returned entities. Such a
		/// context is fit only for reads and cannot submit changes.
		/// </summary>
		private static SubjectDataContext GetDataContextForSelect(SqlContext sqlContext)
		{
			return new SubjectDataContext(sqlContext.Connection)
			{
				Transaction = sqlContext.Transaction,
				ObjectTrackingEnabled = false
			};
		}
		#endregion

		#region LINQ Query
		/// <summary>
		/// Holds expression trees built through reflection. The first is db =&gt;
		/// db.RewardTransaction.Where(rt =&gt; rt.RewardTransactionId == id).FirstOrDefault(). The
		/// second is db =&gt; db.RewardTransaction.Where(t =&gt; t.ProjectId == projectId).Sum(t
		/// =&gt; (int?)t.Amount) ?? 0.
		/// </summary>
		private static class LinqQuery
		{
			internal static readonly Expression<Func<SubjectDataContext, int, RewardTransaction>> GetQuery;
			internal static readonly Expression<Func<SubjectDataContext, int, int>> GetProjectPointsQuery;
			static LinqQuery()
			{
				// The selector matches the FirstOrDefault overload that returns T and takes only
				// IQueryable<T>, which excludes the overload that takes a predicate.
				var firstOrDefaultMethod = GetQueryableMethod(
					"FirstOrDefault",
					t => t,
					t => typeof(IQueryable<>).MakeGenericType(t));
				// The Expression<Func<T, bool>> parameter type excludes the Where overload whose
				// predicate also takes an index.
				var whereMethod = GetQueryableMethod(
					"Where",
					t => typeof(IQueryable<>).MakeGenericType(t),
					t => typeof(IQueryable<>).MakeGenericType(t),
					t => typeof(Expression<>).MakeGenericType(typeof(Func<,>).MakeGenericType(t, typeof(bool))));
				// The int? overload is used because SQL SUM over no rows yields NULL, which the
				// nullable Sum returns as null. The Coalesce below then turns that null into 0.
				var sumMethod = GetQueryableMethod(
					"Sum",
					t => typeof(int?),
					t => typeof(IQueryable<>).MakeGenericType(t),
					t => typeof(Expression<>).MakeGenericType(typeof(Func<,>).MakeGenericType(t, typeof(int?))));
				// This is the getter of the context's RewardTransaction table property, which both
				// queries use as their source.
				var rewardTransactionProperty = typeof(SubjectDataContext).GetMethod("get_RewardTransaction", new Type[] { });

				var dbParameterExpression = Expression.Parameter(typeof(SubjectDataContext), "db");
				var rewardTransactionIdParameterExpression = Expression.Parameter(typeof(int), "rewardTransactionId");
				var rewardTransactionParameterExpression = Expression.Parameter(typeof(RewardTransaction), "rt");
				GetQuery = Expression.Lambda<Func<SubjectDataContext, int, RewardTransaction>>(
					Expression.Call(
						null,
						firstOrDefaultMethod,
						Expression.Call(
							null,
							whereMethod,
							Expression.Property(dbParameterExpression, rewardTransactionProperty),
							Expression.Quote(
								Expression.Lambda<Func<RewardTransaction, bool>>(
									Expression.Equal(
										Expression.Property(rewardTransactionParameterExpression, typeof(RewardTransaction).GetMethod("get_RewardTransactionId", new Type[] { })),
										rewardTransactionIdParameterExpression),
									rewardTransactionParameterExpression)))),
					dbParameterExpression, rewardTransactionIdParameterExpression);

				// Fresh parameters are created for the second tree, so it shares no parameter
				// objects with GetQuery.
				dbParameterExpression = Expression.Parameter(typeof(SubjectDataContext), "db");
				var projectIdParameterExpression = Expression.Parameter(typeof(int), "projectId");
				var filterParameterExpression = Expression.Parameter(typeof(RewardTransaction), "t");
				// The filter and selector lambdas each bind their own parameter object, even
				// though both are named "t".
				var amountParameterExpression = Expression.Parameter(typeof(RewardTransaction), "t");
				GetProjectPointsQuery = Expression.Lambda<Func<SubjectDataContext, int, int>>(
					Expression.Coalesce(
						Expression.Call(
							null,
							sumMethod,
							Expression.Call(
								null,
								whereMethod,
								Expression.Property(dbParameterExpression, rewardTransactionProperty),
								Expression.Quote(
									Expression.Lambda<Func<RewardTransaction, bool>>(
										Expression.Equal(
											Expression.Property(filterParameterExpression, typeof(RewardTransaction).GetMethod("get_ProjectId", new Type[] { })),
											projectIdParameterExpression),
										filterParameterExpression))),
							Expression.Quote(
								Expression.Lambda<Func<RewardTransaction, int?>>(
									Expression.Convert(
										Expression.Property(amountParameterExpression, typeof(RewardTransaction).GetMethod("get_Amount", new Type[] { })),
										typeof(int?)),
									amountParameterExpression))),
						Expression.Constant(0, typeof(int))),
					dbParameterExpression, projectIdParameterExpression);
			}

			/// <summary>
			/// Searches Queryable's public static methods for the generic definition with one type
			/// argument whose return type and parameter types, computed from that argument by the
			/// given functions, match. It then closes the method over RewardTransaction. Single
			/// throws when zero or several methods match.
			/// </summary>
			private static MethodInfo GetQueryableMethod(string name, Func<Type, Type> returnType, params Func<Type, Type>[] parameterTypes)
			{
				var method = typeof(Queryable).GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly).Single(
					m1 => m1.Name == name
						&& m1.IsGenericMethodDefinition
						&& m1.IsStatic
						&& m1.GetGenericArguments().Length == 1
						&& m1.GetParameters().Length == parameterTypes.Length
						&& m1.ReturnType == returnType(m1.GetGenericArguments()[0])
						&& m1.GetParameters().Select(p1 => p1.ParameterType).SequenceEqual(parameterTypes.Select(parameterType => parameterType(m1.GetGenericArguments()[0]))));
				return method.MakeGenericMethod(typeof(RewardTransaction));
			}
		}
		#endregion
	}
}
#pragma warning restore 618
