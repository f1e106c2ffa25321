using System;
using System.Collections.Generic;

namespace CymeVik.Common.Core.Xml
{
    /// <summary>
    /// Forward-only scanner over raw markup text that yields tag boundaries, names and attributes
    /// without building a tree; anything between '&lt;%' and '%&gt;' is skipped.
    /// </summary>
    public class NodeSelector
    {
        private readonly string _xml;

        private int _startIndex;
        private int _currentIndex;

        public NodeSelector(string xml)
        {
            if (xml == null)
            {
                throw new Exception("Xml string cannot be null");
            }

            _xml = xml;
        }

        public RawXmlNode GetNextNode(int startIndex = 0, string elementName = null)
        {
            // Each failed candidate resumes one past its '>', so the scan never revisits text; a
            // null or empty elementName matches the first tag found.
            for (RawXmlNode node = GetNextNodeInternal(startIndex); node != null; node = GetNextNodeInternal(node.EndIndex + 1))
            {
                bool isMatch = true;

                if (!String.IsNullOrEmpty(elementName) && elementName != node.ElementName)
                {
                    isMatch = false;
                }

                if (isMatch)
                {
                    return node;
                }
            }

            return null;
        }

        private RawXmlNode GetNextNodeInternal(int startIndex)
        {
            // Sets both _startIndex and _currentIndex, or -1 for both when no further tag exists.
            MoveIndexToNextNodeStart(startIndex);
            
            if (_currentIndex == -1)
            {
                return null;
            }

            RawXmlNode node = new RawXmlNode();
            node.StartIndex = _startIndex;
            // Checked before GetElementName moves the index, while _currentIndex still sits on the
            // '<'.
            node.IsEndNode = PeekNextChar() == '/';
            node.ElementName = GetElementName();
            node.Attributes = GetAttributes();

            MoveIndexToGreaterThan();

            node.EndIndex = _currentIndex;

            // A '/' right before the closing '>' marks the tag self-closing, as in "<br/>" or
            // "<img src='a' />".
            if (_xml[_currentIndex - 1] == '/')
            {
                node.IsSelfClosing = true;
            }

            return node;
        }

        private IDictionary<string, string> GetAttributes()
        {
            MoveIndexToNextNonWhiteSpaceChar();

            char c = _xml[_currentIndex];

            if (c == '/' || c == '>')
            {
                return new Dictionary<string, string>();
            }

            // start index points to a valid attribute character
            string attributeString = "";
            char quote = '\0';

            while (_currentIndex < _xml.Length)
            {
                c = _xml[_currentIndex];

                // A '/' only ends the attribute text when '>' follows it, so a slash inside a
                // value such as href='a/b' is kept.
                if (quote == '\0' && (c == '>' || (c == '/' && PeekNextChar() == '>')))
                {
                    break;
                }

                // A '>' inside a quoted attribute value does not end the tag.
                if (quote == '\0' && (c == '"' || c == '\'') && attributeString.TrimEnd().EndsWith("="))
                {
                    quote = c;
                }
                else if (quote != '\0' && c == quote)
                {
                    quote = '\0';
                }

                attributeString += c;
                _currentIndex++;
            }

            if (attributeString.Length == 0)
            {
                // Substring takes 20 characters, so a tag starting within 20 characters of the end
                // throws ArgumentOutOfRangeException instead of this message.
                throw new Exception("Could find element close (>) in segment starting with: " + _xml.Substring(_startIndex, 20));
            }

            // Trailing whitespace before '>' or '/>' is trimmed so the parser sees only attribute
            // text.
            return ConvertAttributesToDictionary(attributeString.TrimEnd());
        }

        private IDictionary<string, string> ConvertAttributesToDictionary(string attributeString)
        {
            Dictionary<string, string> dictionary;

            AttributeParser parser = new AttributeParser(attributeString);
            try
            {
                dictionary = parser.Parse();
            }
            catch (Exception x)
            {
                // The parser's exception is kept as the inner exception, with the tag's first 20
                // characters as context.
                throw new Exception("Exception parsing attributes in element in the following xml segment: " + _xml.Substring(_startIndex, 20), x);
            }

            return dictionary;
        }

