/*
 * Turns a script engine error message into HTML: the message, plus a hidden listing of the script
 * that a link can show, with the failing region highlighted. The constructor reads the line and
 * column from the message and subtracts the header's line count, so the numbers refer to the user
 * script alone. It then splits the script into the text before, at and after the error.
 * ErrorMessageForHtml builds the HTML lazily on first read. When parsing fails, Initialize has
 * already set _errorMessage to the encoded original text, so CreateMessage is never reached.
 */
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ExpressionEvaluation
{
	public class ScriptErrorMessage
	{
		/// <summary>
		/// Group 1 is the text inside "line (...)" and group 2 the text inside "column (...)". For
		/// example, "... line (15) ... column (4)" gives 15 and 4.
		/// </summary>
		private const string REGEX = @"line [(](?<1>.*)[)].*column [(](?<2>.*?)[)]";
		#region Private Members

		private string _errorMessage;
		private int _columnNumber;
		private string _errorMessagePart;
		private int _errorMessageEndPosition;
		private int _errorMessageStartPosition;
		private int _lineNumber;
		private readonly string _originalErrorMessage;
		private readonly string _script;
		private readonly string _scriptHeader;
		private string _firstHalf;
		private string _errorPart;
		private string _secondHalf;

		#endregion Private Members

		#region Public Properties

		public string ErrorMessageForHtml
		{
			get
			{
				if (_errorMessage == null)
				{
					_errorMessage = CreateMessage();
				}
				return _errorMessage;
			}
		}

		public string ErrorMessagePart
		{
			get { return _errorMessagePart; }
		}

		#endregion Public Properties

		#region Constructor(s)

		public ScriptErrorMessage(string errorMessage, string scriptHeader, string script)
		{
			_originalErrorMessage = errorMessage;
			_script = script;
			_scriptHeader = scriptHeader;
			Initialize();
		}

		#endregion Constructor(s)

		#region Private Methods

		private string CreateMessage()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(HttpUtility.HtmlEncode(_errorMessagePart));
			sb.Append(@"<br><a style='color: blue;' class='ShowCodeLink' onclick='document.getElementById(""errorMessageDiv"").style.display = document.getElementById(""errorMessageDiv"").style.display == ""none"" ? ""block"" : ""none"";return false; '>show code</a>");
			sb.Append(@"<div id='errorMessageDiv' class='CompileError' style='display: none;background: white; color: black;'>");
			sb.Append(HttpUtility.HtmlEncode(_firstHalf));
			sb.Append("<span class='CompileErrorHighlight'>");
			sb.Append(HttpUtility.HtmlEncode(_errorPart));
			sb.Append("</span>");
			sb.Append(HttpUtility.HtmlEncode(_secondHalf));
			sb.Append("</div>");

			// These replacements run after HTML encoding and over the whole builder, so they also
			// affect the message part.
			sb.Replace("\r\n", "<br>");
			sb.Replace("\t", "&nbsp;&nbsp;&nbsp;&nbsp;");

			// Shows gvv('x') and gvc('x') calls as #x. It matches the &#39; form because the
			// quotes have already been HTML-encoded.
			return Regex.Replace(Regex.Replace(sb.ToString(), @"gvv[(]&#39;(?<1>.*?)&#39;[)]", @"#$1"), @"gvc[(]&#39;(?<1>.*?)&#39;[)]", @"#$1");
		}

		private void Initialize()
		{
			Match match = Regex.Match(_originalErrorMessage, REGEX);

			if (!match.Success || match.Groups.Count != 3)
			{
				_errorMessage = HttpUtility.HtmlEncode(_originalErrorMessage);
				_errorMessagePart = _originalErrorMessage;
				return;
			}

			// int.Parse throws FormatException if a captured group is not a plain integer.
			_columnNumber = int.Parse(match.Groups[2].ToString());
			_lineNumber = int.Parse(match.Groups[1].ToString());

			// the errors include the script header which isn't actually part of the script
			_lineNumber -= StringUtils.CountSubstrings(_scriptHeader, "\r\n");

			_errorMessagePart = GetErrorMessage();

			// convert to 0 based
			--_lineNumber;

			// If either position fails, the three script parts stay null. _errorMessage is set
			// just below, though, so CreateMessage never reads them.
			_errorMessageEndPosition = GetEndingPosition();
			_errorMessageStartPosition = GetStartingPosition();

			if (_errorMessageStartPosition == -1 || _errorMessageEndPosition < 0)
			{
				_errorMessage = HttpUtility.HtmlEncode(_originalErrorMessage);
				return;
			}

			// The three substrings cover the script without overlap, [0,start), [start,end) and
			// [end,length). This requires start <= end <= script length.
			_firstHalf = _script.Substring(0, _errorMessageStartPosition);
			_errorPart = _script.Substring(_errorMessageStartPosition, _errorMessageEndPosition - _errorMessageStartPosition);
			_secondHalf = _script.Substring(_errorMessageEndPosition, _script.Length - _errorMessageEndPosition);
		}

		private int GetEndingPosition()
		{
			return StringUtils.GetPosition(_script, "\r\n", _lineNumber + 1, -2);
		}

		private string GetErrorMessage()
		{
			int headerLineCount = StringUtils.CountSubstrings(_scriptHeader, "\r\n");
			// Looks for the number as the engine reported it, including header lines, then
			// replaces the message tail with the adjusted, 1-based line.
			int messageStart = _originalErrorMessage.IndexOf("line (" + (_lineNumber + headerLineCount) + ")");
			return _originalErrorMessage.Substring(0, messageStart) + string.Format("line ({0}).", _lineNumber);
		}

		private int GetStartingPosition()
		{
			int position = StringUtils.GetPosition(_script, "\r\n", _lineNumber, _columnNumber);
			const int positionMoveAmount = 1;

			if (position == -1 || position > _script.Length)
			{
				return -1;
			}

			// Skips leading tabs so the highlight starts at the first non-tab character. A line
			// made only of tabs at the end of the script gives -1.
			while (position < _script.Length && _script[position] == '\t')
			{
				position += positionMoveAmount;
			}

			if (position >= _script.Length)
			{
				return -1;
			}

			return position;
		}
		#endregion Private Methods
	}
}
