using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

// ReSharper disable RedundantStringFormatCall
namespace CymeVik.Common.Core.Utils
{
    /// <summary>
    /// Static string helpers shared across the application. Every method is stateless, and most of
    /// them return the input unchanged when it is null or empty rather than throwing.
    /// </summary>
    public static class StringUtils
    {
        #region +Constants+

        /// <summary>
        /// Used both to escape in CreateEscapedDelimitedString and to unescape in
        /// SplitAndUnEscapeDelimiter, so the two only round-trip while they share this character.
        /// </summary>
        private const char EscapeChar = '\\';

        /// <summary>
        /// Kept as one array so TrimLeadingZeros does not allocate a new trim set on every call.
        /// </summary>
        private static readonly char[] CharZero = new char[] { '0' };

        #endregion +Constants+

        #region +Methods+

        #region +Public+

        /// <summary>
        /// Adds the double quotes to the start and end of the string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static string AddDoubleQuotes(string value)
        {
            return "\"" + value + "\"";
        }

        /// <summary>
        /// Adds the spaces before capitals and uppercase id.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static string AddSpacesBeforeCapitalsAndUppercaseId(string value)
        {
            bool first = true;

            string holderString = value;


            // After a space is inserted, i is bumped so the same capital, now one place to the
            // right, is not checked again. Without the bump the loop would insert spaces forever.
            // The first character never gets a space, even when it is upper case.
            for (int i = 0; i < holderString.Length; i++)
            {
                if (char.IsUpper(holderString[i]) && !first)
                {
                    holderString = holderString.Substring(0, i) + " " + holderString.Substring(i);
                    // Example: "SubjectId" becomes "Subject Id" here and "Subject ID" after the
                    // second pass.
                    i++;
                }
                first = false;
            }

            // Split on single spaces so that runs of single letters from an acronym can be glued
            // back together below.
            string[] parts = holderString.Split(' ');
            holderString = "";
            string lastString = "";
            foreach (string part in parts)
            {
                if (holderString != "")
                {
                    holderString += " ";
                }

                // Two one-letter parts in a row come from consecutive capitals, so the separator
                // just added is removed again. Example: "ABCode" becomes "A B Code" and then "AB
                // Code".
                if (part.Length == 1 && lastString.Length == 1)
                {
                    holderString = holderString.Remove(holderString.Length - 1, 1);
                }

                // The compare trims and ignores case, so "id", "Id" and "ID" all come out as "ID".
                if (IsEqualIgnoreCase(part, "id"))
                {
                    holderString += part.ToUpper();
                }
                else
                {
                    holderString += part;
                }

                lastString = part;
            }
            // Underscores turn into spaces only after the split, so they never count as word
            // breaks for the acronym or ID rules above.
            holderString = holderString.Replace("_", " ");

            return holderString;
        }

        /// <summary>
        /// Appends the specified max length.
        /// </summary>
        /// <param name="maxLength">Length of the max.</param>
        /// <param name="value">The value.</param>
        /// <param name="suffix">The suffix.</param>
        /// <returns></returns>
        public static string Append(int maxLength, string value, string suffix)
        {
            if (string.IsNullOrEmpty(value))
            {
                return suffix;
            }
            
            // When the result is cut, GetShortString keeps it within maxLength, and the suffix is
            // used as the cut marker instead of "...". A null or empty value returns the suffix as
            // is, even if it is longer than maxLength.
            if ((value.Length + suffix.Length) > maxLength)
            {
                return GetShortString(maxLength, value, suffix);
            }
            return value + suffix;
        }

        /// <summary>
        /// Converts to boolean.
        /// </summary>
        /// <param name="value">The src value.</param>
        /// <returns>bool</returns>
        public static bool ConvertToBoolean(string value)
        {
            // Null, empty and whitespace-only strings all give false. Otherwise only a
            // case-insensitive "true" gives true, so "1" and "yes" are false.
            if (IsEmpty(value)) return false;

            return value.ToLower() == "true";
        }

        public static bool Contains(string searchIn, string searchFor)
        {
            // The compare is culture-sensitive and ignores case. Both arguments must be non-null.
            return searchIn.IndexOf(searchFor, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// Copies the string the given number of times.
        /// </summary>
        /// <param name="stringToCopy">The string to copy.</param>
        /// <param name="numberOfCopies">The number of copies.</param>
        /// <returns></returns>
        public static string CopyString(string stringToCopy, int numberOfCopies)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < numberOfCopies; i++)
            {
                builder.Append(stringToCopy);
            }
            return builder.ToString();
        }

