/*
 * Holds one binary document: its id, friendly name, content stream, the user saving it and
 * optional ids of the record it is attached to. The id fields decide EntityType, while DocumentId,
 * FileName and Stream together decide whether the document is a pending insert, update or delete.
 * Calling Delete on a stored document turns it into a delete.
 */
using System.IO;
using CymeVik.Common.Core.Enums;
using System.Runtime.Serialization;

namespace CymeVik.Data.Value
{
    [DataContract]
    public class BinaryDocumentInfo
    {
        [DataMember]
        public int DocumentId { get; set; }
        //The friendly file name
        [DataMember]
        public string FileName { get; set; }
        /// <summary>
        /// Only DocumentId and FileName are marked DataMember, so these ids, Stream and UserId are
        /// left out of data contract serialization.
        /// </summary>
        public int? FileDefinitionId { get; set; }
        public int? EncounterId { get; set; }
        public int? ProjectId { get; set; }
        public int? QueryId { get; set; }
        public int? SubjectId { get; set; }
        public int? VariableId { get; set; }
        public Stream Stream { get; set; }
        /// <summary>
        /// The user storing the document (the rows' last update user).
        /// </summary>
        public int UserId { get; set; }

        public BinaryDocumentInfo()
        {
        }

        public BinaryDocumentInfo(int documentId, string fileName)
        {
            DocumentId = documentId;
            FileName = fileName;
        }

        /// <summary>
        /// Clearing FileName is what makes IsDelete true for a stored document, and dropping Stream
        /// makes IsInsert and IsUpdate false.
        /// </summary>
        public void Delete()
        {
            FileName = null;
            if (Stream != null)
            {
                Stream.Close();
                Stream = null;
            }
        }

        /// <summary>
        /// Ids are checked in a fixed priority: with ProjectId and SubjectId both set the result is
        /// ProjectSubject, ProjectId alone gives Project, and SubjectId alone gives Subject.
        /// </summary>
        public EntityType EntityType
        {
            get
            {
                if (FileDefinitionId.HasValue)
                {
                    return EntityType.File;
                }
                if (EncounterId.HasValue)
                {
                    return EntityType.Encounter;
                }
                if (ProjectId.HasValue)
                {
                    if (SubjectId.HasValue)
                    {
                        return EntityType.ProjectSubject;
                    }
                }
                if (ProjectId.HasValue)
                {
                    return EntityType.Project;
                }
                if (QueryId.HasValue)
                {
                    return EntityType.Query;
                }
                if (SubjectId.HasValue)
                {
                    return EntityType.Subject;
                }
                return EntityType.UnKnown;
            }
        }


        public bool IsDelete { get { return WasQueried && string.IsNullOrEmpty(FileName); } }
        public bool IsInsert { get { return !WasQueried && Stream != null; } }
        public bool IsUpdate { get { return WasQueried && Stream != null; } }
        public bool IsChanged { get; set; }

        /// <summary>
        /// A positive DocumentId marks a document already stored, so one with id 0 can only be an
        /// insert.
        /// </summary>
        private bool WasQueried { get { return DocumentId > 0; } }
    }
}
