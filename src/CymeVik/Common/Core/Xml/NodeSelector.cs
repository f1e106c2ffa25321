/*
 * Finds tags in markup text by scanning characters, with no XML parser. From a given offset it
 * locates the next '<' that starts a tag, skips <% ... %> code blocks, and reads the tag's name,
 * its attribute text and its closing '>' into a RawXmlNode. The private helpers share _startIndex
 * and _currentIndex while one tag is read, and each GetNextNode call reseeds them from its
 * startIndex argument, so the results of separate calls do not depend on each other.
 * AttributeParser turns the attribute text into a dictionary.
 */
using System;
using System.Collections.Generic;

namespace CymeVik.Common.Core.Xml
{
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

        /// <summary>
        /// Tags whose name differs, compared case-sensitively, are skipped by continuing just past
        /// their '&gt;'. A null or empty elementName accepts any tag, end tags included.
        /// </summary>
        public RawXmlNode GetNextNode(int startIndex = 0, string elementName = null)
        {
            RawXmlNode node = GetNextNodeInternal(startIndex);
            while (node != null)
            {
                bool nameMatches = true;
                if (!String.IsNullOrEmpty (elementName) && elementName != node.ElementName)
                {
                    nameMatches = false;
                }

                if (nameMatches)
                {
                    return node;
                }

                node = GetNextNodeInternal(node.EndIndex + 1);
            }

            return null;
        }

        private RawXmlNode GetNextNodeInternal(int startIndex)
        {
            MoveIndexToNextNodeStart(startIndex);

            if (_currentIndex == -1)
            {
                return null;
            }

            var node = new RawXmlNode();
            node.StartIndex = _startIndex;
            // _currentIndex is on the '<' here, so only "</" with no whitespace in between marks
            // an end tag.
            node.IsEndNode = PeekNextChar() == '/';

            node.ElementName = GetElementName();
            node.Attributes = GetAttributes();

            // EndIndex is the position of the tag's closing '>', and a '/' just before it marks
            // the tag as self-closing: in "<br/>" the end is at 4 and index 3 holds '/'.
            MoveIndexToGreaterThan();
            node.EndIndex = _currentIndex;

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
            // A tag with no attributes, such as "<a>" or "<a/>", gets an empty dictionary without
            // calling the parser.
            if (c == '/' || c == '>')
            {
                return new Dictionary<string, string>();
            }

            string attributeString = "";
            char quote = '\0';
            // Copies characters up to the '>' or "/>" that ends the tag.
            while (_currentIndex < _xml.Length)
            {
                c = _xml[_currentIndex];
                if (quote == '\0' && (c == '>' || (c == '/' && PeekNextChar() == '>')))
                {
                    break;
                }

                // A '>' inside a quoted attribute value does not end the tag.
                if (quote == '\0' && (c == '"' || c == '\'') && attributeString.TrimEnd().EndsWith("="))
                {
                    // A quote opens a value only right after '=', so an apostrophe elsewhere does
                    // not start quoting; <a href="x>y"> yields the attribute text href="x>y".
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
                throw new Exception("Could find element close (>) in segment starting with: " + _xml.Substring(_startIndex, 20));
            }

            return ConvertAttributesToDictionary(attributeString.TrimEnd ());
        }

        /// <summary>
        /// Parser errors are rethrown with the first 20 characters of the tag, so the failing tag
        /// can be located.
        /// </summary>
        private IDictionary<string,string> ConvertAttributesToDictionary(string attributeString)
        {
            var parser = new AttributeParser(attributeString);

            IDictionary<string, string> attributes;
            try
            {
                attributes = parser.Parse();
            }
            catch (Exception ex)
            {
                var message = "Exception parsing attributes in element in the following xml segment: " + _xml.Substring(_startIndex, 20);
                throw new Exception(message, ex);
            }
            return attributes;
        }

        /// <summary>
        /// Steps over "&lt;" or "&lt;/" and any whitespace, then reads the name up to whitespace,
        /// '&gt;' or "/&gt;", so "&lt; div class" gives "div". An empty name throws.
        /// </summary>
        private string GetElementName()
        {
            _currentIndex += (PeekNextChar() == '/') ? 2 : 1;
            MoveIndexToNextNonWhiteSpaceChar();

            string element = "";
            while (_currentIndex < _xml.Length)
            {
                char current = _xml[_currentIndex];
                if (current == '>' || (current == '/' && PeekNextChar() == '>') || Char.IsWhiteSpace(current))
                {
                    break;
                }

                element += current;
                _currentIndex++;
            }

            if (element.Length == 0)
            {
                throw new Exception("Could not find element name in segment starting with: " + _xml.Substring(_startIndex, 20));
            }

            return element;
        }

        private char PeekNextChar()
        {
            int peekIndex = _currentIndex + 1;
            if (peekIndex < _xml.Length)
            {
                return _xml[peekIndex];
            }

            return (char)ushort.MaxValue;
        }

        private char PeekAtNextNonWhitespaceChar(int position)
        {
            while (position < _xml.Length)
            {
                char current = _xml[position];
                if (!Char.IsWhiteSpace(current))
                {
                    return current;
                }

                position++;
            }

            return (char)ushort.MaxValue;
        }

        /// <summary>
        /// A '&lt;' starts a tag only when its next non-whitespace character is a letter, '_' or
        /// '/', so "&lt;!--", "&lt;?xml" and "a &lt; 3" are passed over. After "&lt;%" the search
        /// resumes past the matching "%&gt;", so in "&lt;% if (a&lt;b) %&gt;&lt;p&gt;" the next tag
        /// is &lt;p&gt;. A result of -1 means no tag remains.
        /// </summary>
        private void MoveIndexToNextNodeStart(int startIndex)
        {
            int index = _xml.IndexOf('<', startIndex);
            while (index != -1)
            {
                char nextChar = PeekAtNextNonWhitespaceChar(index + 1);
                if (nextChar == '%')
                {
                    index = GetIndexOfCodeBlockEnd(index + 2);
                }
                else if (Char.IsLetter(nextChar) || nextChar == '_' || nextChar == '/')
                {
                    break;
                }

                index = _xml.IndexOf('<', ++index);
            }

            _currentIndex = index;
            _startIndex = index;
        }

        /// <summary>
        /// Returns the index just past the first '%' that is followed, after optional whitespace,
        /// by '&gt;'. If no such end exists, it throws.
        /// </summary>
        private int GetIndexOfCodeBlockEnd(int startIndex)
        {
            int index = _xml.IndexOf('%', startIndex);
            while (index != -1)
            {
                if (PeekAtNextNonWhitespaceChar(index + 1) == '>')
                {
                    break;
                }

                index = _xml.IndexOf('%', ++index);
            }

            if (index == -1)
            {
                throw new Exception("Could not find matching code block end in segment starting with: " + _xml.Substring(startIndex, 20));
            }

            return index + 1;
        }

        /// <summary>
        /// Moves to the next '&gt;' whatever comes before it. GetAttributes has already stopped at
        /// the end of the tag, so this lands on that '&gt;'.
        /// </summary>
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
                if (!Char.IsWhiteSpace(_xml[_currentIndex]))
                {
                    return;
                }

                _currentIndex++;
            }
        }

        /// <summary>
        /// StartIndex is the '&lt;' and EndIndex the '&gt;' of a single tag; for end tags
        /// Attributes is empty.
        /// </summary>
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