        private string GetElementName()
        {
            // Skips the '<' and, for an end tag, the '/' as well: in "</div>" the name starts
            // three characters after the '<'.
            _currentIndex += (PeekNextChar() == '/') ? 2 : 1;
            MoveIndexToNextNonWhiteSpaceChar();

            string elementName = "";

            while (_currentIndex < _xml.Length)
            {
                char c = _xml[_currentIndex];

                if (c == '>' || (c == '/' && PeekNextChar() == '>') || char.IsWhiteSpace(c))
                {
                    break;
                }

                elementName += c;
                _currentIndex++;
            }

            if (elementName.Length == 0)
            {
                throw new Exception("Could not find element name in segment starting with: " + _xml.Substring(_startIndex, 20));
            }


            return elementName;
        }

        private char PeekNextChar()
        {
            int nextIndex = _currentIndex + 1;

            if (nextIndex < _xml.Length)
            {
                return _xml[nextIndex];
            }

            return char.MaxValue;
        }

        /// <summary>
        /// Returns char.MaxValue at end of text, which matches none of the characters the callers
        /// test for.
        /// </summary>
        private char PeekAtNextNonWhitespaceChar(int position)
        {
            while (position < _xml.Length)
            {
                char c = _xml[position];

                if (char.IsWhiteSpace(c))
                {
                    position++;
                    continue;
                }

                return c;
            }

            return char.MaxValue;
        }

        private void MoveIndexToNextNodeStart(int startIndex)
        {
            int candidateStartIndex = _xml.IndexOf('<', startIndex);

            while (candidateStartIndex != -1)
            {
                // might be the start of an element or the start of a code block
                char peek = PeekAtNextNonWhitespaceChar(candidateStartIndex + 1);

                // Whitespace is allowed between '<' and '%'; a '<' followed by anything other than
                // a letter, '_', '/' or '%' (for example "a < b") is not treated as a tag.
                if (peek == '%')
                {
                    // ignore this text, it is in a code block
                    candidateStartIndex = GetIndexOfCodeBlockEnd(candidateStartIndex + 2);
                }
                else if (char.IsLetter(peek) || peek == '_' || peek == '/')
                {
                    break;
                }

                candidateStartIndex = _xml.IndexOf('<', ++candidateStartIndex);
            }
            
            _currentIndex = candidateStartIndex;
            _startIndex = candidateStartIndex;
        }

        private int GetIndexOfCodeBlockEnd(int startIndex)
        {
            int codeBlockEndIndex = _xml.IndexOf('%', startIndex);

            while (codeBlockEndIndex != -1)
            {
                // Only a '%' followed, after optional whitespace, by '>' ends the block, so a lone
                // '%' such as "50%" inside code is passed over.
                if (PeekAtNextNonWhitespaceChar(codeBlockEndIndex + 1) == '>')
                {
                    break;
                }

                codeBlockEndIndex = _xml.IndexOf('%', ++codeBlockEndIndex);
            }

            if (codeBlockEndIndex == -1)
            {
                throw new Exception("Could not find matching code block end in segment starting with: " + _xml.Substring(startIndex, 20));
            }

            // Points at the '>' side of '%>', or at whitespace before it.
            return codeBlockEndIndex + 1;
        }

        private void MoveIndexToGreaterThan()
        {
            int startIndex = _currentIndex;

            while (_currentIndex < _xml.Length)
            {
                if (_xml[_currentIndex] == '>')
                {
                    return;
                }

                _currentIndex++;
            }

            throw new Exception("Could not find matching '>' in segment starting with: " + _xml.Substring(startIndex, 20));
        }

        private void MoveIndexToNextNonWhiteSpaceChar()
        {
            while (_currentIndex < _xml.Length)
            {
                if (!char.IsWhiteSpace(_xml[_currentIndex]))
                {
                    return;
                }

                _currentIndex++;
            }
        }

        public class RawXmlNode
        {
            public int StartIndex { get; set; }
            public int EndIndex { get; set; }
            public string ElementName { get; set; }
            public IDictionary<string, string> Attributes { get; set; }
            public bool IsEndNode { get; set; }
            public bool IsSelfClosing { get; set; }
        }
    }
}