        public static int CountSubstrings(string source, string substring)
        {
            int count = 0;
            // The source is cut one character past each hit, so matches may overlap. Example:
            // "aaa" with "aa" counts 2.
            for (int indexOf = source.IndexOf(substring); indexOf != -1; indexOf = source.IndexOf(substring))
            {
                count++;
                source = source.Substring(indexOf + 1);
            }
            return count;
        }

        /// <summary>
        /// Creates an escaped delimited string.
        /// </summary>
        /// <param name="delimiter">The delimiter.</param>
        /// <param name="values">The values.</param>
        /// <returns></returns>
        public static string CreateEscapedDelimitedString(char delimiter, IEnumerable values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            StringBuilder builder = new StringBuilder();
            foreach (object valueObject in values)
            {
                // Each occurrence of the delimiter inside a value is prefixed with EscapeChar so
                // the split side can tell it apart from a separator. Example: with ',' the values
                // "a,b" and "c" give "a\,b,c".
                string value = valueObject.ToString().Replace(delimiter.ToString(CultureInfo.InvariantCulture), EscapeChar + delimiter.ToString(CultureInfo.InvariantCulture));
                builder.Append(value + delimiter);
            }

            // Drops the trailing delimiter that the loop always appends. An empty sequence gives
            // "".
            if (builder.Length > 0)
                builder.Length--;

            return builder.ToString();
        }

        /// <summary>
        /// Empties if null.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static string EmptyIfNull(string value)
        {
            return value ?? "";
        }

        /// <summary>
        /// Ensures the value ends with the specified suffix.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="suffix">The ending.</param>
        /// <returns></returns>
        public static string EnsureEndsWith(string value, string suffix)
        {
            if (value == null)
            {
                return suffix;
            }

            if (!value.EndsWith(suffix))
            {
                return value + suffix;
            }

            return value;
        }


        public static string EscapeCharacter(string value, string character, string escapeCharacter)
        {
            return IsEmpty(value) ? value : value.Replace(character, escapeCharacter+character);
        }

        /// <summary>
        /// Escapes the single quote.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static string EscapeSingleQuoteForSql(string value)
        {
            return IsEmpty(value) ? value : value.Replace("'", "''");
        }

        public static string FormatMe(this string value, params object[] parameters)
        {
            return string.Format(value, parameters);
        }

        /// <summary>
        /// Gets the delimited string.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <param name="delimiter">The delimiter.</param>
        /// <returns></returns>
        public static string GetDelimitedString<T>(this IEnumerable<T> collection, string delimiter)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
           
            // string.Join calls ToString on each item, and null items become empty text.
            return string.Join(delimiter, collection);
        }

        /// <summary>
        /// Gets the delimited string.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <param name="delimiter">The delimiter.</param>
        /// <returns></returns>
        public static string GetDelimitedString(IEnumerable collection, string delimiter)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            StringBuilder builder = new StringBuilder();
            foreach (object defObject in collection)
            {
                // A separator goes in only once the builder has content. Because of that, leading
                // items whose text is empty get no separator before the next item.
                if (builder.Length>0)
                {
                    builder.Append(delimiter);
                }
                builder.Append(defObject.ToString());
            }

