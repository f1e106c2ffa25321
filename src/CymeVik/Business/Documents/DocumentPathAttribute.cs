/*
 * Attribute usable only on properties, carrying the DocumentType values passed to its constructor
 * and an optional DisplayOrder and Prefix set as named arguments.
 */
using System;
using System.Collections.Generic;

namespace CymeVik.Business.Documents {
    [AttributeUsage(AttributeTargets.Property)]
    public class DocumentPathAttribute : Attribute {
        public IList<DocumentType> DocumentTypes { get; set; }
        public int DisplayOrder { get; set; }
        public String Prefix { get; set; }

        public DocumentPathAttribute(params DocumentType[] documentTypes) {
            DocumentTypes = documentTypes;
        }
    }
}
