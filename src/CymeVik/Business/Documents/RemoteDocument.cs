namespace CymeVik.Business.Documents
{
    using CymeVik.Business.Config;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// The record of a document whose contents are kept as a file under the RemoteDocumentPath
    /// setting (dbo.RemoteDocument), with the parent keys read by dbo.DocumentParentKeysSelect.
    /// The parent-key properties marked with DocumentPath name the folders of the file's path.
    /// </summary>
    public class RemoteDocument
    {
        public Guid DocumentGlobalId { get; set; }

        public int DocumentTypeId { get; set; }

        public string FilePath { get; set; }

        public long Bytes { get; set; }

        public DateTime CreateDate { get; set; }

        public int CustomerId { get; set; }

        [DocumentPath(DocumentType.FileDefinition, DisplayOrder = 1, Prefix = "fd")]
        public int? FileDefinitionId { get; set; }

        [DocumentPath(DocumentType.EncounterVariableValue, DocumentType.ProjectSubjectVariableValue, DocumentType.Query, DisplayOrder = 1, Prefix = "p")]
        public int? ProjectId { get; set; }

        [DocumentPath(DocumentType.EncounterVariableValue, DocumentType.SubjectVariableValue, DocumentType.ProjectSubjectVariableValue, DocumentType.Query, DisplayOrder = 2, Prefix = "s")]
        public int? SubjectId { get; set; }

        [DocumentPath(DocumentType.EncounterVariableValue, DisplayOrder = 3, Prefix = "e")]
        public int? EncounterId { get; set; }

        [DocumentPath(DocumentType.Query, DisplayOrder = 3, Prefix = "q")]
        public int? QueryId { get; set; }

        [DocumentPath(DocumentType.Message, DisplayOrder = 1, Prefix = "m")]
        public int? ConversationMessageId { get; set; }

        [DocumentPath(DocumentType.UserPhoto, DisplayOrder = 1, Prefix = "u")]
        public int? UserId { get; set; }

        [DocumentPath(DocumentType.EncounterVariableValue, DocumentType.SubjectVariableValue, DocumentType.ProjectSubjectVariableValue, DisplayOrder = 4, Prefix = "v")]
        public int? VariableId { get; set; }

        /// <summary>
        /// Sets FilePath to RemoteDocumentPath\c{customer}\{type}\{parent keys}\{global id} and
        /// creates its folder. Parent keys that are null are left out of the path.
        /// </summary>
        public void InitializeFilePath()
        {
            DocumentType documentType = (DocumentType)DocumentTypeId;
            List<string> folders = new List<string> { ApplicationContext.CymeVikDbSettings.RemoteDocumentPath, "c" + CustomerId, documentType.ToString() };

            IEnumerable<(DocumentPathAttribute attribute, object value)> keys =
                from property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                let attribute = property.GetCustomAttribute<DocumentPathAttribute>()
                where attribute != null && attribute.DocumentTypes.Contains(documentType)
                orderby attribute.DisplayOrder
                select (attribute, property.GetValue(this));
            folders.AddRange(keys.Where(key => key.value != null).Select(key => key.attribute.Prefix + key.value));

            string directory = Path.Combine(folders.ToArray());
            Directory.CreateDirectory(directory);
            FilePath = Path.Combine(directory, DocumentGlobalId.ToString());
        }
    }
}
