/*
 * Holds the header, body and footer text of a report template. Equality is an ordinal comparison
 * of all three strings. The protected setters let the executable subclass replace the text with
 * generated code after construction.
 */
using System;

namespace CymeVik.Business.Reports {
    public class ReportTemplateContent : IEquatable<ReportTemplateContent> {
        public string Header { get; protected set; }
        public string Body { get; protected set; }
        public string Footer { get; protected set; }

        protected ReportTemplateContent() {}

        public ReportTemplateContent(string header, string body, string footer) {
            Header = header;
            Footer = footer;
            Body = body;
        }

        /// <summary>
        /// `other` must be non-null, since its properties are read directly; two nulls in the same
        /// slot compare equal.
        /// </summary>
        public bool Equals(ReportTemplateContent other) {
            return this.Header == other.Header &&
                   this.Body == other.Body &&
                   this.Footer == other.Footer;
        }

        /// <summary>
        /// The copy is always the base type, so copying an executable instance drops its alias
        /// provider and expressions.
        /// </summary>
        public ReportTemplateContent Copy() {
            return new ReportTemplateContent(Header, Body, Footer);
        }
    }
}
