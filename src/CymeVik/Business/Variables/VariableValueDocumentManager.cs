/*
 * Static wrappers over VariableValueDocumentFacade for storing and fetching binary documents at
 * subject, project-subject, project and encounter level. Each Add method hands its list to the
 * facade. Then, in a finally block, it closes every item's Stream, whether the save returned or
 * threw. The Select methods pass their info object straight through and close nothing.
 */
using CymeVik.Data.Facade;
using CymeVik.Data.Value;

namespace CymeVik.Business.Variables
{
	public class VariableValueDocumentManager
	{
		public static void AddSubjectDocuments(System.Collections.IList documentInformationList)
		{
			try
			{
				VariableValueDocumentFacade.AddSubjectDocuments(documentInformationList);
			}
			finally
			{
				// Errors while closing are swallowed so they cannot replace an exception thrown by
				// the facade. A failing Close, or an item that is not a BinaryDocumentInfo, ends
				// the loop and leaves later streams in the list unclosed.
				try
				{
					// Attempt to close the open file stream
					for (int i = 0; i < documentInformationList.Count; i++)
					{
						BinaryDocumentInfo info = (BinaryDocumentInfo) documentInformationList[i];
						info.Stream.Close();
					}
				}
				catch
				{
				}
			}
		}


		public static void SelectSubjectDocument(BinaryDocumentInfo info)
		{
			VariableValueDocumentFacade.SelectSubjectDocument(info);
		}


		public static void AddProjectSubjectDocuments(System.Collections.IList documentInformationList)
		{
			try
			{
				VariableValueDocumentFacade.AddProjectSubjectDocuments(documentInformationList);
			}
			finally
			{
				// Same close-all-streams cleanup as AddSubjectDocuments, including the silent stop
				// on the first failing item.
				try
				{
					// Attempt to close the open file stream
					for (int i = 0; i < documentInformationList.Count; i++)
					{
						BinaryDocumentInfo info = (BinaryDocumentInfo) documentInformationList[i];
						info.Stream.Close();
					}
				}
				catch
				{
				}
			}
		}


		public static void SelectProjectSubjectDocument(BinaryDocumentInfo info)
		{
			VariableValueDocumentFacade.SelectProjectSubjectDocument(info);
		}


		public static void AddProjectDocuments(int projectId, System.Collections.IList documentInformationList)
		{
			try
			{
				VariableValueDocumentFacade.AddProjectDocuments(projectId, documentInformationList);
			}
			finally
			{
				// Same stream cleanup after the project-level save; the projectId plays no part in
				// it.
				try
				{
					// Attempt to close the open file stream
					for (int i = 0; i < documentInformationList.Count; i++)
					{
						BinaryDocumentInfo info = (BinaryDocumentInfo) documentInformationList[i];
						info.Stream.Close();
					}
				}
				catch
				{
				}
			}
		}


		public static void SelectProjectDocument(BinaryDocumentInfo info)
		{
			VariableValueDocumentFacade.SelectProjectDocument(info);
		}


		public static void AddEncounterDocuments(int encounterId, System.Collections.IList documentInformationList)
		{
			try
			{
				VariableValueDocumentFacade.AddEncounterDocuments(encounterId, documentInformationList);
			}
			finally
			{
				// Same stream cleanup after the encounter-level save; the encounterId plays no
				// part in it.
				try
				{
					// Attempt to close the open file stream
					for (int i = 0; i < documentInformationList.Count; i++)
					{
						BinaryDocumentInfo info = (BinaryDocumentInfo) documentInformationList[i];
						info.Stream.Close();
					}
				}
				catch
				{
				}
			}
		}


		public static void SelectEncounterDocument(BinaryDocumentInfo info)
		{
			VariableValueDocumentFacade.SelectEncounterDocument(info);
		}


		private VariableValueDocumentManager() {}
	}
}
