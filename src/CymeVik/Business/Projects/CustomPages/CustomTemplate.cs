using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

using CymeVik.Core.Value;
using CymeVik.Business.Subjects;

namespace CymeVik.Business.Projects.CustomPages {
	using ProjectValue = CymeVik.Core.Value.ProjectValue;

	public class CustomTemplate {
		public string Title { get; set; }
		public string Css { get; set; }
		public string Html { get; set; }
		public string Script { get; set; }

		/// <summary>
		/// Empty defaults keep the Regex calls from getting null input unless a caller assigns
		/// null.
		/// </summary>
		public CustomTemplate() {
			this.Title = String.Empty;
			this.Css = String.Empty;
			this.Html = String.Empty;
			this.Script = String.Empty;
		}

		public void ReplaceEntityVariables(ProjectValue project, Subject subject = null) {
			if (project != null) {
				this.ReplaceProjectVariables(project);
			}
			if (subject != null) {
				this.ReplaceSubjectVariables(subject);
			}
		}

		public void ReplaceJavaScriptTags() {
			var javaScriptTags = GetJavaScriptTags(this.Html);
			var html2Script = new StringBuilder();
			// For "Hi @user!" this gives "Hi <span class='StxInlineReplaceuser'></span>!" and the
			// script "$('.StxInlineReplaceuser').html(user);", which fills the span from a script
			// variable named user.
			foreach (var javaScriptTag in javaScriptTags) {
				// A tag is replaced only where no letter or digit follows it, so "@Name" leaves
				// "@NameFull" alone, and only where no word character precedes it, so an e-mail
				// address such as "info@Name.org" is left alone.
				this.Html = Regex.Replace(this.Html, @"(?<!\w)@" + javaScriptTag + "(?![a-zA-Z0-9])", "<span class='StxInlineReplace" + javaScriptTag + "'></span>");

				html2Script.AppendFormat("$('.StxInlineReplace{0}').html({0});", javaScriptTag);
			}
			// The document-ready wrapper is added only when a tag was found, so Script is
			// otherwise unchanged.
			if (html2Script.Length > 0) {
				html2Script.Insert(0, @"$(function() {");
				html2Script.Append(@"});");
			}
			this.Script += html2Script.ToString();
		}

		/// <summary>
		/// Names come back without the @, in order of appearance, and one used twice is listed
		/// twice.
		/// </summary>
		public static IEnumerable<string> GetJavaScriptTags(string input) {
			var regexp = @"(?<!\w)@[a-zA-Z][a-zA-Z0-9]*";
			var matches = Regex.Matches(input, regexp, RegexOptions.IgnoreCase);
			var retval = new List<string>();
			foreach (var item in matches) {
				var value = ((Match)item).Value.Substring(1);		// remove @
				retval.Add(value);
			}

			return retval;
		}

		/// <summary>
		/// Unlike ReplaceTextVariableCode, this inserts the value unencoded in all three parts.
		/// </summary>
		public void ReplaceVariableCode(string code, string value) {
			this.Title = CustomTemplate.Replace(code, this.Title, value);
			this.Html = CustomTemplate.Replace(code, this.Html, value);
			this.Script = CustomTemplate.Replace(code, this.Script, value);
		}

		/// <summary>
		/// Replace the incoming code with the supplied value, careful
		/// that it does not re-evaluate previous replacements.
		/// </summary>
		/// <param name="code"></param>
		/// <param name="value"></param>
		/// <param name="replaceValue"></param>
		/// <returns></returns>
		public static string Replace(string code, string value, string replaceValue) {
			// A null value becomes empty and so erases the token. With the shorter pattern first,
			// "#ProjectName#" would leave a stray "#".
			replaceValue = replaceValue ?? @"";
			// start with the longer version, #ProjectName#, so after the shorter one #ProjectName
			return Regex.Replace(
				Regex.Replace(value,
					String.Format(@"#{0}#", code), replaceValue, RegexOptions.IgnoreCase),
				String.Format(@"#{0}\b", code), replaceValue, RegexOptions.IgnoreCase);
		}

		private void ReplaceProjectVariables(ProjectValue project) {
			this.ReplaceTextVariableCode("ProjectName", project.Name);
		}

		private void ReplaceSubjectVariables(Subject subject) {
			this.ReplaceTextVariableCode("FirstName", subject.FirstName);
			this.ReplaceTextVariableCode("MiddleInitial", subject.MiddleInitial);
			this.ReplaceTextVariableCode("LastName", subject.LastName);
		}

		/// <summary>
		/// The title gets the raw value, while the HTML and script each get their own encoding.
		/// </summary>
		private void ReplaceTextVariableCode(string code, string value) {
			this.Title = CustomTemplate.Replace(code, this.Title, value);
			this.Html = CustomTemplate.Replace(code, this.Html, WebUtility.HtmlEncode(value));
			this.Script = CustomTemplate.Replace(code, this.Script, EncodeJavaScriptString(value));
		}

		private static string EncodeJavaScriptString(string value) {
			if (value == null) {
				return null;
			}
			var sb = new StringBuilder(value.Length);
			foreach (var c in value) {
				if (Char.IsLetterOrDigit(c) || c == ' ' || c == '.' || c == ',' || c == '-') {
					sb.Append(c);
				} else {
					sb.AppendFormat("\\u{0:x4}", (int)c);
				}
			}
			return sb.ToString();
		}
	}
}
