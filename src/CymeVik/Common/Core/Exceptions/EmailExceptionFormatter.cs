/*
 * Builds an HTML exception report for email by filling a fixed HTML template with host, address
 * and HTTP request details, plus the stack trace and extended message inherited from the log-file
 * formatter. Format replaces each #Name# placeholder in turn, HTML-encoding request values or
 * building them as encoded tables. The request given to the constructor is read unconditionally in
 * Format, so it must not be null.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using System.IO;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Exceptions
{
	public class EmailExceptionFormatter : LogFileExceptionFormatter
	{
		/// <summary>
		/// Each placeholder appears once and has one Replace call in Format, so adding a field here
		/// needs a matching call there.
		/// </summary>
		private const string EmailTemplate =
			"\r\n\r\n<p>\r\n\t<style> TR { vertical-align: top; }\r\n\t</style>\r\n\t<strong><font size='4'>CymeVik\r\n\t\t\tException Report </font></strong></p>\r\n<p><font size='2'><strong><font size='4'></font></strong>&nbsp;</p>\r\n<table id='Table1' cellSpacing='0' cellPadding='2' width='600' border='1'>\r\n\t<tbody>\r\n\t\t<tr>\r\n\t\t\t<td noWrap width='150'>Exception Message:</td>\r\n\t\t\t<td><strong>#ExceptionMessage#</strong></td></tr>\r\n\t\t<tr>\r\n\t\t\t<td width='150'><font size='2'>Host Name:</font></td>\r\n\t\t\t<td><font size='2'>#HostName#</font></td></tr>\r\n\t\t<tr>\r\n\t\t\t<td noWrap width='150'><font size='2'>IP\r\n\t\t\t\t\tAddresses:</font></td>\r\n\t\t\t<td><font size='2'>#IPAddresses#</font></td></tr>\r\n\t\t<tr>\r\n\t\t\t<td noWrap width='150'><font size='2'>Request\r\n\t\t\t\t\tType:</font></td>\r\n\t\t\t<td><font size='2'>#RequestType#</font></td></tr>\r\n\t\t<tr>\r\n\t\t\t<td width='150'><font size='2'>URL</font></td>\r\n\t\t\t<td><font size='2'>#URL#</font></td></tr>\r\n\t\t<tr>\r\n\t\t\t<td width='150'><font size='2'>URL Path:</font></td>\r\n\t\t\t<td><font size='2'>#URLPath#</font></td></tr>\r\n\t\t<tr>\r\n\t\t\t<td width='150'><font size='2'>URL Parameters:</font></td>\r\n\t\t\t<td><font size='2'>#URLParameters#</font></td></tr>\r\n\t\t<tr>\r\n\t\t\t<td width='150'><font size='2'>Exception:</font></td>\r\n\t\t\t<td><font size='2'>#Exception# </font></td></tr>\r\n\t\t<tr>\r\n\t\t\t<td width='150'>\r\n\t\t\t\t<font size='2'>Extended Message:</font>\r\n\t\t\t</td>\r\n\t\t\t<td><font size='2'>#ExtendedMessage#</font></td>\r\n\t\t</tr>\r\n\t\t<tr>\r\n\t\t\t<td width='150'><font size='2'>Headers:</font></td>\r\n\t\t\t<td><font size='2'>#Headers#</font></td></tr>\r\n\t</tbody>\r\n</table></FONT>\r\n\r\n";

		private readonly HttpRequest _request;

		public EmailExceptionFormatter(HttpRequest request, string message, Exception exception) : base(message, exception)
		{
			_request = request;
		}

		public override string Format()
		{
			string hostName = DnsUtils.GetHostName();
			string ipAddresses = DnsUtils.GetIpAddresses(hostName).Trim();
			// CRLF line breaks in the address list become <br> so each address shows on its own
			// line in the HTML.
			ipAddresses = ipAddresses.Replace("\r\n", "<br>");
			string message = EmailTemplate;
			message = message.Replace("#HostName#", hostName);
			message = message.Replace("#IPAddresses#", ipAddresses);
			message = message.Replace("#RequestType#", HttpUtility.HtmlEncode(_request.RequestType));
			message = message.Replace("#ExceptionMessage#", HttpUtility.HtmlEncode(Exception.Message));
			message = message.Replace("#Headers#", GetRequestHeadersTable(_request));
			message = message.Replace("#URL#", HttpUtility.HtmlEncode(_request.Url.ToString()));
			message = message.Replace("#URLPath#", HttpUtility.HtmlEncode(_request.Path));
			message = message.Replace("#URLParameters#", GetParametersTable(_request));
			// The stack trace is encoded before CRLF is turned into <br>, so the inserted tags
			// stay markup instead of being escaped.
			message = message.Replace("#Exception#", HttpUtility.HtmlEncode(StackTrace).Replace("\r\n", "<br>"));
			string extendedMessage = ExtendedMessage;
			// Wraps the text between Begin and End Executable Template markers in a code element,
			// then repeats the end marker after a label and again inside an HTML comment.
			// Singleline lets .*? span lines, and because the match is lazy it stops at the
			// nearest end marker, so several templates in one message are handled separately.
			extendedMessage = Regex.Replace(extendedMessage,
				@"(?<1>[ #]+Begin Executable Template[ #]+)(?<2>.*?)(?<3>[ #]+End Executable Template[ #]+)",
				"<br>$1<br><code>$2</code><br>$3#### Original Code ####<!--$3-->", RegexOptions.Singleline);
			// Escapes < and then > only inside code elements, so template source shows as literal
			// text while the <br> tags added above stay markup.
			extendedMessage = StringUtils.ReplaceStringBetweenTags(extendedMessage, "<code>", "</code>", "<", "&lt;", false, false);
			extendedMessage = StringUtils.ReplaceStringBetweenTags(extendedMessage, "<code>", "</code>", ">", "&gt;", false, false);
			message = message.Replace("#ExtendedMessage#", extendedMessage);
			return message;
		}

		private static string GetParametersTable(HttpRequest request)
		{
			var table = "<table>";
			try
			{
				// The test is a substring search for the letter p anywhere in the query string
				// text. The collection is then built from request["p"], and any exception while
				// doing so is caught below and shown as a table row.
				if (request.QueryString.ToString().IndexOf("p") != -1)
				{
					var p = new ParameterCollection(request["p"]);
					foreach (System.Collections.DictionaryEntry de in p.Parameters)
					{
						var key = (string) de.Key;
						var val = (string) de.Value;
						// Every ST_ occurrence in a key is removed for display, not just a leading
						// one.
						key = key.Replace("ST_", "");
						table += string.Format("<tr><td>{0}</td><td>{1}</td></tr>", HttpUtility.HtmlEncode(key), HttpUtility.HtmlEncode(val));
					}
				}
			}
			catch (Exception ex)
			{
				// Rows already added are kept and one error row with the stack trace is appended,
				// so the table is still closed and returned.
				table += string.Format("<tr><td>An error occurred:</td><td>{0}</td></tr>", HttpUtility.HtmlEncode(ex.StackTrace));	
			}
			table += "</table>";
			return table;
		}

		private static string GetRequestHeadersTable(HttpRequest request)
		{
			var table = "<table>";
			foreach (string key in request.Headers.AllKeys)
			{
				// Each header name gets one row; NameValueCollection's indexer joins repeated
				// values for the same name with commas.
				table += string.Format("<tr><td>{0}</td><td>{1}</td></tr>", HttpUtility.HtmlEncode(key), HttpUtility.HtmlEncode(request.Headers[key]));
			}
			table += "</table>";
			return table;
		}
	}
}
