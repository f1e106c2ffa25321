/*
 * Tokenizes filter text in one left-to-right pass. Each token is classed by its first character as
 * a quoted string, an alias (V or v followed by digits), a number, a run of letters, or a single
 * other character. Each token is passed with its start index and type to the delegate, and the
 * delegate's returned string is appended to the output. Runs of whitespace become a single space
 * and never reach the delegate. A lone V and an unclosed quote throw ParseException.
 */
using System;
using System.Text;

namespace CymeVik.Business.DataSetNS.Filters.FilterParsing
{
	public sealed class FilterParser
	{
		#region Enums

		public enum FilterTokenType
		{
			NotSet = 0,

			Alias,

			Number,

			NonAlphaNumericChar,

			QuotedString,

			Text,
		} // enum

		#endregion



		#region Fields

		/// <summary>
		/// Receives the token text, its zero-based start index and its type, and returns the text
		/// to write in its place.
		/// </summary>
		private readonly Func<string, int, FilterTokenType, string> _tokenFoundDelegate;
		/// <summary>
		/// Output buffer shared by all calls; Parse clears it first, so an instance can be reused
		/// but must run only one Parse at a time.
		/// </summary>
		private readonly StringBuilder _newSql = new StringBuilder();

		#endregion



		#region Constructors

		public FilterParser(Func<string, int, FilterTokenType, string> tokenFoundDelegate)
		{
			_tokenFoundDelegate = tokenFoundDelegate;
		} // constructor

		#endregion



		#region Public Methods

		/// <summary>
		/// Each Parse* helper returns the index of the last character it consumed, and the loop's
		/// ++i moves past it. The 'V' test comes before the letter test, so any V or v not followed
		/// by a digit throws, even at the start of a word. A minus directly before a digit starts a
		/// number, so "V1-2" yields V1 and then -2.
		/// </summary>
		public string Parse(string predicate)
		{
			_newSql.Clear();
			for (int i = 0; i < predicate.Length; ++i)
			{
				var aChar = predicate[i];
				if (aChar == '\'')
				{
					i = ParseQuotedString(predicate, i);
				}
				else if ((aChar == 'V') || (aChar == 'v'))
				{
					i = ParseAlias(predicate, i);
				}
				else if (IsValidNumber(predicate, i))
				{
					i = ParseNumber(predicate, i);
				}
				else if (Char.IsLetter(aChar))
				{
					i = ParseText(predicate, i);
				}
				else if (Char.IsWhiteSpace(aChar))
				{
					// Any whitespace character is written as a plain space, and a run of them is
					// written once.
					if (!WasPriorCharacterWhiteSpace(predicate, i))
					{
						_newSql.Append(' ');
					}
				}
				else
				{
					// Every other character is its own token, so "<=" reaches the delegate as two
					// tokens.
					_newSql.Append(_tokenFoundDelegate(aChar.ToString(), i, FilterTokenType.NonAlphaNumericChar));
				}
			}

			return _newSql.ToString();
		} // method

		#endregion



		#region Private Methods

		/// <summary>
		/// Consumes letters only, so "abc1" gives the Text token "abc" followed by the Number "1".
		/// A letter at the last position gives a one-character token.
		/// </summary>
		private int ParseText(string predicate, int currentIndex)
		{
			int startIndex = currentIndex;
			int endIndex = currentIndex;

			for (int i = currentIndex + 1; i < predicate.Length; ++i)
			{
				endIndex = i;
				if (!Char.IsLetter(predicate[i]))
				{
					endIndex = i - 1;
					break;
				} // if
			} // for each character

			string token = predicate.Substring(startIndex, (endIndex - startIndex + 1));
			string newToken = _tokenFoundDelegate(token, startIndex, FilterTokenType.Text);
			_newSql.Append(newToken);
			
			return endIndex;
		} // method


		/// <summary>
		/// Continues while IsValidNumber holds and stops at a second '.'. For example, "3.5.1"
		/// gives "3.5" and then ".1". Because IsValidNumber accepts '-' before a digit, "1-2" stays
		/// a single token, and "5." ends as "5.".
		/// </summary>
		private int ParseNumber(string predicate, int currentIndex)
		{
			int startIndex = currentIndex;
			int endIndex = currentIndex;
			bool foundDecimal = false;

			for (int i = currentIndex + 1; i < predicate.Length; ++i)
			{
				endIndex = i;
				if (predicate[i] == '.')
				{
					if (foundDecimal)
					{
						endIndex = i - 1;
						break;
					} // if
					foundDecimal = true;
				} // if
				else if (!IsValidNumber(predicate, i))
				{
					endIndex = i - 1;
					break;
				} // if
			} // for each character

			string token = predicate.Substring(startIndex, (endIndex - startIndex + 1));
			string newToken = _tokenFoundDelegate(token, startIndex, FilterTokenType.Number);
			_newSql.Append(newToken);

			return endIndex;
		} // method


