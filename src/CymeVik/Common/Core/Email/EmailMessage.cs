/*
 * Holds the addresses, subject, and text and HTML bodies of one email, and converts the message to
 * and from an XML document with an email root element and one child element per property. FromXml
 * and FromXmlFile both load an XmlDocument and pass it to FromXmlDocument. GetXml and WriteXml
 * both build their document through CreateXmlDocument. Send hands the whole message to Emailer.
 */
using System;
using System.IO;
using System.Xml;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Email
{
    ///<summary>
    /// Contains everything needed to send an email. This includes email addresses both HTML and Text bodies of an email.
    ///</summary>
    ///<example>
    ///<code lang="CS">
    /// EmailMessage email = new EmailMessage();
    /// email.Subject = "Subject of the email";
    /// email.TextBody = "The body of the email.";
    /// email.HtmlBody = "&lt;h1&gt;Dear Support&lt;/h1&gt; &lt;p&gt;How are you?&lt;/p&gt;";
    /// 
    /// email.Send();
    ///</code>
    ///</example>
	[Serializable]
	public class EmailMessage
	{
		public string CC { get; set; }
		public string From { get; set; }
		public string HtmlBody { get; set; }
		public string ReplyToDisplayName { get; set; }
		public string ReplyToEmail { get; set; }
		public string Subject { get; set; }
		public string TextBody { get; set; }
		public string To { get; set; }

		public static EmailMessage FromXml(string xml)
		{
			var document = new XmlDocument();
			document.LoadXml(xml);
			return FromXmlDocument(document);
		}

		public static EmailMessage FromXmlDocument(XmlDocument document)
		{
			// The root is found by absolute path, so a document whose top element is not named
			// email gives a null root, and that null is passed to every XmlUtils.GetInnerText call
			// below.
			XmlNode root = document.SelectSingleNode("/email");
			var message = new EmailMessage
							{
								To = XmlUtils.GetInnerText(root, "to"),
								CC = XmlUtils.GetInnerText(root, "cc"),
								From = XmlUtils.GetInnerText(root, "from"),
								ReplyToDisplayName = XmlUtils.GetInnerText(root, "replyToDisplayName"),
								ReplyToEmail = XmlUtils.GetInnerText(root, "replyToEmail"),
								Subject = XmlUtils.GetInnerText(root, "subject"),
								TextBody = XmlUtils.GetInnerText(root, "textBody"),
								HtmlBody = XmlUtils.GetInnerText(root, "htmlBody")
							};
			return message;
		}

		public static EmailMessage FromXmlFile(string fileName)
		{
			var document = new XmlDocument();
			document.Load(fileName);
			return FromXmlDocument(document);
		}

		/// <summary>
		/// The element names written here must match those read in FromXmlDocument; renaming one in
		/// only one place loses that field when the XML is read back.
		/// </summary>
		private XmlDocument CreateXmlDocument()
		{
			var document = new XmlDocument();
			XmlElement node = document.CreateElement("email");
			document.AppendChild(node);
			XmlUtils.CreateElement(document, node, "to", To);
			XmlUtils.CreateElement(document, node, "cc", CC);
			XmlUtils.CreateElement(document, node, "from", From);
			XmlUtils.CreateElement(document, node, "replyToDisplayName", ReplyToDisplayName);
			XmlUtils.CreateElement(document, node, "replyToEmail", ReplyToEmail);
			XmlUtils.CreateElement(document, node, "subject", Subject);
			XmlUtils.CreateElement(document, node, "textBody", TextBody);
			XmlUtils.CreateElement(document, node, "htmlBody", HtmlBody);
			return document;
		}

		public override string ToString()
		{
			// The summary leaves out CC, reply-to and both bodies; a null From, To or Subject
			// appears as empty text because string.Format writes null arguments as nothing.
			return string.Format("From: {0} To: {1} Subject: {2}", From, To, Subject);
		}

		public string GetXml()
		{
			XmlDocument document = CreateXmlDocument();
			var writer = new StringWriter();
			document.Save(writer);
			return writer.GetStringBuilder().ToString();
		}

		///<summary>
		/// Sends the email message.
		///</summary>
		public void Send()
		{
			Emailer.SendMessage(this);
		}

		public void WriteXml(string fileName)
		{
			XmlDocument document = CreateXmlDocument();
			// The parent folder is prepared first because XmlDocument.Save throws when the target
			// directory does not exist.
			FileUtils.EnsureParentExist(fileName);
			document.Save(fileName);
		}
	}
}
