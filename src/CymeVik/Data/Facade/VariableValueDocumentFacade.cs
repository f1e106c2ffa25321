/*
 * Runs document reads and writes for subject, project-subject, project and encounter variables.
 * Each method opens one connection from SqlConnectionFactory, passes it to the matching DAO and
 * closes it in a finally block. Add methods walk a list of BinaryDocumentInfo objects in order and
 * store each through the DAO; the project and encounter variants first stamp the given id onto
 * every item, changing the caller's objects. Select methods return their result through the
 * argument by writing the path the DAO returns into its FileName.
 */
using System.Collections;
using System.Data.SqlClient;

using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Value;

namespace CymeVik.Data.Facade
{
	public sealed class VariableValueDocumentFacade
	{
		private VariableValueDocumentFacade()
		{
		}

        /// <summary>
        /// Every item must be a BinaryDocumentInfo or the cast throws InvalidCastException; an
        /// exception stops the loop after earlier items have gone to the DAO, and an empty list
        /// only opens and closes the connection.
        /// </summary>
        public static void AddSubjectDocuments( IList documentInformationList )
        {
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
 
			connection.Open();
			try
			{
				for ( int index = 0; index < documentInformationList.Count; index++ )
				{ 	
					BinaryDocumentInfo documentInfo = (BinaryDocumentInfo)documentInformationList[ index ];
					SubjectVariableDAO.AddDocument( connection, documentInfo );
				}
			}
			finally
			{
				connection.Close();
			}
        }

		/// <summary>
		/// info is both input and output: the DAO reads the document it describes, and the returned
		/// path replaces info.FileName.
		/// </summary>
		public static void SelectSubjectDocument( BinaryDocumentInfo info )
        {
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
 
			connection.Open();
			try
			{ 
					string filePath = SubjectVariableDAO.SelectDocument( connection, info );
					info.FileName = filePath;
			}
			finally
			{
				connection.Close();
			}
        }

        public static void AddProjectSubjectDocuments( IList documentInformationList )
        {
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
 
			connection.Open();
			try
			{
				for ( int index = 0; index < documentInformationList.Count; index++ )
				{ 	
					BinaryDocumentInfo documentInfo = (BinaryDocumentInfo)documentInformationList[ index ];
					ProjectSubjectVariableDAO.AddDocument( connection, documentInfo );
				}
			}
			finally
			{
				connection.Close();
			}
        }

		public static void SelectProjectSubjectDocument( BinaryDocumentInfo info )
        {
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
 
			connection.Open();
			try
			{ 
					string filePath = ProjectSubjectVariableDAO.SelectDocument( connection, info );
					info.FileName = filePath;
			}
			finally
			{
				connection.Close();
			}
        }

		public static void AddProjectDocuments( int projectId, IList documentInformationList )
        {
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
 
			connection.Open();
			try
			{
				for ( int index = 0; index < documentInformationList.Count; index++ )
				{ 	
					BinaryDocumentInfo documentInfo = (BinaryDocumentInfo)documentInformationList[ index ];
					// The project id overrides whatever the item held before it reaches
					// ProjectVariableDAO.
					documentInfo.ProjectId = projectId;
					ProjectVariableDAO.AddDocument( connection, documentInfo );
				}
			}
			finally
			{
				connection.Close();
			}
        }

		public static void SelectProjectDocument( BinaryDocumentInfo info )
        {
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
 
			connection.Open();
			try
			{ 
					string filePath = ProjectVariableDAO.SelectDocument( connection, info );
					info.FileName = filePath;
			}
			finally
			{
				connection.Close();
			}
        }

		public static void AddEncounterDocuments( int encounterId, IList documentInformationList )
		{ 
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
 
			connection.Open();
			try
			{
				for ( int index = 0; index < documentInformationList.Count; index++ )
				{ 	
					BinaryDocumentInfo documentInfo = (BinaryDocumentInfo)documentInformationList[ index ];
					// Each item gets encounterId before EncounterVariableDAO stores it, as the
					// project variant does with its id.
					documentInfo.EncounterId = encounterId;
					EncounterVariableDAO.AddDocument( connection, documentInfo );
				}
			}
			finally
			{
				connection.Close();
			}
        }

		public static void SelectEncounterDocument( BinaryDocumentInfo info )
        {
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
 
			connection.Open();
			try
			{ 
					string filePath = EncounterVariableDAO.SelectDocument( connection, info );
					info.FileName = filePath;
			}
			finally
			{
				connection.Close();
			}
        }
	}
}