            return builder.ToString();
        }

       

        /// <summary>
        /// Gets the delimited string.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <param name="delimiter">The delimiter.</param>
        /// <param name="prePend">The pre pend.</param>
        /// <returns></returns>
        public static string GetDelimitedString(ICollection collection, string delimiter, string prePend)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            StringBuilder builder = new StringBuilder();
            foreach (object defObject in collection)
            {
                if (builder.Length > 0)
                {
                    builder.Append(delimiter);
                }
                // The prefix goes before every item, including the first. Example: items 1 and 2
                // with ", " and "@" give "@1, @2".
                builder.Append(prePend).Append(defObject.ToString());
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns a generic list parsed from a string delimiter.  If the string provided starts with the delimiter, the first item will be an empty string. If the string ends in the delimiter, the last item will be an empty string.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="delimiter">The delimiter.</param>
        /// <returns>List&lt;System.String&gt;</returns>
        public static List<string> GetListFromDelimiter(string text, string delimiter)
        {
            if (text == null) throw new ArgumentNullException("text");
            if (delimiter == null) throw new ArgumentNullException("delimiter");

            int position = 0;
            // Matching is ordinal. Example: "a,,b" with "," gives "a", "", "b". An empty text
            // gives an empty list.
            int selectedValue = text.IndexOf(delimiter, StringComparison.Ordinal);
            List<string> values = new List<string>();

            while (selectedValue != -1)
            {
                string value = text.Substring(position, selectedValue - position);
                // Moves past the whole delimiter, so delimiters longer than one character are cut
                // out cleanly.
                position = selectedValue + delimiter.Length;
                selectedValue = text.IndexOf(delimiter, position, StringComparison.Ordinal);
                values.Add(value);
            }

            // Text after the last delimiter is added only when some remains.
            if (position < text.Length)
            {
                string value = text.Substring(position);
                values.Add(value);
            }

            return values;
        }

        /// <summary>
        /// Gets the occurrence count.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="checkForValue">The check for value.</param>
        /// <returns>int</returns>
        public static int GetOccurrenceCount(string value, string checkForValue)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(checkForValue))
            {
                return 0;
            }

            int count = 0;

            // Each search restarts one character after the previous hit, so overlapping matches
            // count. Example: "aaaa" with "aa" gives 3. LineCount, by contrast, does not count
            // overlaps.
            for (int position = value.IndexOf(checkForValue, StringComparison.Ordinal); position != -1; position = value.IndexOf(checkForValue, position + 1, StringComparison.Ordinal))
            {
                count++;

            }

            return count;
        }

        /// <summary>
        /// Gets the position of the character, in which you search the line Feed character in the string line feed + returns the character after the line feed.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="lineFeed">The line feed.</param>
        /// <param name="lineNumber">The line number.</param>
        /// <param name="charNumber">The char number.</param>
        /// <returns></returns>
        public static int GetPosition(string value, string lineFeed, int lineNumber, int charNumber)
        {
            int position = 0;
            // lineNumber is zero-based. Line 0 starts at position 0, and each step skips past one
            // lineFeed.
            for (int i = 0; i < lineNumber; i++)
            {
                position = value.IndexOf(lineFeed, position);
                if (position == -1)
                {
                    // The lineFeed was not found with given lineNumber 
                    return -1;
                }
                position += lineFeed.Length;
            }

            // Example: "ab\ncd" with "\n", line 1, char 1 gives 3+1 = 4, which is 'd'.
            int newPos = position + charNumber;

            // A position at or past the end of the string counts as not found, the same as a
            // missing line.
            if (newPos >= value.Length)
            {
                newPos = -1;
            }

            return newPos;
        }

        /// <summary>
        /// Gets the short string.
        /// </summary>
        /// <param name="maxLength">Maximum allowed  length of the string</param>
        /// <param name="value">String to be manipulated </param>
        /// <returns>The value cut to the maximum length, ending with "..." when it was cut.</returns>
        /// <remarks></remarks>
        public static string GetShortString(int maxLength, string value)
        {
            return GetShortString(maxLength, value, "...");
        }

        /// <summary>
        /// Gets the short string.
        /// </summary>
        /// <param name="maxLength">Max Length</param>
        /// <param name="value">String to be manipulated</param>
        /// <param name="shortendStringIndicator">Shorteneded String Indicator</param>
        /// <returns>The value cut to the maximum length, ending with the shortened string indicator when it was cut.</returns>
        /// <remarks></remarks>
        public static string GetShortString(int maxLength, string value, string shortendStringIndicator)
        {
            if (string.IsNullOrEmpty(value))
            {
                return "";
            }
            
            if (value.Length <= maxLength)
            {
                return value;
            }

            // The indicator counts toward maxLength. Example: max 10 with "..." keeps 7 characters
            // plus "..." for 10 in all. maxLength must be at least the indicator's length, or
            // Substring throws.
            int cutOff = maxLength - shortendStringIndicator.Length;

            return value.Substring(0,cutOff) + shortendStringIndicator;
        }

        /// <summary>
        /// Returns the string after the text of the given tolken
        /// </summary>
        /// <param name="value">The string to search in.</param>
        /// <param name="token">The token to search for.</param>
        /// <returns>The string after the last token found.</returns>
        public static string GetStringAfterLastToken(string value, string token)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            
            if (!value.Contains(token))
            {
                return value;
            }
            // The result is the text after the last occurrence. A token at the very end gives "".
            return value.Substring(value.LastIndexOf(token) + token.Length);
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <param name="condition">if set to <c>true</c> [condition].</param>
        /// <param name="trueText">The true text.</param>
        /// <param name="falseText">The false text.</param>
        /// <returns>string</returns>
        public static string GetText(bool condition, string trueText, string falseText)
        {
            if (!condition)
            {
                return falseText;
            }
            return trueText;
        }

        /// <summary>
        /// To the stream.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.IO.Stream</returns>
        public static Stream ToStream(this string value)
        {
            // ASCII encoding turns every non-ASCII character into '?', so this stream does not
            // keep Unicode text as it was.
            return new MemoryStream(System.Text.Encoding.ASCII.GetBytes(value));
        }

        public static TextReader GetTextReader(this StringBuilder builder)
        {
            // The reader works on a copy of the builder's text taken now, so later appends are not
            // seen.
            return new StringReader(builder.ToString());
        }

        public static TextWriter GetTextWriter(this StringBuilder builder)
        {
            // The writer appends straight into the given builder.
            return new StringWriter(builder);
        }

        /// <summary>
        /// Takes a string value and indents it by a given indent level, using tab characters to represent the indentation.
        /// </summary>
        /// <param name="indentLevel">The indent level.</param>
        /// <param name="value">The value.</param>
        /// <returns>string</returns>
        public static string Indent(int indentLevel, string value)
        {
            string tabs = "";
            for (int i = 0; i < indentLevel; i++)
            {
                tabs += "\t";
            }
            
            //make sure the first one gets like an indent
            if (value.StartsWith("\r\n"))
            {
                return value.Replace("\r\n", "\r\n" + tabs);
            }
            else
            {
                return tabs + value.Replace("\r\n", "\r\n" + tabs);
            }
        }

        public static int IndexOfStringBetweenTags(string value, string startTag, string endTag, string find)
        {
            return IndexOfStringBetweenTags(value, startTag, endTag, find, 0);
        }

        public static int IndexOfStringBetweenTags(string value, string startTag, string endTag, string find, int startIndex)
        {
            // For each start tag, the search runs only up to the first end tag after it. The
            // result is an index into the whole value, not into the tagged part.
            for (int tagPosition = value.IndexOf(startTag, startIndex); tagPosition > -1; tagPosition = value.IndexOf(startTag, tagPosition + 1))
            {
                int tagEndingPosition = value.IndexOf(endTag, tagPosition);
                // Stops at the first start tag that has no end tag after it, because later start
                // tags cannot have one either.
                if (tagEndingPosition <= -1) break;

                int relativeIndex = value.Substring(tagPosition + startTag.Length, Math.Max(0, tagEndingPosition - tagPosition - startTag.Length)).IndexOf(find);

                if (relativeIndex > -1)
                {
                    return relativeIndex + tagPosition + startTag.Length;
                }

            }

            return -1;
        }

        public static string InsertAtInterval(string value, int interval, string insertionText)
        {
            // if the interval is zero then there is no interval
            if (interval <= 0)
                return value;
            
            StringBuilder sb = new StringBuilder(value);

            // The count comes from the original length. Example: "abcdef" with interval 3 and "-"
            // inserts at 3 and then at 7, giving "abc-def-".
            int numberOfWrites = value.Length / interval;
            for (int i = 0; i < numberOfWrites; i++)
            {
                // need to figure out where this loop is
                int position = i * insertionText.Length;
               
                // the following line just gives the number of intervals for that number of iterations
                // so if the interval length is 3 and the text being inserted is --- then we want
                // positions 3, 9, 15 to get the text
                // loop 1 = 3 * 0 + (3*(0+1))
                // loop 2 = 3 * 1 + (3*(1+1))
                // loop 3 = 3 * 2 + (3*(2+1))
                // loop 4 = 3 * 3 + (3*(3+1))
                // loop 0..n = insertText * loop# + intervals * (loop#+1)
                position += (i + 1) * interval;

                sb.Insert(position, insertionText);
            }

                return sb.ToString();
        }


        /// <summary>
        /// Determines whether the specified value is empty
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// 	<c>true</c> if the specified value is empty; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsEmpty(this string value)
        {
            // Whitespace-only strings count as empty.
            if (value == null || value.Trim().Length == 0) return true;
            return false;
        }

        public static bool IsEqualIgnoreAllWhiteSpace(string string1, string string2)
        {
            string word1 = RemoveAllWhitespace(string1);
            string word2 = RemoveAllWhitespace(string2);
            // Equality is ordinal once \r, \n, \t and spaces are removed.
            return word1 == word2;
        }

        /// <summary>
        /// Determines whether the specified string1 is equal to the specified string 2 after trimming
        /// </summary>
        /// <param name="string1">The string1.</param>
        /// <param name="string2">The string2.</param>
        /// <returns>bool</returns>
        public static bool IsEqualAfterTrim(this string string1, string string2)
        {
            string1 = string1 == null ? String.Empty : string1.Trim();
            string2 = string2 == null ? String.Empty : string2.Trim();

            // Null and whitespace-only strings both count as equal to "".
            return String.Equals(string1, string2, StringComparison.Ordinal);
        }

        /// <summary>
        /// Determines whether the specified string1 is equal to the specified string 2 after trimming
        /// </summary>
        /// <param name="string1">The string1.</param>
        /// <param name="string2">The string2.</param>
        /// <returns>bool</returns>
        public static bool IsEqualIgnoreCase(this string string1, string string2)
        {
            string1 = string1 == null ? String.Empty : string1.Trim();
            string2 = string2 == null ? String.Empty : string2.Trim();
            
            // The compare trims first and uses the current culture, ignoring case.
            return String.Compare(string1, string2, true) == 0;
        }

        /// <summary>
        /// Determines whether the specified value is an integer.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static bool IsInteger(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            string number = value;

            for (int i = 0; i < number.Length; i++)
            {
                // char.IsNumber also accepts non-ASCII digits and other Unicode number characters.
                // A sign or decimal point fails the check, and an empty string returns true.
                if (!char.IsNumber(number[i]))
                {
                    return false;
                }
            }

            return true;
        }
        
        /// <summary>
        /// Lines the count.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="lineFeed">The line feed.</param>
        /// <returns></returns>
        public static int LineCount(string text, string lineFeed)
        {
            int index = text.IndexOf(lineFeed);

            int lines = 0;

            while (index != -1)
            {
                lines++;
                // Each search restarts after the whole lineFeed, so matches never overlap. A
                // string without a trailing lineFeed counts one line fewer than it shows.
                index = text.IndexOf(lineFeed, index + lineFeed.Length);
            }

            return lines;
        }
        
        /// <summary>
        /// Lowers the case first letter.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public static string LowerCaseFirstLetter(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            
            if (char.IsLower(text[0]))
            {
                return text;
            }

            if (text.Length == 1)
            {
                return char.ToLower(text[0]).ToString() ?? "";
            }

            // Only the first character changes, using the current culture. The rest stays as it
            // is.
            return char.ToLower(text[0]) + text.Substring(1);
        }

        /// <summary>
        /// Prepends the given value, ignoring it when it is blank.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="prependValue">The value to put in front.</param>
        /// <returns></returns>
        public static string Prepend(this string value, string prependValue)
        {
            // A null, empty or whitespace-only prefix is dropped, but value itself is never
            // trimmed.
            prependValue = string.IsNullOrWhiteSpace(prependValue) ? "" : prependValue;
            return prependValue + value;
        }

        /// <summary>
        /// Proper the case.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static string ProperCase(string value)
        {
            // Only a space starts a new word. Tabs, newlines and punctuation do not. Example:
            // "hELLO wORLD" becomes "Hello World".
            char[] newString = new char[value.Length];
            bool makeNextUpper = false;

            int count = 0;
            foreach (char chr in value)
            {
                if (makeNextUpper || count == 0)
                {
                    // A leading space, or several spaces in a row, keep the flag set until the
                    // first non-space character. That character becomes upper case.
                    if (chr != ' ')
                    {
                        // Each slot starts as '\0', so += stores the converted character as is.
                        newString[count] += char.ToUpper(chr);
                        makeNextUpper = false;
                    }
                    else
                    {
                        newString[count] += char.ToLower(chr);
                    }
                }
                else
                {
                    newString[count] += char.ToLower(chr);
                }

                if (chr == ' ')
                {
                    makeNextUpper = true;
                }

                count++;
            }

            return new string(newString);
        }
      
        /// <summary>
        /// Removes all whitespace.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static string RemoveAllWhitespace(this string value)
        {
            StringBuilder builder = new StringBuilder(value);
            builder.Replace("\n", "");
            builder.Replace("\r", "");
            builder.Replace("\t", "");
            // Spaces are removed until none are left.
            ReplaceRecursive(builder, " ", "", true);
            return builder.ToString();
        }
       
        /// <summary>
        /// Removes the extra whitespace.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static string RemoveExtraWhitespace(string value)
        {
            StringBuilder builder = new StringBuilder(value);
            // Line breaks and tabs become spaces first, so the collapse below also merges them.
            // Example: "a\r\n\tb" becomes "a b".
            builder.Replace("\n", " ");
            builder.Replace("\r", " ");
            builder.Replace("\t", " ");
            // Applied repeatedly until no double space is left, so any run of spaces ends up as
            // one.
            ReplaceRecursive(builder, "  ", " ", true);
            return builder.ToString();
        }
       
        /// <summary>
        /// Repeats the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="repeatCount">The repeat count.</param>
        /// <returns></returns>
        public static string Repeat(this string value, int repeatCount)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < repeatCount; i++)
            {
                builder.Append(value);
            }
            return builder.ToString();
        }
        
        /// <summary>
        /// Replaces at the beginning of the value.
        /// </summary>
        /// <param name="value">The value to manipulate.</param>
        /// <param name="find">The find.</param>
        /// <param name="replace">The replace.</param>
        /// <returns></returns>
        public static string ReplaceAtBeginning(string value, string find, string replace)
        {
            string result = value;
            // A null replace counts as "", so a match is simply removed.
            replace = replace ?? "";
            //if the string is found, then substitue it.
            if (!string.IsNullOrEmpty(find) && value.StartsWith(find))
            {
                result = replace + value.Substring(find.Length);
            }
            return result;
        }
      
        /// <summary>
        /// Replaces all carriage returns with br.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static string ReplaceCarriageReturnsWithBr(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            
            // "\r\n" is handled before "\n" so each Windows line break gives one "<br />", not
            // two.
            value = value.Replace("\r\n", "<br />");
            value = value.Replace("\n", "<br />");
            return value;
        }

        /// <summary>
        /// Replaces the case insensitive.
        /// </summary>
        /// <param name="searchString">The search string.</param>
        /// <param name="findString">The find string.</param>
        /// <param name="replacement">The replacement.</param>
        /// <returns></returns>
        public static string ReplaceCaseInsensitive(this string searchString, string findString, string replacement)
        {
            int count = 0;
            int position0 = 0;
            
            int position1;
            string upperString = searchString.ToUpper();
            string upperPattern = findString.ToUpper();
            
            // The value length divided by the find length is an upper bound on the number of
            // matches, times the growth per match. Example: length 4, find "x", replacement "yy"
            // adds 4, for a buffer of 8.
            int inc = (searchString.Length / findString.Length) *
                           (replacement.Length - findString.Length);
            char[] chars = new char[searchString.Length + Math.Max(0, inc)];
            
            // Both strings are upper-cased, so matching ignores case while the unmatched text
            // keeps its original case.
            while ((position1 = upperString.IndexOf(upperPattern,
                                              position0)) != -1)
            {
                for (int i = position0; i < position1; ++i)
                    chars[count++] = searchString[i];
                for (int i = 0; i < replacement.Length; ++i)
                    chars[count++] = replacement[i];
                position0 = position1 + findString.Length;
            }
            // With no match, the original instance is returned as is.
            if (position0 == 0) return searchString;
            for (int i = position0; i < searchString.Length; ++i)
                chars[count++] = searchString[i];
            return new string(chars, 0, count);
        }

        /// <summary>
        /// Replaces the first occurence of the given value with the replacement value.
        /// </summary>
        /// <param name="source">The string in which to replace the value.</param>
        /// <param name="original">The value to replace.</param>
        /// <param name="replacement">The replacement value.</param>
        /// <returns></returns>
        public static string ReplaceFirstOccurrance(string source, string original, string replacement)
        {
            if (string.IsNullOrEmpty(source))
            {
                return source;
            }

            // A null or empty source returns unchanged. Only the first match is replaced.
            int index = source.IndexOf(original);
            if (index == -1)
            {
                return source;
            } 
           
            return source.Remove(index, original.Length)

            // Insert the replacement into the point of the original 
            .Insert(index, replacement);
        }
       
        /// <summary>
        /// Replaces the last occurrence of a string.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="find">The find.</param>
        /// <param name="replacement">The replacement.</param>
        /// <returns></returns>
        public static string ReplaceLastOccurrence(string source, string find, string replacement)
        {
            // The search is ordinal and finds the last match. A missing match returns the source
            // unchanged.
            int place = source.LastIndexOf(find, StringComparison.Ordinal);
            if (place != -1)
            {

                // To do the replacement on the given portion of the string, we have to remove 
                // the original portion of the string, and insert the replacement
                return source.Remove(place, find.Length)
                // Insert the replacement into the point of the original 
                .Insert(place, replacement);
            }
            return source;
        }
        
        /// <summary>
        /// Replaces the recursive.
        /// </summary>
        /// <param name="stringToSearch">The string to search.</param>
        /// <param name="stringToFind">The string to find.</param>
        /// <param name="stringToReplace">The string to replace.</param>
        /// <param name="replaceAllOccurences">if set to <c>true</c> [replace all occurences].</param>
        /// <returns></returns>
        public static string ReplaceRecursive(this string stringToSearch, string stringToFind, string stringToReplace, bool replaceAllOccurences)
        {
            StringBuilder builder = new StringBuilder(stringToSearch);
            // With replaceAllOccurences set, replacing repeats until stringToFind no longer
            // occurs, so "   " with "  " replaced by " " ends as " ".
            ReplaceRecursive(builder, stringToFind, stringToReplace, replaceAllOccurences);
            return builder.ToString();
        }
        
        public static string ReplaceStringBetweenTags(string value, string startTag, string endTag, string replace)
        {
            StringBuilderExt sb = new StringBuilderExt(value);

            //get the first position
            int position = sb.IndexOf(startTag);

            // Replaces each start-tag-to-end-tag span, including both tags. Example: with "<!--"
            // and "-->", "a<!--x-->b" becomes "ab".
            while (position >= 0)
            {
                //find the closing tag
                int end = sb.IndexOf(endTag, position);
                // An unclosed start tag stops processing, and all text after it stays as it is.
                if (end == -1) break; //there was no end, so kick out

                //make sure there is not another begin tag before the end tag
                if (sb.Substring(position + startTag.Length, end + endTag.Length - position - startTag.Length).IndexOf(startTag) == -1)
                {
                    sb.Remove(position, (end + endTag.Length) - position);
                    sb.Insert(position, replace);

                }
                // The search resumes one character after the position where the span was replaced.
                position = sb.IndexOf(startTag, position + 1);
            }

            return sb.ToString();
        }

        public static string ReplaceStringBetweenTags(string value, string startTag, string endTag, string find, string replace, bool escapeBeginning, bool escapeEnding)
        {
            // Whitespace-only input also returns "", not the input.
            if (IsEmpty(value)) return "";

            StringBuilderExt sb = new StringBuilderExt(value);

            //get the first position
            int position = sb.IndexOf(startTag);

            //get the first end tag
            int lastEndPosition = value.IndexOf(endTag);

            // An end tag before the first start tag means the text from position 0 counts as
            // already inside a range. With "%>"/"<%" as tags, that lets the text before the first
            // script block be processed.
            if(escapeBeginning 
                && lastEndPosition > -1 
                && lastEndPosition < position)
            {
                position = 0;
            }
            
            while(position > -1)
            {
                int end = sb.IndexOf(endTag, position);
                if(end> -1)
                {

                    // Inside each range, find is a regular expression, not literal text.
                    int lengthDifference = ReplaceStringInRange(sb, find, replace, position, end);

                    lengthDifference = lengthDifference < 0 ? 0 : lengthDifference;

                    position = sb.IndexOf(startTag, position + lengthDifference + 1);

                }
                else if(escapeEnding)
                {
                    ReplaceStringInRange(sb, find, replace, position, sb.Length);
                    break;
                }
                else
                {
                    break;
                }

            }

            return sb.ToString();
        }

        public static string ReplaceStringInRange(string value, string find, string replace, int start, int end)
        {
            StringBuilderExt builder = new StringBuilderExt(value);
            ReplaceStringInRange(builder, find, replace, start, end);
            return builder.ToString();
        }

        /// <summary>
        /// Finds a regex within the given range of the given string and replaces it with the replacement.
        /// </summary>
        /// <param name="value">The string builder to manipulate.</param>
        /// <param name="find">The regex to search for.</param>
        /// <param name="replace">The replacement.</param>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        public static int ReplaceStringInRange(StringBuilderExt value, string find, string replace, int start, int end)
        {
            //extract a string to work with
            string lookAt = value.Substring(start, end - start);

            // The pattern is built on every call. Singleline lets '.' match line breaks, so a
            // match can span lines inside one range.
            Regex expression = new Regex(find, RegexOptions.Singleline);
                        //make the replacement
            lookAt = expression.Replace(lookAt, replace);

            //give the string builder the new value
            value.Remove(start, end - start);
            value.Insert(start, lookAt);
            
            return lookAt.Length - (end - start);

        }

        /// <summary>
        /// Splits the and un escape delimiter.
        /// </summary>
        /// <param name="delimiter">The delimiter.</param>
        /// <param name="delimitedString">The delimited string.</param>
        /// <returns></returns>
        public static string[] SplitAndUnEscapeDelimiter(char delimiter, string delimitedString)
        {
            if (delimitedString == null)
            {
                throw new ArgumentNullException("delimitedString");
            }

            List<string> list = new List<string>();

            int previousIndex = -1;
            for (int i = 0; i < delimitedString.Length; i++)
            {
                // A delimiter right after a backslash is kept as text. Only the character just
                // before it is checked, so "\\," still counts as escaped.
                if (delimitedString[i] == delimiter && delimitedString[Math.Max(0, i - 1)] != '\\')
                {
                    int start = (previousIndex == -1) ? 0 : (previousIndex + 1);
                    int length = i - start;
                    // The escape pair inside an item turns back into the bare delimiter.
                    string value = delimitedString.Substring(start, length).Replace(EscapeChar + delimiter.ToString(), delimiter.ToString());
                    list.Add(value);
                    previousIndex = i;
                }
            }

            int start2 = (previousIndex == -1) ? 0 : (previousIndex + 1);
            int length2 = delimitedString.Length - start2;
            string item = delimitedString.Substring(start2, length2).Replace(EscapeChar + delimiter.ToString(), delimiter.ToString());
            list.Add(item);
            return list.ToArray();
        }

        public static string SubstringFromCenterIndex(string value, int centerIndex, int surroundingCharacters)
        {
            // The right side gets one more character than surroundingCharacters because the end is
            // exclusive and must also cover the center character.
            return SubstringFromCenterIndex(value, centerIndex, surroundingCharacters, surroundingCharacters + 1);
        }

        public static string SubstringFromCenterIndex(string value, int index, int leftCharacters, int rightCharacters)
        {
            int start = Math.Max(0, index - leftCharacters);
            // Example: "abcdefghij" with index 5, left 2 and right 3 gives start 3 and end 8,
            // which is "defgh".
            int end = rightCharacters + index; // if the index is 5 then the right end should be 6
            
            // if the right end is greater that the end of the string then end at the end of the string
            if (end > value.Length - 1)
            {
                end = value.Length;
            }

            // now get a substring from that
            int length = end - start; // so if start is 0 and end 6 this = 6

            return value.Substring(start, length);
        }


        public static string ToString(byte[] array)
        {
             // The bytes are read as UTF-8.
             return System.Text.Encoding.UTF8.GetString(array);
        }



        /// <summary>
        /// Dictionaries to string.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="seperator">The seperator.</param>
        /// <returns></returns>
        public static string DictionaryToString(this IDictionary dictionary, string seperator = ";")
        {
            StringBuilder builder = new StringBuilder();
            foreach (DictionaryEntry entry in dictionary)
            {
                if (builder.Length>0)
                {
                    builder.Append(seperator);
                }
                // Keys and values are written with their own ToString. A null value writes nothing
                // after the "=".
                builder.Append(entry.Key).Append("=").Append(entry.Value);
            }

            return builder.ToString();
        }

        public static string TrimAndNullOutEmptyString(this string value)
        {
            if (value != null)
            {
                value = value.Trim();
            }
            // A null or whitespace-only value gives null, and anything else gives the trimmed
            // text.
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Trims the leading zeros.
        /// </summary>
        /// <param name="value">The value.</param>
        public static string TrimLeadingZeros(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            string returnVal = value.TrimStart(CharZero);

            // A value that was all zeros gives "0", not "". Example: "0000" gives "0" and "007"
            // gives "7".
            if (returnVal.Length == 0)
            {
                return "0";
            }

            return returnVal;
        }

        public static string TrimUIField(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // Null and empty values come back as they were, and only non-empty values are trimmed.
            return value.Trim();
        }

        #endregion +Public+
        #endregion +Methods+

        #region +Private+

        /// <summary>
        /// Replaces the recursive.
        /// </summary>
        /// <param name="stringToSearch">The string to search.</param>
        /// <param name="stringToFind">The string to find.</param>
        /// <param name="stringToReplace">The string to replace.</param>
        /// <param name="replaceAllOccurences">if set to <c>true</c> [replace all occurences].</param>
        static void ReplaceRecursive(StringBuilder stringToSearch, string stringToFind, string stringToReplace, bool replaceAllOccurences)
        {
            // When the text contains no match, the method returns without touching the builder.
            if (stringToSearch.ToString().IndexOf(stringToFind) == -1)
            {
                return;
            }
            // Replaces all current matches. With replaceAllOccurences set, it then runs again, so
            // stringToReplace must not bring stringToFind back, or the recursion never ends.
            stringToSearch.Replace(stringToFind, stringToReplace);

            if (replaceAllOccurences)
            {
                ReplaceRecursive(stringToSearch, stringToFind, stringToReplace, true);
            }
        }

        #endregion +Private+
    }
}
