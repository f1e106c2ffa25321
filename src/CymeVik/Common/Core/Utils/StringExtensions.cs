/*
 * String extensions that strip substrings and split a "name=value" list into either a map or an
 * ordered list of pairs.
 */
using System.Collections.Generic;
using System.Text;

namespace CymeVik.Common.Core.Utils
{
    public static class StringExtensions
    {
        public static string Remove(this string value, params string[] stringsToRemove)
        {
            if (stringsToRemove == null)
            {
                return value;
            }
            var newValue = new StringBuilder(value);

            // Each string is removed in turn in one left-to-right pass, so matches formed by a
            // removal stay: "aabb" with "ab" gives "ab". Null or empty entries are skipped because
            // StringBuilder.Replace rejects an empty search string.
            foreach (string stringToRemove in stringsToRemove)
            {
                if (string.IsNullOrEmpty(stringToRemove))
                {
                    continue;
                }
                newValue.Replace(stringToRemove, "");
            }
            return newValue.ToString();
        }

        public static IDictionary<string,string> ToParameterDictionary(this string value, char separator = ',')
        {
            var updates = value.Split(new[] { separator });
            var updateMap = CollectionUtils.CreateCaseInsensitiveDictionary<string>();
            // "a=1,b,=x,c=2=3" gives a=1, b with a null value, and c=2. The entry with no name is
            // dropped and the text after a second '=' is lost. Names and values are not trimmed. A
            // repeated name reaches Add again, which an IDictionary rejects with
            // ArgumentException.
            foreach (string update in updates)
            {
                string[] parts = update.Split(new[] { '=' });
                if (string.IsNullOrEmpty(parts[0]))
                {
                    continue;
                }

                if (parts.Length == 1)
                {
                    updateMap.Add(parts[0], null);
                }
                else
                {
                    updateMap.Add(parts[0], parts[1]);
                }
            }

            return updateMap;
        }

        /// <summary>
        /// Parses exactly as ToParameterDictionary does, but keeps the input order and any repeated
        /// names.
        /// </summary>
        public static IList<NameValue> ToParameterList(this string value, char separator = ',')
        {
            var updates = value.Split(new[] { separator });
            var updateMap = new List<NameValue>();
            foreach (string update in updates)
            {
                string[] parts = update.Split(new[] { '=' });
                if (string.IsNullOrEmpty(parts[0]))
                {
                    continue;
                }

                if (parts.Length == 1)
                {
                    updateMap.Add (new NameValue(parts[0], null));
                }
                else
                {
                    updateMap.Add(new NameValue(parts[0], parts[1]));
                }
            }

            return updateMap;
        }
    }
}
