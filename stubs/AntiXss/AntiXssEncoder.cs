// Stand-in for System.Web.Security.AntiXss.AntiXssEncoder, which .NET Framework's System.Web holds and
// Mono's System.Web does not (on Mono every call threw TypeLoadException). It is compiled into
// CymeVik.Web.UI under the namespace CymeVik.Web.UI, so the Web.UI files that import
// System.Web.Security.AntiXss find this class first. Only the members those files call: characters
// outside printable ASCII and the markup characters are written as character references.
using System.Text;

namespace CymeVik.Web.UI
{
    internal static class AntiXssEncoder
    {
        public static string HtmlEncode(string input, bool useNamedEntities)
        {
            return Encode(input, useNamedEntities, false);
        }

        public static string XmlAttributeEncode(string input)
        {
            return Encode(input, false, true);
        }

        private static string Encode(string input, bool useNamedEntities, bool attribute)
        {
            if (string.IsNullOrEmpty(input))
                return input;

            var result = new StringBuilder(input.Length);
            for (int i = 0; i < input.Length; i++)
            {
                char c = input[i];
                string named = null;
                switch (c)
                {
                    case '<': named = "&lt;"; break;
                    case '>': named = "&gt;"; break;
                    case '&': named = "&amp;"; break;
                    case '"': named = "&quot;"; break;
                    case '\'': named = attribute ? "&apos;" : "&#39;"; break;
                }

                if (named != null)
                    result.Append(named);
                else if (c >= ' ' && c < 0x7F && !(attribute && c == ' '))
                    result.Append(c);
                else if (char.IsHighSurrogate(c) && i + 1 < input.Length && char.IsLowSurrogate(input[i + 1]))
                    result.Append("&#").Append(char.ConvertToUtf32(c, input[++i])).Append(';');
                else if (useNamedEntities && c == '\u00A0')
                    result.Append("&nbsp;");
                else
                    result.Append("&#").Append((int)c).Append(';');
            }
            return result.ToString();
        }
    }
}
