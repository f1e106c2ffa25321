using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Linq;
using System.Data.SqlClient;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Managers;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Documents;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Workspaces
{
///<summary>
/// This class is used to manage persistence transactions for entity types stored
/// in the FileDefinition table.
///</summary>
public static class FileDefinitionDAO {


///<summary>
/// Deletes a FileDefinition with the specified primary key values.
///</summary>
public static void Delete(int fileDefinitionId,SqlContext context = null)
{
	// Is there a custom implementation?
	if (DeleteCustom(fileDefinitionId,context))
	{
		return;
	}
	// Loads with Int32.MaxValue as child depth, but GetDefaultLoadOptions clamps any positive
	// depth to 0, so no child rows are loaded and only this row is queued for deletion.
	FileDefinition fileDefinition = FileDefinitionDAO.GetByKey(fileDefinitionId,Int32.MaxValue);
	// An id with no matching row is a silent no-op rather than an error.
	if (fileDefinition == null)
	{
		return;
	}
	List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
	// Deletion is collected into a list first and submitted later, so the same DeleteEntityList
	// path serves single, list and cascaded deletes.
	DeleteFileDefinition(fileDefinition,deletedEntities);
	// Begin SqlContext scope.
	using (var sqlContext = new SqlContext(context,true))
	{
		try {
			using (WorkspaceDataContext dataContext = FileDefinitionDAO.GetDataContextForUpdate(sqlContext))
			{
				FileDefinitionDAO.DeleteEntityList(dataContext,deletedEntities);
			}
		}
		catch (Exception e) {
			sqlContext.HandleException(e);
		}
	} // End SqlContext scope.
}


///<summary>
/// Deletes the specified FileDefinition.
///</summary>
public static void Delete(FileDefinition entity,SqlContext context = null)
{
	List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
	DeleteFileDefinition(entity,deletedEntities);
	// Begin SqlContext scope.
	using (var sqlContext = new SqlContext(context,true))
	{
		try {
			using (WorkspaceDataContext dataContext = FileDefinitionDAO.GetDataContextForUpdate(sqlContext))
			{
				FileDefinitionDAO.DeleteEntityList(dataContext,deletedEntities);
			}
		}
		catch (Exception e) {
			sqlContext.HandleException(e);
		}
	} // End SqlContext scope.
}


///<summary>
/// Deletes the specified List of FileDefinition instances.
/// The specified List is not used again. This operation returns the affected entities
/// in the deletedEntities argument.
///</summary>
internal static void DeleteFileDefinitionList(IEnumerable<FileDefinition> list,List<PersistenceBase> deletedEntities)
{
	foreach (FileDefinition fileDefinition in list)
	{
		DeleteFileDefinition(fileDefinition,deletedEntities);
	}
}

///<summary>
/// Deletes the specified FileDefinition.
///</summary>
internal static void DeleteFileDefinition(FileDefinition entity,List<PersistenceBase> deletedEntities)
{
	deletedEntities.Add(entity);
}

///<summary>
/// Saves the specified FileDefinition.
///</summary>
public static void Save(FileDefinition entity,SqlContext context = null)
{
	// Is there a custom implementation?
	if (SaveCustom(entity,context))
	{
		return;
	}
	List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
	// Begin SqlContext scope.
	using (var sqlContext = new SqlContext(context,true))
	{
		try {
			using (WorkspaceDataContext dataContext = FileDefinitionDAO.GetDataContextForUpdate(sqlContext))
			{
				FileDefinitionDAO.SaveFileDefinition(dataContext,entity,deletedEntities);
				dataContext.SubmitChanges();
				// Queued deletes run after the insert or update has been submitted, each in its
				// own SubmitChanges, all inside the same SqlContext transaction when one is
				// supplied.
				FileDefinitionDAO.DeleteEntityList(dataContext,deletedEntities);
			}
			// Reset runs only after SubmitChanges and the queued deletes succeed; if either
			// throws, the entity keeps its insert or modified state and can be saved again.
			entity.Reset();
		}
		catch (Exception e) {
			sqlContext.HandleException(e);
		}
	} // End SqlContext scope.
}


///<summary>
/// Saves the specified EntitySet of FileDefinition instances.
///</summary>
public static void SaveFileDefinitionList(WorkspaceDataContext context,EntitySet<FileDefinition> list,List<PersistenceBase> deletedEntities)
{
	foreach (FileDefinition fileDefinition in list)
	{
		SaveFileDefinition(context,fileDefinition,deletedEntities);
	}
}

///<summary>
/// Saves the State of the specified FileDefinition.
///</summary>
internal static void SaveFileDefinition(WorkspaceDataContext context,FileDefinition entity,List<PersistenceBase> deletedEntities)
{
	if (entity.IsInsert())
	{
		context.FileDefinition.InsertOnSubmit(entity);
	}
	else
	{
		// Attach passes IsModified as the "as modified" flag; an unmodified entity is attached
		// unchanged and SubmitChanges issues no UPDATE for it.
		context.FileDefinition.Attach(entity,entity.IsModified);
	}
}


///<summary>
/// Used to delete a batch of entities that have been saved to the database.
///</summary>
internal static void DeleteEntityList(WorkspaceDataContext context,List<PersistenceBase> deletedEntities)
{
	foreach (PersistenceBase entity in deletedEntities)
	{
		// Attach with false registers the detached entity as unmodified so the context will accept
		// DeleteOnSubmit for it; deleting without attaching first fails for an object the context
		// is not tracking.
		context.GetTable(entity.GetEntityType()).Attach(entity,false);
		context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
		// Submitting per entity keeps deletes in list order, so callers that queue children before
		// parents get that order in the database.
		context.SubmitChanges();
	}
}

///<summary>
/// Returns a FileDefinition instance using the specified primary key
/// values
/// and immediately releases the connection back to the connection
/// pool.
///</summary>
public static FileDefinition GetByKey(int fileDefinitionId,int childDepth)
{
	using (WorkspaceDataContext context = FileDefinitionDAO.GetDataContextForSelect())
	{
		context.LoadOptions = FileDefinitionDAO.GetLoadOptions("GetByKey",childDepth);
		return CompiledQueryExecutor.Execute(context,LinqQuery.GetByKey,fileDefinitionId);
	}
}



///<summary>
/// Returns the default DataLoadOptions for this DAO.
///</summary>
private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
{
	// Every positive depth collapses to 0, so the cache holds at most one entry for positive
	// requests; zero and negative depths are cached under their own value.
	if (childDepth > 0)
	{
		childDepth = 0;
	}
	DataLoadOptions ret = LoadOptionsCache.Get("FileDefinitionDAO",childDepth);
	if (ret != null)
	{
		return ret;
	}
	ret = new DataLoadOptions();
	// The returned options have no LoadWith rules, and are cached so later calls reuse the same
	// instance.
	return LoadOptionsCache.Add("FileDefinitionDAO",childDepth,ret);
}


///<summary>
/// Returns a WorkspaceDataContext instance for update.
///</summary>
private static WorkspaceDataContext GetDataContextForUpdate()
{
	WorkspaceDataContext context = new WorkspaceDataContext();
	// Lazy loading is off on update contexts so attached entities do not pull related rows through
	// the connection while changes are tracked.
	context.DeferredLoadingEnabled = false;
	return context;
}

private static WorkspaceDataContext GetDataContextForUpdate(SqlContext sqlContext)
{
	if (sqlContext == null)
	{
		return FileDefinitionDAO.GetDataContextForUpdate();
	}
	WorkspaceDataContext context = new WorkspaceDataContext(sqlContext.Connection);
	// Sharing the caller's connection and transaction makes this context's SubmitChanges part of
	// that SqlContext's unit of work.
	context.Transaction = sqlContext.Transaction;
	context.DeferredLoadingEnabled = false;
	return context;
}

///<summary>
/// Returns a WorkspaceDataContext instance for select.
///</summary>
private static WorkspaceDataContext GetDataContextForSelect()
{
	WorkspaceDataContext context = new WorkspaceDataContext();
	// Tracking is off on read contexts, so returned entities are not attached and must be attached
	// again through an update context before they can be saved.
	context.ObjectTrackingEnabled = false;
	return context;
}

private static WorkspaceDataContext GetDataContextForSelect(SqlContext sqlContext)
{
	if (sqlContext == null)
	{
		return FileDefinitionDAO.GetDataContextForSelect();
	}
	WorkspaceDataContext context = new WorkspaceDataContext(sqlContext.Connection);
	context.Transaction = sqlContext.Transaction;
	context.ObjectTrackingEnabled = false;
	return context;
}






///<summary>
/// Calls the [dbo].[FileDefinitionCopy] SQL Server procedure.
///</summary>
public static void Copy(int fileDefinitionId,string suffixToUse)
{
	// The connection is opened and closed here, so the copy runs outside any SqlContext
	// transaction.
	SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
	SqlCommand sqlCommand = SqlUtil.CreateSqlCommand("dbo.FileDefinitionCopy",null,null);
	sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("FileDefinitionId",fileDefinitionId,false));
	// The suffix parameter is declared as varchar of length 80.
	sqlCommand.Parameters.Add(SqlUtil.CreateVarcharParam("Suffix",80,suffixToUse,false));
	sqlCommand.Connection = sqlConnection;
	try {
		sqlConnection.Open();
		sqlCommand.ExecuteNonQuery();
	}
	catch(SqlException sqlException) {
		SqlUtil.HandleSqlException(sqlException);
	}
	finally {
		sqlConnection.Close();
	}
}


///<summary>
/// Returns a FileDefinition entity with the specified primary key
/// values.
///</summary>
public static FileDefinition GetEntity(int fileDefinitionId)
{
	using (WorkspaceDataContext context = FileDefinitionDAO.GetDataContextForSelect())
	{
		context.LoadOptions = FileDefinitionDAO.GetLoadOptions("GetEntity",0);
		FileDefinition dest = CompiledQueryExecutor.Execute(context,LinqQuery.GetByKey,fileDefinitionId);
		if (dest == null) {
			return null;
		}
		DataEntryDocument doc = CompiledQueryExecutor.Execute(context,LinqQuery.GetDocumentInfo,fileDefinitionId);
		// Assumes a Document row exists; GetDocumentInfo returns null when none matches, and this
		// line then throws a NullReferenceException.
		doc.Reset();
		dest.Document = doc;
		return dest;
	}
}

///<summary>
/// Returns a collection of FileDefinition instances
/// where the WorkspaceId matches the specified workspaceId.
///
/// In addition, this operation populates the HasData property on the specified
/// FileDefinition.
///</summary>
public static List<FileDefinition> GetListWithHasData(int workspaceId)
{
	List<FileDefinition> list;
	List<HasDataMappingElement> hasDataList = null;
	using (WorkspaceDataContext context = FileDefinitionDAO.GetDataContextForSelect())
	{
		list = CompiledQueryExecutor.Execute(context,LinqQuery.GetListByWorkspaceId,workspaceId)
						  .ToList();
		// The HasData query is skipped for an empty workspace, so AddHasData receives a null
		// mapping list in that case.
		if (list.Count > 0)
		{
			hasDataList = CompiledQueryExecutor.Execute(context,LinqQuery.GetHasData,workspaceId)
							.ToList();
		}
	}
	// Flags are applied after the context is disposed; this works because tracking is off and the
	// entities are plain objects.
	EntityUtils.AddHasData(list.Cast<IReferenceableEntity>().ToList(),hasDataList);
	return list;
}



///<summary>
/// Returns a collection of FileDefinition instances
/// where the WorkspaceId matches the specified workspaceId.
///</summary>
internal static List<FileDefinition> GetListWithoutHasData(WorkspaceDataContext context,int workspaceId)
{
	return CompiledQueryExecutor.Execute(context,LinqQuery.GetListByWorkspaceId,workspaceId)
				  .ToList();
}


///<summary>
/// Returns the report definitions that refer to the FileDefinition
/// with the specified fileDefinitionId.
///</summary>
internal static List<UsingEntityWithParent> GetWhereUsed(int fileDefinitionId)
{
	// Begin using SqlContext scope.
	using (SqlContext sqlContext = new SqlContext(true,IsolationLevel.ReadUncommitted))
	{
		using (WorkspaceDataContext context = FileDefinitionDAO.GetDataContextForSelect(sqlContext))
		{
			return CompiledQueryExecutor.Execute(context,LinqQuery.GetWhereUsedQuery,fileDefinitionId)
			                  .ToList();
		}
	} // End using SqlContext scope.
}


///<summary>
/// Custom delete implementation; returns true when the delete has been handled.
///</summary>
private static bool DeleteCustom(int fileDefinitionId,SqlContext sqlContext)
{
	return false;
}


///<summary>
/// Returns the DataLoadOptions to use for the specified source method.
///</summary>
private static DataLoadOptions GetLoadOptions(string sourceMethod,int childDepth)
{
	return FileDefinitionDAO.GetDefaultLoadOptions(childDepth);
}


///<summary>
/// Custom save implementation. Checks the code for uniqueness within the workspace,
/// saves the FileDefinition and its document in a serializable transaction.
///</summary>
private static bool SaveCustom(FileDefinition definition,SqlContext context)
{
	if (context != null)
	{
		// Save always delegates here, so Save with a non-null context always throws; this method
		// opens its own Serializable transaction.
		throw new Exception("This method expects the 'context' parameter to be null");
	}
	List<PersistenceBase> deletedEntities = new List<PersistenceBase>(0);
	if (definition.IsInsert())
	{
		// The GlobalId is assigned before the transaction, once per insert attempt, so a retried
		// failed insert gets a new value.
		definition.GlobalId = Guid.NewGuid();
	}
	// Looked up outside the transaction only to get the CustomerId needed for saving the document.
	Workspace workspace = WorkspaceManager.GetWorkspace(definition.WorkspaceId);
	// Begin SqlContext scope.
	using (SqlContext sqlContext = new SqlContext((SqlContext)null,true,IsolationLevel.Serializable))
	{
		try {
			using (WorkspaceDataContext dataContext = FileDefinitionDAO.GetDataContextForUpdate(sqlContext))
			{
				// The uniqueness check is skipped for unchanged entities; under Serializable
				// isolation the check and the insert hold range locks, so two concurrent saves
				// cannot both pass with the same code.
				if (definition.IsInsert() || definition.IsModified)
				{
					// The current FileDefinitionId is passed so an update is not counted as a
					// clash with its own row.
					WorkspaceDAO.ThrowExceptionIfCodeExists(dataContext,definition.WorkspaceId,WorkspaceEntityType.File,definition.Code,definition.FileDefinitionId);
				}
				FileDefinitionDAO.SaveFileDefinition(dataContext,definition,deletedEntities);
				// The definition is submitted before the document is saved so that the document
				// save, which runs in the same transaction, sees the inserted row.
				dataContext.SubmitChanges();
				ServiceLocator<IDocumentServices>.Instance.SaveLegacy(workspace.CustomerId,definition.Document,sqlContext);
			}
			definition.Reset();
		}
		catch (Exception e) {
			sqlContext.HandleException(e);
		}
	} // End SqlContext scope.
	// Always returns true, so the generic save body in Save never runs.
	return true;
}


///<summary>
/// Contains cached LINQ expressions for this DAO.
///</summary>
private static class LinqQuery {
	internal static readonly Expression<Func<WorkspaceDataContext,int,FileDefinition>> GetByKey = 
                            (WorkspaceDataContext db,int fileDefinitionId) => 
                            db.FileDefinition
                              .SingleOrDefault(alias => alias.FileDefinitionId == fileDefinitionId);
	
	internal static readonly Expression<Func<WorkspaceDataContext,int,DataEntryDocument>> GetDocumentInfo = 
                            (WorkspaceDataContext db,int fileDefinitionId) => 
                            db.Document
                              .Where(d => d.FileDefinitionId == fileDefinitionId)
                              .Select(d => new DataEntryDocument { DocumentId = (int?)d.DocumentId, DocumentGlobalId = d.GlobalId, FileName = d.FileName })
                              .FirstOrDefault();
	
	internal static readonly Expression<Func<WorkspaceDataContext,int,IQueryable<FileDefinition>>> GetListByWorkspaceId = 
                            (WorkspaceDataContext db,int workspaceId) => 
                            db.FileDefinition
                              .Where(fd => fd.WorkspaceId == workspaceId)
                              .OrderBy(fd => fd.Code);
	
	internal static readonly Expression<Func<WorkspaceDataContext,int,IQueryable<HasDataMappingElement>>> GetHasData = 
                            (WorkspaceDataContext db,int workspaceId) => 
                            db.FileDefinition
                              .Where(fd => fd.WorkspaceId == workspaceId)
                              .Select(fd => new HasDataMappingElement(fd.FileDefinitionId,
                                                                      db.ReportDefinitionCode.Any(rdc => rdc.WorkspaceId == workspaceId &&
                                                                                                         fd.FileDefinitionId == rdc.FileDefinitionId)));
	
	internal static readonly Expression<Func<WorkspaceDataContext,int,IQueryable<UsingEntityWithParent>>> GetWhereUsedQuery = 
                            (WorkspaceDataContext db,int fileDefinitionId) => 
                            db.ReportDefinitionCode
                              .Where(rdc => rdc.FileDefinitionId == (int?)fileDefinitionId)
                              .Join(db.ReportDefinition,
                                    rdc => rdc.ReportDefinitionId,
                                    rd => rd.ReportDefinitionId,
                                    (rdc,rd) => new {
                                        rdc,
                                        rd
                                    })
                              .Select(joined => new UsingEntityWithParent(-1,
                                                                          "",
                                                                          EntityType.UnKnown,
                                                                          joined.rd.ReportDefinitionId,
                                                                          joined.rd.ReportDefinitionName,
                                                                          EntityType.Report));
}




}
}
