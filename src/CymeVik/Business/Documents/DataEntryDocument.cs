using System;
using System.IO;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Documents
{
	public class DataEntryDocument
	{
		#region Entity Properties
		public int? DocumentId
		{
			get;
			set;
		}

		public int? EncounterId
		{
			get;
			set;
		}

		public int? FileDefinitionId
		{
			get;
			set;
		}

		public DateTime? LastUpdateDate
		{
			get;
			set;
		}

		public int? ProjectId
		{
			get;
			set;
		}

		public int? ProjectProjectId
		{
			get;
			set;
		}

		public int? ProjectSubjectProjectId
		{
			get;
			set;
		}

		public int? ProjectSubjectSubjectId
		{
			get;
			set;
		}

		public int? QueryId
		{
			get;
			set;
		}

		public int? SubjectId
		{
			get;
			set;
		}

		public int? SubjectSubjectId
		{
			get;
			set;
		}

		public int? UserId
		{
			get;
			set;
		}

		public int? ConversationMessageId
		{
			get;
			set;
		}

		public Guid DocumentGlobalId
		{
			get;
			set;
		}

		public int? VariableId
		{
			get;
			set;
		}

		private string _fileName;
		public string FileName
		{
			get
			{
				return _fileName;
			}
			set
			{
				// Assigning the same name leaves Modified unchanged.
				if (_fileName != value)
				{
					Modified = true;
					_fileName = value;
				}
			}
		}

		private Stream _stream;
		public Stream Stream
		{
			get
			{
				return _stream;
			}
			set
			{
				// Any other assignment marks the document modified, including setting the same
				// stream again.
				if (_stream == null && value == null)
				{
					// Don't set it to the same value -- this would cause it to think it's changed and cause DB update/insertion for no reason.
					return;
				}
				_stream = value;
				Modified = true;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// A new document starts out modified, so it is saved even if nothing is set afterwards.
		/// </summary>
		public DataEntryDocument()
		{
			Modified = true;
		}

		public DataEntryDocument(Guid documentGlobalId)
		{
			Modified = true;
			DocumentGlobalId = documentGlobalId;
		}

		public DataEntryDocument(string fileName)
		{
			Modified = true;
			_fileName = fileName;
		}

		#endregion

		public bool Modified
		{
			get;
			set;
		}

		public bool IsInsert
		{
			get
			{
				// A modified document whose id is not yet a persisted one is an insert.
				return Modified && !EntityIdManager.IsIdForPersistedEntity(DocumentId);
			}
		}

		public bool IsDelete
		{
			get
			{
				// Clearing the name of a persisted document, to null or empty, turns the save into
				// a delete rather than an update.
				return Modified && String.IsNullOrEmpty(_fileName) && EntityIdManager.IsIdForPersistedEntity(DocumentId);
			}
		}

		public void Reset()
		{
			Modified = false;
		}

		/// <summary>
		/// Takes the stored row's identity and owner ids from another copy of the same document, so
		/// saving this copy updates that row.
		/// </summary>
		public void CopyKeys(DataEntryDocument source)
		{
			DocumentId = source.DocumentId;
			DocumentGlobalId = source.DocumentGlobalId;
			ConversationMessageId = source.ConversationMessageId;
			EncounterId = source.EncounterId;
			FileDefinitionId = source.FileDefinitionId;
			ProjectId = source.ProjectId;
			ProjectProjectId = source.ProjectProjectId;
			ProjectSubjectProjectId = source.ProjectSubjectProjectId;
			ProjectSubjectSubjectId = source.ProjectSubjectSubjectId;
			QueryId = source.QueryId;
			SubjectId = source.SubjectId;
			SubjectSubjectId = source.SubjectSubjectId;
			UserId = source.UserId;
			VariableId = source.VariableId;
		}

		/// <summary>
		/// The first non-null owner id wins, in this order. ProjectSubject needs both of its ids.
		/// SubjectSubjectId maps to Subject, but SubjectId alone maps to SubjectVariableValue. Returns 0
		/// when no id is set.
		/// </summary>
		internal EntityType EntityType
		{
			get
			{
				if (FileDefinitionId != null)
				{
					return EntityType.File;
				}
				if (EncounterId != null)
				{
					return EntityType.Encounter;
				}
				if (ProjectId != null)
				{
					return EntityType.Project;
				}
				if (ProjectSubjectProjectId != null
					&& ProjectSubjectSubjectId != null)
				{
					return EntityType.ProjectSubject;
				}
				if (SubjectSubjectId != null)
				{
					return EntityType.Subject;
				}
				if (SubjectId != null)
				{
					return EntityType.SubjectVariableValue;
				}

				return 0;
			}
		}
	}
}