		/// <summary>
		/// For "V12 = 3" the token is "V12". The position in the error message is one-based.
		/// </summary>
		private int ParseAlias(string predicate, int currentIndex)
		{
			// First make sure this is really an alias
			if (((currentIndex + 1) >= predicate.Length) || !Char.IsNumber(predicate[currentIndex + 1]))
			{
				Common.Core.Errors.CymeVikError anError = Common.Core.Errors.ErrorDefinition.Expression.InvalidCodeOrInactiveVariable.ToError("V");
				var vm = new Common.Core.Validation.ValidationMessage(Common.Core.Constants.ErrorCode.FilterHasInvalidAlias, "V", currentIndex + 1);
				throw new CymeVik.Core.ParseException("Lone V found at position " + (currentIndex + 1), anError, vm);
			} // if

			int endIndex = currentIndex;
			for (int i = currentIndex + 1; i < predicate.Length; ++i)
			{
				endIndex = i;
				if (!Char.IsNumber(predicate[i]))
				{
					endIndex = i - 1;
					break;
				} // if
			} // for each character

			string token = predicate.Substring(currentIndex, (endIndex - currentIndex + 1));
			string newToken = _tokenFoundDelegate(token, currentIndex, FilterTokenType.Alias);
			_newSql.Append(newToken);

			return endIndex;
		} // method


		/// <summary>
		/// The opening run of quotes closes the string when it is even, as in the empty string
		/// "''", and stays open when it is odd. Later, an odd run closes the string, while an even
		/// run is treated as escaped quotes. For example, "'it''s'" ends only at its last quote,
		/// and "'''x'" is a quoted string containing one quote followed by x.
		/// </summary>
		private int ParseQuotedString(string predicate, int currentIndex)
		{
			// First make sure there is at least one character in the quoted string
			if ((currentIndex + 1) >= predicate.Length)
			{
				string message = "Lone quote at the end of the filter: " + (currentIndex + 1);
				Common.Core.Errors.CymeVikError anError = Common.Core.Errors.ErrorDefinition.General.UnexpectedError.ToError(message);
				var vm = new Common.Core.Validation.ValidationMessage(Common.Core.Constants.ErrorCode.FilterHasMissingEndQuote, "", currentIndex + 1);
				throw new CymeVik.Core.ParseException(message, anError, vm);
			} // if
			
			int startIndex = currentIndex;
			int endIndex = -1;
			bool previousCharacterIsQuote = true;
			for (int i = currentIndex; i < predicate.Length; ++i)
			{
				if (predicate[i] == '\'')
				{
					int numberOfConsecutiveQuotes = GetNumberOfConsecutiveQuotes(predicate, i);
					i += (numberOfConsecutiveQuotes - 1); // minus one because the for loop will index by one
					bool foundEscapedQuote = ((numberOfConsecutiveQuotes % 2) == 1); // Usually we find the end quote, but not if there are an odd number of them in a row

					if ((previousCharacterIsQuote && !foundEscapedQuote) || (!previousCharacterIsQuote && foundEscapedQuote))
					{
						// end quote
						endIndex = i;

						// Found
						break;
					}
				}

				previousCharacterIsQuote = false;
			} // for each character


			// Unlike the alias error, this message gives the zero-based start index and all the
			// text from the opening quote onward.
			if (endIndex == -1)
			{
				string quotedString = predicate.Substring(startIndex, (predicate.Length - startIndex));
				string message = "Missing end quote: " + quotedString;
				Common.Core.Errors.CymeVikError anError = Common.Core.Errors.ErrorDefinition.General.UnexpectedError.ToError(message);
				var vm = new Common.Core.Validation.ValidationMessage(Common.Core.Constants.ErrorCode.FilterHasMissingEndQuote, quotedString, startIndex);
				throw new CymeVik.Core.ParseException(message, anError, vm);
			}

			string token = predicate.Substring(startIndex, (endIndex - startIndex + 1));
			string newToken = _tokenFoundDelegate(token, startIndex, FilterTokenType.QuotedString);
			_newSql.Append(newToken);

			return endIndex;
		} // method

		#endregion



		#region Private Static Methods

		/// <summary>
		/// Counts the run of quotes starting at startIndex; the caller has already checked that
		/// that character is a quote, so the result is at least 1.
		/// </summary>
		private static int GetNumberOfConsecutiveQuotes(string predicate, int startIndex)
		{
			int numberOfQuotes = 1;
			for (int i = startIndex + 1; i < predicate.Length; ++i)
			{
				if (predicate[i] != '\'')
				{
					break;
				} // if
				++numberOfQuotes;
			} // for each character

			return numberOfQuotes;
		} // method


		/// <summary>
		/// Accepts a digit, a '-' followed by a digit or '.', or a '.' followed by a digit, so
		/// "-5", "-.5" and ".5" each start a number.
		/// </summary>
		private static bool IsValidNumber(string predicate, int currentIndex)
		{
			char aChar = predicate[currentIndex];

			// Is a number
			if (Char.IsNumber(aChar))
			{
				return true;
			}

			// Is a minus sign
			if (aChar == '-' && predicate.Length > currentIndex + 1)
			{
				char nextChar = predicate[currentIndex + 1];
				if ( // Is a valid number
					Char.IsNumber(nextChar) ||

					// Is a decimal
					(nextChar == '.'))
				{
					return true;
				}
			}

			// Is a decimal
			if (aChar == '.' && predicate.Length > currentIndex + 1 && Char.IsNumber(predicate[currentIndex + 1]))
			{
				return true;
			}

			// Not a number
			return false;
		} // method


		/// <summary>
		/// Returns false at index 0, so leading whitespace still produces one space.
		/// </summary>
		private static bool WasPriorCharacterWhiteSpace(string predicate, int currentIndex)
		{
			return (currentIndex != 0) && Char.IsWhiteSpace(predicate[currentIndex - 1]);
		} // method

		#endregion

	} // class FilterParser
} // namespace
