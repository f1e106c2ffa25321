/*
 * Reads and writes query records in SQL Server through two routes: stored procedures run as
 * SqlCommand objects, and LINQ expressions run against a SubjectDataContext. Each stored-procedure
 * method first builds its command with SqlUtil parameters. It then runs the command inside a
 * SqlContext built from the optional caller context: writes go through SqlContext.Execute or
 * ExecuteTransaction, and reads open a new SqlContext(sqlContext, false). Data-reader rows become
 * objects through private Create*FromReader helpers. Add and Update write output parameters back
 * onto the Query the caller passed in, so that object is changed in place.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.Queries;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using UserRole = CymeVik.Common.Core.Enums.UserRole;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Queries
{
  /// <summary>
  /// Holds no state. Every optional SqlContext argument defaults to null and is passed unchanged to
  /// SqlContext or SubjectDAO.GetDataContext.
  /// </summary>
  public static class QueryDAO
  {
    public static void Delete( int lastUpdateUserId, int queryId, SqlContext sqlContext = null )
    {
      // The command is built before the transaction starts, so the lambda only binds it to the
      // context and executes it.
      SqlCommand cmd = CreateDeleteCommand( lastUpdateUserId, queryId );
      SqlContext.ExecuteTransaction( sqlContext, ( SqlContext context ) =>
      {
        context.InitializeCommand( cmd );
        cmd.ExecuteNonQuery();
      } );
    }

    /// <summary>
    /// Returns null when the procedure gives back no row. If it returns several rows, only the
    /// first is mapped.
    /// </summary>
    public static Query Get( int queryId, SqlContext sqlContext = null )
    {
      SqlCommand cmd = SqlUtil.CreateSqlCommand( "dbo.QuerySelect" );

      cmd.Parameters.Add( SqlUtil.CreateIntParam( "QueryId", queryId ) );

      using ( SqlContext context = new SqlContext( sqlContext, false ) )
      {
        context.InitializeCommand( cmd );

        using ( SqlDataReader reader = cmd.ExecuteReader() )
        {
          if ( reader.Read() )
            return CreateQueryFromReader( queryId, reader );

          return null;
        }
      }
    }

    /// <summary>
    /// Works like GetRevisions but keeps only revisions that have a comment.
    /// </summary>
    public static List<QueryRevision> GetComments( int queryId, SqlContext context = null )
    {
      using ( SubjectDataContext db = SubjectDAO.GetDataContext( context ) )
      {
        // ToList runs the query inside the using block, while the data context is still open; a
        // deferred IQueryable enumerated after disposal would fail.
        return CompiledQueryExecutor.Execute( db, LinqQuery.GetCommentsQuery, queryId ).ToList();
      }
    }

    /// <summary>
    /// Returns an empty list, never null, when no rows match.
    /// </summary>
    public static IList<Query> GetList( int projectId, int subjectId, SqlContext sqlContext = null )
    {
      SqlCommand cmd = SqlUtil.CreateSqlCommand( "dbo.QueryListSelect" );

      cmd.Parameters.Add( SqlUtil.CreateIntParam( "ProjectId", projectId ) );
      cmd.Parameters.Add( SqlUtil.CreateIntParam( "SubjectId", subjectId ) );

      List<Query> queries = new List<Query>();

      using ( SqlContext context = new SqlContext( sqlContext, false ) )
      {
        context.InitializeCommand( cmd );

        using ( SqlDataReader reader = cmd.ExecuteReader() )
        {
          while ( reader.Read() )
          {
            // Project and subject ids on each Query come from the arguments rather than from the
            // row.
            Query query = CreateQueryForListFromReader( projectId, subjectId, reader );
            queries.Add( query );
          }
          return queries;
        }
      }
    }

    public static IList<QueryReportDetail> GetReportDetails( int userId, int projectId, IList<int> siteIds, IList<int> statusIds, SqlContext sqlContext = null )
    {
      SqlCommand cmd = SqlUtil.CreateSqlCommand( "dbo.QueryDetailsReport" );

      cmd.Parameters.Add( SqlUtil.CreateIntParam( "UserId", userId ) );
      cmd.Parameters.Add( SqlUtil.CreateIntParam( "ProjectId", projectId ) );
      // The site and status id lists are sent as table-valued parameters built by
      // SqlUtil.CreateDataTableParam.
      cmd.Parameters.Add( SqlUtil.CreateDataTableParam( "SiteIds", siteIds ) );
      cmd.Parameters.Add( SqlUtil.CreateDataTableParam( "StatusIds", statusIds ) );
      cmd.Parameters.Add( SqlUtil.CreateIntParam( "RoleId1", UserRole.Reports.RoleId ) );
      cmd.Parameters.Add( SqlUtil.CreateIntParam( "RoleId2", 0 ) );

      List<QueryReportDetail> details = new List<QueryReportDetail>();

      using ( SqlContext context = new SqlContext( sqlContext, false ) )
      {
        context.InitializeCommand( cmd );

        using ( SqlDataReader reader = cmd.ExecuteReader() )
        {
          while ( reader.Read() )
          {
            QueryReportDetail detail = CreateReportDetailFromReader( reader );
            details.Add( detail );
          }
          return details;
        }
      }
    }

    public static QueryStatus GetStatus( int queryId, SqlContext context = null )
    {
      using ( SubjectDataContext db = SubjectDAO.GetDataContext( context ) )
      {
        // FirstOrDefault returns the default of QueryStatus when no query has this id, so a
        // missing query is not reported as an error.
        return CompiledQueryExecutor.Execute( db, LinqQuery.GetStatusQuery, queryId );
      }
    }

    public static List<QueryRevision> GetRevisions( int queryId, SqlContext context = null )
    {
      using ( SubjectDataContext db = SubjectDAO.GetDataContext( context ) )
      {
        return CompiledQueryExecutor.Execute( db, LinqQuery.GetRevisionsQuery, queryId ).ToList();
      }
    }

    /// <summary>
    /// Unlike Update, this method does not turn whitespace-only comments into null; the text is
    /// passed to the procedure as given.
    /// </summary>
    public static void SaveComment( int queryId, int lastUpdateUserId, string comment, SqlContext sqlContext = null )
    {
      SqlCommand cmd = SqlUtil.CreateSqlCommand( "dbo.QueryCommentInsert" );

      cmd.Parameters.Add( SqlUtil.CreateIntParam( "QueryId", queryId ) );
      cmd.Parameters.Add( SqlUtil.CreateVarcharParam( "Comment", 500, comment ) );
      cmd.Parameters.Add( SqlUtil.CreateIntParam( "LastUpdateUserId", lastUpdateUserId ) );

      // Runs through SqlContext.Execute rather than ExecuteTransaction, unlike Add, Update and
      // Delete.
      SqlContext.Execute( sqlContext, ( SqlContext context ) =>
      {
        context.InitializeCommand( cmd );
        cmd.ExecuteNonQuery();
      } );
    }

    public static void Add( int lastUpdateUserId, Query query, DateTime? variableValueRevisionActionDate, int? variableValueRevisionActionIndex, SqlContext sqlContext = null )
    {
      // The status is forced to Opened whatever the caller set, and this happens before
      // CreateInsertCommand reads the entity's fields.
      query.Status = QueryStatus.Opened;

      // An unset DateTime is 0001-01-01, which is earlier than the SQL datetime minimum of
      // 1753-01-01, so it is replaced with SqlDateTime.MinValue before being sent as the
      // LastUpdateDate parameter.
      if ( query.LastUpdateDate == new DateTime() )
        query.LastUpdateDate = SqlDateTime.MinValue.Value;

      SqlCommand cmd = CreateInsertCommand( lastUpdateUserId, query, variableValueRevisionActionDate, variableValueRevisionActionIndex );
      SqlContext.ExecuteTransaction( sqlContext, ( SqlContext context ) =>
      {
        context.InitializeCommand( cmd );
        cmd.ExecuteNonQuery();

        // These reads happen only after ExecuteNonQuery succeeds. If the procedure throws, the
        // query keeps its Opened status and adjusted date but receives no id. OpenedDate is copied
        // from the returned LastUpdateDate, so a new query has both dates equal.
        query.QueryId = SqlUtil.GetIntFromOutputParameter( cmd, "QueryId" );
        query.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter( cmd, "LastUpdateDate" );
        query.OpenedDate = query.LastUpdateDate;
      } );
    }

    public static void Update( int lastUpdateUserId, Query query, DateTime? variableValueLastUpdateDate, string comment, SqlContext sqlContext = null )
    {
      // A blank comment such as "   " becomes null, so the procedure receives no comment instead
      // of whitespace.
      comment = String.IsNullOrWhiteSpace( comment ) ? null : comment;

      SqlCommand cmd = CreateUpdateCommand( lastUpdateUserId, query, variableValueLastUpdateDate, comment );
      SqlContext.ExecuteTransaction( sqlContext, ( SqlContext context ) =>
      {
        context.InitializeCommand( cmd );
        cmd.ExecuteNonQuery();

        // The entity's LastUpdateDate is replaced with the value the procedure returns, so the
        // next Update on the same object sends the new date rather than the old one.
        query.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter( cmd, "LastUpdateDate" );
      } );
    }

    /// <summary>
    /// Every string column is trimmed. ResolvedDate and ClosedDate are read as nullable, so open
    /// queries can have no value for them.
    /// </summary>
    private static QueryReportDetail CreateReportDetailFromReader( SqlDataReader reader )
    {
      return new QueryReportDetail()
      {
        SiteId = SqlUtil.ReadIntValue( reader, "SiteId" ),
        SiteName = SqlUtil.ReadStringValue( reader, "SiteName", shouldTrim: true ),
        StatusId = SqlUtil.ReadIntValue( reader, "StatusId" ),
        ReferenceId = SqlUtil.ReadStringValue( reader, "ReferenceId", shouldTrim: true ),
        ProjectSpecificId = SqlUtil.ReadStringValue( reader, "ProjectSpecificId", shouldTrim: true ),
        IntervalName = SqlUtil.ReadStringValue( reader, "IntervalName", shouldTrim: true ),
        VariableName = SqlUtil.ReadStringValue( reader, "VariableName", shouldTrim: true ),
        Description = SqlUtil.ReadStringValue( reader, "Description", shouldTrim: true ),
        OpenedDate = SqlUtil.ReadDateTimeValue( reader, "OpenedDate" ),
        ResolvedDate = SqlUtil.ReadNullableDateTimeValue( reader, "ResolvedDate" ),
        ClosedDate = SqlUtil.ReadNullableDateTimeValue( reader, "ClosedDate" ),
        OpenedByUsername = SqlUtil.ReadStringValue( reader, "OpenedByUsername", shouldTrim: true ),
        ResolvedByUsername = SqlUtil.ReadStringValue( reader, "ResolvedByUsername", shouldTrim: true ),
        ClosedByUsername = SqlUtil.ReadStringValue( reader, "ClosedByUsername", shouldTrim: true )
      };
    }

    /// <summary>
    /// Maps the list procedure's row shape. It reads the variable value, pick-list name and
    /// OpenedDate, which the single-query mapping does not, but not CurrentRevision.
    /// </summary>
    private static Query CreateQueryForListFromReader( int projectId, int subjectId, SqlDataReader reader )
    {
      Query query = new Query()
      {
        QueryId = SqlUtil.ReadIntValue( reader, "QueryId" ),
        ProjectId = projectId,
        SubjectId = subjectId,
        EncounterId = SqlUtil.ReadNullableIntValue( reader, "EncounterId" ),
        EncounterDate = SqlUtil.ReadNullableDateTimeValue( reader, "EncounterDate" ),

        IntervalName = SqlUtil.ReadStringValue( reader, "IntervalName", shouldTrim: true ),

        VariableGroupId = SqlUtil.ReadIntValue( reader, "VariableGroupId" ),
        Revision = SqlUtil.ReadIntValue( reader, "Revision" ),
        VariableId = SqlUtil.ReadIntValue( reader, "VariableId" )
      };

      // The variable type is resolved first because SetVariableValue needs it to interpret the raw
      // string value.
      VariableType variableType = VariableType.GetByInt( SqlUtil.ReadIntValue( reader, "VariableTypeId" ) );

      query.TypeId = SqlUtil.ReadIntValue( reader, "TypeId" );
      query.StatusId = SqlUtil.ReadIntValue( reader, "StatusId" );
      query.Description = SqlUtil.ReadStringValue( reader, "Description", shouldTrim: true );

      // The value is read as trimmed text whatever the variable type; SetVariableValue handles the
      // conversion.
      string value = SqlUtil.ReadStringValue( reader, "VariableValue", shouldTrim: true );
      query.SetVariableValue( variableType, value );

      query.PickListDisplayName = SqlUtil.ReadStringValue( reader, "PickListDisplayName", shouldTrim: true );

      query.OpenedDate = SqlUtil.ReadDateTimeValue( reader, "OpenedDate" );
      query.LastUpdateDate = SqlUtil.ReadDateTimeValue( reader, "LastUpdateDate" );

      return query;
    }

    /// <summary>
    /// Maps the single-query procedure's row. It includes CurrentRevision and ProjectId/SubjectId
    /// from the row, but leaves OpenedDate, the variable value and PickListDisplayName unset.
    /// </summary>
    private static Query CreateQueryFromReader( int queryId, SqlDataReader reader )
    {
      return new Query()
      {
        QueryId = queryId,
        ProjectId = SqlUtil.ReadIntValue( reader, "ProjectId" ),
        SubjectId = SqlUtil.ReadIntValue( reader, "SubjectId" ),
        EncounterId = SqlUtil.ReadNullableIntValue( reader, "EncounterId" ),
        EncounterDate = SqlUtil.ReadNullableDateTimeValue( reader, "EncounterDate" ),

        IntervalName = SqlUtil.ReadStringValue( reader, "IntervalName", shouldTrim: true ),

        Description = SqlUtil.ReadStringValue( reader, "Description", shouldTrim: true ),

        StatusId = SqlUtil.ReadIntValue( reader, "StatusId" ),
        TypeId = SqlUtil.ReadIntValue( reader, "TypeId" ),
        VariableGroupId = SqlUtil.ReadIntValue( reader, "VariableGroupId" ),
        CurrentRevision = SqlUtil.ReadIntValue( reader, "CurrentRevision" ),
        Revision = SqlUtil.ReadIntValue( reader, "Revision" ),
        VariableId = SqlUtil.ReadIntValue( reader, "VariableId" ),

        LastUpdateDate = SqlUtil.ReadDateTimeValue( reader, "LastUpdateDate" )
      };
    }

    /// <summary>
    /// Sets the username on the same revision instance and returns it. This lets the LINQ
    /// projections attach the joined user's name without building a new object.
    /// </summary>
    private static QueryRevision AddUsernameToRevision( QueryRevision revision, string username )
    {
      revision.Username = username;
      return revision;
    }

    private static SqlCommand CreateInsertCommand( int lastUpdateUserId, Query entity, DateTime? variableValueRevisionActionDate, int? variableValueRevisionActionIndex )
    {
      SqlCommand cmd = SqlUtil.CreateSqlCommand( "dbo.QueryInsert" );

      cmd.Parameters.Add( SqlUtil.CreateIntParam( "ProjectId", entity.ProjectId ) );
      cmd.Parameters.Add( SqlUtil.CreateIntParam( "SubjectId", entity.SubjectId ) );
      cmd.Parameters.Add( SqlUtil.CreateNullableIntParam( "EncounterId", entity.EncounterId ) );
      cmd.Parameters.Add( SqlUtil.CreateIntParam( "VariableGroupId", entity.VariableGroupId ) );
      cmd.Parameters.Add( SqlUtil.CreateIntParam( "Revision", entity.Revision ) );
      cmd.Parameters.Add( SqlUtil.CreateIntParam( "VariableId", entity.VariableId ) );
      cmd.Parameters.Add( SqlUtil.CreateIntParam( "TypeId", entity.TypeId ) );
      cmd.Parameters.Add( SqlUtil.CreateIntParam( "StatusId", entity.StatusId ) );
      cmd.Parameters.Add( SqlUtil.CreateVarcharParam( "Description", 500, entity.Description ) );
      cmd.Parameters.Add( SqlUtil.CreateNullableDateTimeParam( "VariableValueRevisionActionDate", variableValueRevisionActionDate ) );
      cmd.Parameters.Add( SqlUtil.CreateNullableIntParam( "VariableValueRevisionActionIndex", variableValueRevisionActionIndex ) );

      cmd.Parameters.Add( SqlUtil.CreateIntParam( "LastUpdateUserId", lastUpdateUserId ) );
      // LastUpdateDate and QueryId are passed with the extra true flag. Add reads both back by
      // these names after execution, and QueryId starts at 0.
      cmd.Parameters.Add( SqlUtil.CreateDateTimeParam( "LastUpdateDate", entity.LastUpdateDate, true ) );
      cmd.Parameters.Add( SqlUtil.CreateIntParam( "QueryId", 0, true ) );

      return cmd;
    }

    /// <summary>
    /// Only the id, status, description, comment and variable-value date are sent. Other entity
    /// fields are not part of the update.
    /// </summary>
    private static SqlCommand CreateUpdateCommand( int lastUpdateUserId, Query entity, DateTime? variableValueLastUpdateDate, string comment )
    {
      SqlCommand cmd = SqlUtil.CreateSqlCommand( "dbo.QueryUpdate" );

      cmd.Parameters.Add( SqlUtil.CreateIntParam( "QueryId", entity.QueryId ) );
      cmd.Parameters.Add( SqlUtil.CreateIntParam( "StatusId", entity.StatusId ) );
      cmd.Parameters.Add( SqlUtil.CreateVarcharParam( "Description", 500, entity.Description ) );
      cmd.Parameters.Add( SqlUtil.CreateVarcharParam( "Comment", 500, comment ) );
      cmd.Parameters.Add( SqlUtil.CreateNullableDateTimeParam( "VariableValueLastUpdateDate", variableValueLastUpdateDate ) );

      cmd.Parameters.Add( SqlUtil.CreateIntParam( "LastUpdateUserId", lastUpdateUserId ) );
      // The entity's current LastUpdateDate goes in, and Update reads the same parameter back
      // afterwards.
      cmd.Parameters.Add( SqlUtil.CreateDateTimeParam( "LastUpdateDate", entity.LastUpdateDate, true ) );

      return cmd;
    }

    private static SqlCommand CreateDeleteCommand( int lastUpdateUserId, int queryId )
    {
      // Also sends the acting user id along with the query id.
      SqlCommand cmd = SqlUtil.CreateSqlCommand( "dbo.QueryDelete" );

      cmd.Parameters.Add( SqlUtil.CreateIntParam( "QueryId", queryId ) );
      cmd.Parameters.Add( SqlUtil.CreateIntParam( "LastUpdateUserId", lastUpdateUserId ) );

      return cmd;
    }

    /// <summary>
    /// Holds the expressions that CompiledQueryExecutor runs with a data context and a query id.
    /// Each one is a static readonly field, so the same expression instance is reused on every
    /// call.
    /// </summary>
    private static class LinqQuery
    {
      #region GetStatus
      internal static readonly Expression<Func<SubjectDataContext, int, QueryStatus>> GetStatusQuery =
        ( db, queryId ) => ( from q in db.Query
                             where q.QueryId == queryId
                             select q.Status ).FirstOrDefault();
      #endregion // GetStatus

      #region GetRevisions
      /// <summary>
      /// The inner join with User drops any revision whose UserId has no matching user row. No
      /// ordering is applied, so the order of revisions is whatever the database returns.
      /// </summary>
      internal static readonly Expression<Func<SubjectDataContext, int, IQueryable<QueryRevision>>> GetRevisionsQuery =
        ( db, queryId ) => from q in db.QueryRevision
                           join u in db.User on q.UserId equals u.UserId
                           where q.QueryId == queryId
                           select AddUsernameToRevision( q, u.Username );
      #endregion // GetRevisions

      #region GetComments
      /// <summary>
      /// Uses the same join as GetRevisionsQuery, plus a filter that keeps only revisions whose
      /// Comment is not null.
      /// </summary>
      internal static readonly Expression<Func<SubjectDataContext, int, IQueryable<QueryRevision>>> GetCommentsQuery =
        ( db, queryId ) => from q in db.QueryRevision
                           join u in db.User on q.UserId equals u.UserId
                           where q.QueryId == queryId && q.Comment != null
                           select AddUsernameToRevision( q, u.Username );
      #endregion // GetComments
    }
  }
}
