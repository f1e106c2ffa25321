using System;
using System.Text;

namespace CymeVik.Common.Core.Utils
{
    /// <summary>
    /// Chainable wrapper over a StringBuilder; most methods return this so calls can be chained.
    /// </summary>
    public sealed class StringBuilderExt
    {
        private readonly StringBuilder _builder = new StringBuilder();
        /// <summary>
        /// Default constructor.
        /// </summary>
        public StringBuilderExt()
        {
        }

        /// <summary>
        /// An extension to the System.Text.StringBuilder class.
        /// Initial value is set by the passed 'value' parameter.
        /// </summary>
        public StringBuilderExt(string value)
        {
            // Replaces the builder made by the field initialiser, so each instance owns one
            // builder.
            _builder = new StringBuilder(value);
        }

        /// <summary>
        /// An extension to the System.Text.StringBuilder class.
        /// Wraps the passed 'builder' parameter.
        /// </summary>
        private StringBuilderExt(StringBuilder builder)
        {
            // Wraps the given builder without copying it, so later edits through either object are
            // seen by both.
            _builder = builder;
        }

        /// <summary>
        /// This method is used to append the given value to the
        /// current value of the String object in use. If the given value
        /// is null, then the current value will remain unchanged.
        /// </summary> 
        public StringBuilderExt Append(object value)
        {
            // StringBuilder.Append of a null object appends nothing.
            _builder.Append(value);
            return this;
        }

        /// <summary>
        /// This method is used to append a new line to the current
        /// instance of the String.
        /// </summary>        
        public StringBuilderExt AppendLine()
        {
            _builder.Append(Environment.NewLine);
            return this;
        }

        /// <summary>
        /// This method is used to append the given value with a
        /// trailing new line to the current instance of the String.
        /// If the given value is null, then only a new line will be
        /// appended.
        /// </summary> 
        /// <param name="value">Value to append.</param>
        public StringBuilderExt AppendLine(object value)
        {
            _builder.Append(value).Append(Environment.NewLine);
            return this;
        }

        /// <summary>
        /// This method is used to append a formated string to the 
        /// current instance of the String.
        /// </summary> 
        /// <param name="value">Format of string to append.</param>
        /// <param name="args">Arguments to string.</param>
        public StringBuilderExt AppendFormat(string value, params object[] args)
        {
            _builder.AppendFormat(value, args);
            return this;
        }

        /// <summary>
        /// This method is used to append a formated string with trailing newline to the 
        /// current instance of the String.
        /// </summary> 
        /// <param name="value">Format of string to append.</param>
        /// <param name="args">Arguments to string.</param>
        public StringBuilderExt AppendLineFormat(string value, params object[] args)
        {
            _builder.AppendFormat(value, args).Append(Environment.NewLine);
            return this;
        }

        /// <summary>
        /// This method resets the length to zero which clears the string.
        /// </summary>
        public void Clear()
        {
            _builder.Length = 0;
        }

        /// <summary>
        /// This method returns the index of the given value starting from
        /// the initial passed value of 0. If the given value is not found,
        /// then a -1 will be returned.
        /// </summary> 
        public int IndexOf(string value)
        {
            return IndexOf(value, 0);
        }

        /// <summary>
        /// This method returns the index of the given value starting from
        /// the given index. If the given value is not found, then a -1 will
        /// be returned.
        /// </summary> 
        /// <param name="value">To marker to search for.</param>
        /// <param name="startingPosition">The index to start the search.</param>
        public int IndexOf(string value, int startingPosition)
        {
            // Naive scan that is case-sensitive and ordinal; an empty value throws on value[0]
            // when the builder is not empty.
            for (int i = startingPosition; i < _builder.Length; i++)
            {
                if (_builder[i] == value[0])
                {
                    bool isMatch = true;
                    for (int j = 0; j < value.Length; j++)
                    {
                        // The bounds check ends a partial match at the end of the text, so -1 is
                        // returned rather than reading past it.
                        if ((i + j) >= _builder.Length || _builder[i + j] != value[j])
                        {
                            isMatch = false;
                            break;
                        }
                    }
                    if (isMatch)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Places the value into the string at the given starting index.
        /// </summary>
        /// <param name="index">The position to start at.</param>
        /// <param name="value">The picee of text to put into the current string.</param>
        public StringBuilderExt Insert(int index, string value)
        {
            _builder.Insert(index, value);
            return this;
        }

        /// <summary>
        /// Removes a substring from the string given the starting index and length.
        /// </summary>
        /// <param name="startingIndex">The starting position of the substring to remove.</param>
        /// <param name="length">The length of text to remove.</param>
        public StringBuilderExt Remove(int startingIndex, int length)
        {
            _builder.Remove(startingIndex, length);
            return this;
        }

        /// <summary>
        /// The length of the string.
        /// </summary>
        /// <remarks>Sets the string length.</remarks>
        public int Length
        {
            get { return _builder.Length; }
            set { _builder.Length = value; }
        }

        /// <summary>
        /// Replaces all occurances of string in reference with
        /// a new value given the provided old value.
        /// </summary>
        /// <param name="oldValue">The text to replace.</param>
        /// <param name="newValue">The text to replace with.</param>
        /// <returns>The current StringBuilder.</returns>
        public StringBuilderExt Replace(string oldValue, string newValue)
        {
            // Goes through the implicit conversion, which wraps the same builder in a new object,
            // so the returned instance is not this.
            return _builder.Replace(oldValue, newValue);
        }

        /// <summary>
        /// Grabs a substring of a specified length from the given
        /// starting point.
        /// </summary>
        /// <param name="startingIndex">The starting position to grab a substring.</param>
        /// <param name="length">The maximum substring length to grab.</param>
        public string Substring(int startingIndex, int length)
        {
            // length is clamped to the text end, so a span past the end gives a shorter string,
            // not an exception.
            var newString = new StringBuilder(length);
            length = Math.Min(startingIndex + length, _builder.Length);

            // Here length holds the end index, not a count.
            for (int i = startingIndex; i < length; i++)
            {
                newString.Append(_builder[i]);
            }

            return newString.ToString();
        }

        /// <summary>
        /// This method will concatenate a piece of text.
        /// </summary>
        /// <param name="value">The value to append.</param>
        public void Write(string value)
        {
            _builder.Append(value);
        }

        /// <summary>
        /// Allows implicit casting from a System.Text.StringBuilder to a StringBuilder Extended object.
        /// </summary>
        /// <param name="builder"></param>
        /// <returns></returns>
        public static implicit operator StringBuilderExt(StringBuilder builder)
        {
            return new StringBuilderExt(builder);
        }

        /// <summary>
        /// Allows implicit casting from this type to a System.Text.StringBuilder object.
        /// </summary>
        /// <param name="builder"></param>
        /// <returns></returns>
        public static implicit operator StringBuilder(StringBuilderExt builder)
        {
            // Hands out the inner builder itself, so writes through it change this object.
            return builder._builder;
        }

        /// <summary>
        /// The Object.Equals override to determine if the underlying StringBuilder
        /// object is equal to another object.
        /// </summary>
        /// <param name="obj">The item to compare.</param>
        public override bool Equals(object obj)
        {
            // A wrapper is compared by its inner builder; any other object is passed to StringBuilder.
            var other = obj as StringBuilderExt;
            return other != null ? _builder.Equals((object)other._builder) : _builder.Equals(obj);
        }

        /// <summary>
        /// The Object.GetHashCode override.
        /// </summary>
        public override int GetHashCode()
        {
            return _builder.GetHashCode();
        }

        public override string ToString()
        {
            return _builder.ToString();
        }
    }
}
