/*
 * Splits delimited strings into typed arrays by converting each trimmed piece through
 * TypeConvert.ChangeType, and lists the pieces that conversion rejects; Join sends a collection to
 * StringUtils for the reverse direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CymeVik.Common.Core.Utils
{
    public static class ArrayUtils
    {
        public static string Join(this ICollection collection, string delimitter)
        {
            return StringUtils.GetDelimitedString(collection, delimitter);
        }
        
        public static T[] Parse<T>(string value, char delimitter)
        {
            return Split<T>(value, delimitter); ;
        }
        public static T[] Split<T>(string value, char delimitter)
        {
            // Null or empty input gives an empty array instead of a one-element array holding an
            // empty piece.
            if (string.IsNullOrEmpty(value))
            {
                return new T[0];
            }

            var split = value.Split(new char[] { delimitter });
            var returnList = new T[split.Length];
            for (var i = 0; i < split.Length; i++)
            {
                // A piece that fails conversion throws here, so one bad piece fails the whole
                // parse; GetInvalidValues finds such pieces first.
                returnList[i] = TypeConvert.ChangeType<T>(split[i].Trim());
            }
            return returnList;
        }

        public static List<string> GetInvalidValues<T>(string value, char delimitter)
        {
            var split = value.Split(new char[] { delimitter });
            var returnList = new List<string>();
            for (var i = 0; i < split.Length; i++)
            {
                try
                {
                    // Failure is detected only by the thrown exception, and the piece is recorded
                    // untrimmed, as it appeared in the input.
                    TypeConvert.ChangeType<T>(split[i].Trim());
                }
                catch
                {
                    returnList.Add(split[i]);
                }
            }
            return returnList;
        }
    }
}
