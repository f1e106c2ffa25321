/*
 * Document operations are handed to DocumentDAO, with the caller's SqlContext passed along where
 * one is given. Save runs its DAO call inside a SqlContext built over the optional caller context.
 * GetDocumentStream adds the configured temporary directory when fetching contents.
 */
using System;
using System.IO;
using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Documents;
using CymeVik.Business.Documents;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
	/// <summary>
	/// Service that provides related to documents.
	/// </summary>
	public class DocumentServices : IDocumentServices
	{
		public void DeleteSubjectPhoto(int updatingUserId, int subjectId, string changeReason)
		{
			DocumentDAO.DeleteSubjectPhoto(updatingUserId, subjectId, changeReason);
		}

		public Stream GetDocumentStream(int documentId, SqlContext context)
		{
			string tempDirectory = ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory;
			DataEntryDocument document = DocumentDAO.GetDocumentWithContents(context, documentId, tempDirectory);
            // A missing document gives null instead of an exception, because of the
            // null-conditional access.
            return document?.Stream;
        }

		public DataEntryDocument GetEncounterVariableDocument(int encounterId, int variableId, SqlContext context)
		{
			return DocumentDAO.GetEncounterVariableDocument(encounterId, variableId, context);
		}

		public DataEntryDocument GetProjectSubjectVariableDocument(int projectId, int subjectId, int variableId, SqlContext context)
		{
			return DocumentDAO.GetProjectSubjectVariableDocument(projectId, subjectId, variableId, context);
		}

		public DataEntryDocument GetQueryDocument(int queryId, SqlContext context)
		{
			return DocumentDAO.GetQueryDocument(queryId, context);
		}

		public DataEntryDocument GetSubjectVariableDocument(int subjectId, int variableId, SqlContext context)
		{
			return DocumentDAO.GetSubjectVariableDocument(subjectId, variableId, context);
		}

		public DataEntryDocument GetSubjectPhoto(int subjectId, SqlContext context)
		{
			return DocumentDAO.GetSubjectPhoto(subjectId, context);
		}

		public void Save(int updatingUserId, DataEntryDocument document, string changeReason, SqlContext context = null)
		{
			// The context is built from the optional caller context with true as its second
			// argument, and the using block disposes it whether or not the save succeeds.
			using (SqlContext tranCtx = new SqlContext(context, true))
			{
				try
				{
					DocumentDAO.SaveDocument(tranCtx, updatingUserId, document, changeReason);
				}
				catch (Exception e)
				{
					// An exception from the DAO goes to the context's HandleException instead of
					// leaving this method directly.
					tranCtx.HandleException(e);
				}
			}
		}
	}
}
