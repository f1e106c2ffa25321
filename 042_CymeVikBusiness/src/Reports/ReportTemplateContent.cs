/*
 * Holds a template's header, body and footer text, which can be set from outside only through the
 * constructor; Equals compares all three strings by value and Copy returns a new instance with the
 * same strings.
 */
using System;

namespace CymeVik.Business.Reports
{
	public class ReportTemplateContent : IEquatable<ReportTemplateContent>
	{
		public string Header { get; protected set; }
		public string Body { get; protected set; }
		public string Footer { get; protected set; }

		protected ReportTemplateContent()
		{}

		public ReportTemplateContent(string header, string body, string footer)
		{
			Header = header;
			Footer = footer;
			Body = body;
		}

		public bool Equals(ReportTemplateContent other)
		{
			// Null parts equal only null parts, and other must not be null.
			return Header == other.Header && Body == other.Body && Footer == other.Footer;
		}

		public ReportTemplateContent Copy()
		{
			return new ReportTemplateContent(Header, Body, Footer);
		}
	}
}
