/*
 * Walks a markup string element by element. For each matching start tag it returns the attributes,
 * the inner text, and the start and end positions of the whole element. It can also splice
 * replacement text over the element just returned. _currentIndex records where the next search
 * begins and _currentElement holds the latest match, so ReplaceCurrentElement acts on whatever
 * GetNextElement last returned. A new NodeSelector is built on every call, so it always reads the
 * current Xml, including any replacement.
 */
using System;
using System.Collections.Generic;

namespace CymeVik.Common.Core.Xml
{
    public class ElementSelector
    {
        private int _currentIndex;

        private XmlElement _currentElement;

        public string Xml { get; private set; }

        public ElementSelector(string xml)
        {
            Xml = xml;
        }

        public XmlElement GetNextElement(string elementName = null, string attributeName = null)
        {
            var nodeSelector = new NodeSelector(Xml);
            // End tags are skipped, and so are tags lacking attributeName when one is given;
            // element names compare case-sensitively.
            NodeSelector.RawXmlNode startingNode = GetStartingNode(nodeSelector, _currentIndex, elementName, attributeName);
            if (startingNode == null)
            {
                return null;
            }

            // A self-closing element has empty contents, and its own '>' is its EndIndex.
            if (startingNode.IsSelfClosing)
            {
                _currentIndex = startingNode.EndIndex + 1;
                _currentElement = new XmlElement(startingNode.Attributes, "", startingNode.EndIndex, startingNode.ElementName, startingNode.StartIndex);
                return _currentElement;
            }

            NodeSelector.RawXmlNode endingNode = GetEndingNode(nodeSelector, startingNode.EndIndex + 1, startingNode.ElementName);
            // Contents lie strictly between the start tag's '>' and the end tag's '<'. For
            // "<a><a></a></a>" the start tag ends at 2 and the matching end tag starts at 10, so
            // the contents are the 7 characters "<a></a>".
            string contents = Xml.Substring(startingNode.EndIndex + 1, endingNode.StartIndex - startingNode.EndIndex - 1);

            // Scanning resumes after the end tag, so elements nested inside a returned element are
            // not returned by later calls.
            _currentIndex = endingNode.EndIndex + 1;
            _currentElement = new XmlElement(startingNode.Attributes, contents, endingNode.EndIndex, startingNode.ElementName, startingNode.StartIndex);
            return _currentElement;
        }

        public string ReplaceCurrentElement(string replacement)
        {
            if (_currentElement == null)
            {
                return Xml;
            }

            // The element spans StartIndex through EndIndex inclusive, so "x<b/>y" with the
            // element at 1 to 4 and replacement "Z" becomes "xZy".
            string beginningXml = Xml.Substring(0, _currentElement.StartIndex);
            string endingXml = Xml.Substring(_currentElement.EndIndex + 1);
            Xml = beginningXml + replacement + endingXml;
            _currentElement = null;
            // The next search starts right after the replacement, at 2 in that example, so the
            // inserted text is not scanned. Clearing _currentElement makes a second replace
            // without a new match return Xml unchanged.
            _currentIndex = beginningXml.Length + replacement.Length;

            return Xml;
        }

        /// <summary>
        /// Only tags with the same name are counted. Each non-self-closing start tag raises
        /// selfClosingCount and each end tag lowers it; the end tag met while the count is 0 closes
        /// the element. If no such tag exists, this throws.
        /// </summary>
        private NodeSelector.RawXmlNode GetEndingNode(NodeSelector nodeSelector, int startIndex, string elementName)
        {
            int selfClosingCount = 0;
            NodeSelector.RawXmlNode endingNode = nodeSelector.GetNextNode(startIndex, elementName);
            while (endingNode != null)
            {
                if (endingNode.IsEndNode)
                {
                    if (selfClosingCount == 0)
                    {
                        return endingNode;
                    }
                    selfClosingCount--;
                }
                else if (!endingNode.IsSelfClosing)
                {
                    selfClosingCount++;
                }

                endingNode = nodeSelector.GetNextNode(endingNode.EndIndex + 1, elementName);
            }

            throw new Exception("Could not find matching end node for element " + elementName + ", in segment starting with: " + Xml.Substring(startIndex, 20));
        }

        private static NodeSelector.RawXmlNode GetStartingNode(NodeSelector nodeSelector, int startIndex, string elementName, string attributeName)
        {
            NodeSelector.RawXmlNode startingNode = nodeSelector.GetNextNode(startIndex, elementName);
            while (startingNode != null)
            {
                bool attributesMatch = !startingNode.IsEndNode;
                if (!string.IsNullOrEmpty(attributeName) && !startingNode.Attributes.ContainsKey(attributeName))
                {
                    attributesMatch = false;
                }

                if (attributesMatch)
                {
                    return startingNode;
                }

                startingNode = nodeSelector.GetNextNode(startingNode.EndIndex + 1, elementName);
            }

            return null;
        }

        /// <summary>
        /// EndIndex is the last '&gt;' of the element: the end tag's for a normal element, the
        /// tag's own for a self-closing one.
        /// </summary>
        public class XmlElement
        {
            public IDictionary<string, string> Attributes { get; set; }

            public string Contents { get; set; }

            public int EndIndex { get; set; }

            public string ElementName { get; set; }

            public int StartIndex { get; set; }

            public XmlElement(IDictionary<string, string> attributes, string contents, int endIndex, string elementName, int startIndex)
            {
                Attributes = attributes;
                Contents = contents;
                EndIndex = endIndex;
                ElementName = elementName;
                StartIndex = startIndex;
            }
        }
    }
}
