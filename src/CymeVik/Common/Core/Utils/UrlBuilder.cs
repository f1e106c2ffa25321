/*
 * Assembles an application-relative URL from a path and an ordered list of name/value parameters,
 * optionally encrypting selected values, and resolves it to an absolute virtual path.
 * CreateForController builds the path from the "~/app/{controller}/{action}" pattern, AddParameter
 * appends pairs in call order, and ToAbsoluteUrl joins them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

using CymeVik.Common.Core.Encryption;

namespace CymeVik.Common.Core.Utils
{
    public class UrlBuilder
    {
        private const string MvcUrlTemplate = "~/app/{0}/{1}";

        public bool EncryptParameters { get; private set; }

        public string Hostname { get; private set; }

        public string Query { get; private set; }

        public List<NameValue> Parameters { get; private set; }

        public string Path { get; private set; }

        public int Port { get; private set; }

        public string Protocol { get; private set; }

        public UrlBuilder(bool encryptParameters, string path, string query = "")
        {
            EncryptParameters = encryptParameters;
            Path = path;
            Query = query;
            Parameters = new List<NameValue>();
        }

        public void AddParameter<T>(string name, T value)
        {
            Parameters.Add(new NameValue(name, value));
        }

        public static UrlBuilder CreateForController(bool encryptParameters, string controller, string action)
        {
            // Controller "Orders" and action "List" give "~/app/Orders/List".
            string path = string.Format(MvcUrlTemplate, controller, action);
            return new UrlBuilder(encryptParameters, path);
        }

        public string ToAbsoluteUrl()
        {
            var url = new StringBuilder(Path);
            // Parameters are joined as name=value with "&" in insertion order and appended as
            // given, with no URL encoding. A null value gives "name=", so id=5 and a null name
            // produce "?id=5&name=".
            if (Parameters.Count > 0)
            {
                url.Append("?");
                for (int i = 0; i < Parameters.Count; i++)
                {
                    var parameter = Parameters[i];
                    if (i > 0)
                    {
                        url.Append("&");   
                    }
                    url.Append(parameter.Name);
                    url.Append("=");

                    // A value is encrypted only when EncryptParameters is set and GetSalt returns
                    // a non-empty salt for that parameter name; all other values are written as
                    // they are.
                    string salt = EncryptedValueWhiteList.GetSalt(parameter.Name);
                    object value = parameter.Value ?? "";
                    if (!string.IsNullOrEmpty(salt) && EncryptParameters)
                    {
                        value = EncryptionUtils.EncryptModelParameter(salt, value);
                    }
                    // Append(object) writes the value's ToString text.
                    url.Append(value);
                }
            }
            // VirtualPathUtility.ToAbsolute replaces a leading "~" with the application's virtual
            // root, so Path has to start with "~" or "/".
            return VirtualPathUtility.ToAbsolute(url.ToString());
        }

        public string ToExternal()
        {
            return null;
        }
    }
}
