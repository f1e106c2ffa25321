/*
 * Parses a tag's attribute text, such as a="1" b='two', into a dictionary from name to value.
 * Parse alternates GetAttribute, which reads a name up to '=', with GetValue, which reads a quoted
 * value. Both advance the shared _currentIndex through GetNextCharacter until the text is used up.
 * Running out of characters in the middle of a pair throws, so a name without '=' or an unclosed
 * quote fails the whole parse.
 */
using System;
using System.Collections.Generic;

namespace CymeVik.Common.Core.Xml
{
    public class AttributeParser
    {
        private readonly string _source;

        private int _currentIndex;

        public AttributeParser(string source)
        {
            // Trimming stops trailing whitespace after the last value from starting another pair,
            // which would find no name and throw.
            _source = source.Trim();
        }

        public Dictionary<string, string> Parse()
        {
            var parsedAttributes = new Dictionary<string, string>();
            // The index is never reset, so a second Parse call returns an empty dictionary. Names
            // are case-sensitive, and a duplicate name throws from Dictionary.Add.
            while (_currentIndex < _source.Length)
            {
                string key = GetAttribute();
                string value = GetValue();
                parsedAttributes.Add(key, value);
            }
            return parsedAttributes;
        }

        internal string GetValue()
        {
            const char singleQuote = '\'';
            const char doubleQuote = '"';
            bool quoteInProcess = false;
            bool doubleQuoteInProcess = false;
            string value ="";

            while (true)
            {
                // Whitespace is skipped until a quote opens and kept once inside it, so a = " x "
                // gives " x ". Each quote kind is literal inside the other, so title="it's" gives
                // it's. There is no escape, so a value ends at the first matching quote.
                char current = GetNextCharacter(!quoteInProcess && !doubleQuoteInProcess);
                if (current == singleQuote)
                {
                    if (quoteInProcess)
                    {
                        return value;
                    }
                    
                    if (doubleQuoteInProcess)
                    {
                        value += current;
                    }
                    else
                    {
                        quoteInProcess = true;
                    }
                }
                else if (current == doubleQuote)
                {
                    if (doubleQuoteInProcess)
                    {
                        return value;
                    }
                    
                    if (quoteInProcess)
                    {
                        value += current;
                    }
                    else
                    {
                        doubleQuoteInProcess = true;
                    }
                }
                else
                {
                    // Characters before the opening quote are kept as well, so a=x"y" gives xy.
                    value += current;
                }
            }
        }

        /// <summary>
        /// Leading whitespace is skipped. After the first whitespace inside a name, all further
        /// whitespace is skipped but other characters are still appended, so "a =" gives "a" and "a
        /// b=" gives "ab".
        /// </summary>
        private string GetAttribute()
        {
            string attribute = "";
            bool checkForAttributeEnd = false;
            char current = GetNextCharacter(true);

            while (true)
            {
                if (Char.IsWhiteSpace(current))
                {
                    checkForAttributeEnd = true;
                }
                else if (current == '=')
                {
                    return attribute;
                }
                else
                {
                    attribute += current;
                }

                current = GetNextCharacter(checkForAttributeEnd);
            }
        }

        /// <summary>
        /// Returns the next character, or the next non-whitespace one when asked. At the end of the
        /// text it throws, which is how malformed attribute text surfaces.
        /// </summary>
        private char GetNextCharacter(bool ignoreWhitespace)
        {
            while (_currentIndex < _source.Length)
            {
                char current = _source[_currentIndex++];
                if (!ignoreWhitespace)
                {
                    return current;
                }

                if (!Char.IsWhiteSpace(current))
                {
                    return current;
                }
            }

            throw new Exception("Plugin attribute string not propery formed: " + _source);
        }
    }
}
