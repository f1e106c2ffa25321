/*
 * Declares document access. Lookups return a DataEntryDocument keyed by encounter, project
 * subject, subject, query or subject photo, and GetDocumentStream returns a raw Stream by document
 * id. Most calls take a SqlContext so they can share the caller's database context.
 */
using System.IO;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
	public interface IDocumentServices
	{
		void DeleteSubjectPhoto(int updatingUserId, int subjectId, string changeReason);

		Stream GetDocumentStream(int documentId, SqlContext context);

		Documents.DataEntryDocument GetEncounterVariableDocument(int encounterId, int variableId, SqlContext context);

		Documents.DataEntryDocument GetProjectSubjectVariableDocument(int projectId, int subjectId, int variableId, SqlContext context);

		Documents.DataEntryDocument GetQueryDocument(int queryId, SqlContext context);

		Documents.DataEntryDocument GetSubjectVariableDocument(int subjectId, int variableId, SqlContext context);

		Documents.DataEntryDocument GetSubjectPhoto(int subjectId, SqlContext context);

		/// <summary>
		/// Here the context is optional and defaults to null, while every lookup above requires
		/// one.
		/// </summary>
		void Save(int updatingUserId, Documents.DataEntryDocument document, string changeReason, SqlContext context = null);
	}
}
