namespace CymeVik.Common.Core.Utils
{
    using System.Collections;
    using System.Text.RegularExpressions;

    public static class RegexFactory
    {
        /// <summary>
        /// Cache of compiled case-insensitive patterns, keyed by pattern text and never emptied, so
        /// each distinct pattern stays for the life of the process.
        /// </summary>
        private static IDictionary _regexes = new Hashtable();

        public static Regex GetRegex(string regex)
        {
            // The Hashtable is shared and static, so the lookup and store below are done under a lock.
            lock (_regexes.SyncRoot)
            {
                var retval = (Regex)_regexes[regex];

                if (retval == null)
                {
                    retval = new Regex(regex, RegexOptions.IgnoreCase);
                    _regexes[regex] = retval;
                }
                return retval;
            }
        }
    }
}
