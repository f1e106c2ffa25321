/*
 * Holds named string parameters and round-trips them through one URL query value named p. Values
 * are stored as text and written as name=value pairs joined by semicolons, with each value
 * URL-encoded; the whole text is optionally encrypted. Parsing reverses the same steps. Whether
 * encryption applies is fixed per instance by the constructor's flag; when no flag is given, it is
 * read from the EncryptParameters setting each time it is used.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text;
using System.Web;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core
{
    public sealed class ParameterCollection
    {
        /// <summary>
        /// ListDictionary keeps insertion order, so serialized pairs come out in the order they
        /// were added. The comparer makes names case-insensitive, so ProjectId and projectid are
        /// one key.
        /// </summary>
        private readonly IDictionary _parameters = new ListDictionary(new CaseInsensitiveComparer());

        private const string Delimiter = ";";

        /// <summary>
        /// Whether the text is encrypted; null takes the EncryptParameters setting.
        /// </summary>
        private readonly bool? _encrypt;

        public ParameterCollection()
        {
        }

        public ParameterCollection(bool encrypt)
        {
            _encrypt = encrypt;
        }

        /// <summary>
        /// Uses the setting-driven encryption mode, since no flag is passed.
        /// </summary>
        public ParameterCollection(string encryptedString)
        {
            Initialize(encryptedString);
        }

        public ParameterCollection(string text, bool encrypted)
        {
            _encrypt = encrypted;
            Initialize(text);
        }

        private bool Encrypt
        {
            get { return _encrypt ?? ApplicationContext.CymeVikSettings.EncryptParameters; }
        }

        public int Count
        {
            get { return _parameters.Count; }
        }

        public IDictionary Parameters
        {
            get { return _parameters; }
        }

        public bool ContainsKey(string parameterName)
        {
            return _parameters.Contains(parameterName);
        }

        public string Get(string parameterName)
        {
            return Get<string>(parameterName);
        }

        public T Get<T>(string parameterName)
        {
            // A missing name reads as null from the dictionary before conversion.
            return (T) TypeConvert.ChangeType(_parameters[parameterName], typeof(T));
        }

        public T Get<T>(string parameterName, T defaultValue)
        {
            return TypeConvert.ChangeType(_parameters[parameterName], defaultValue);
        }

        internal static ParameterCollection CreateFromCurrentRequest()
        {
            HttpRequest request = HttpContext.Current.Request;
            // The request indexer searches the query string, form, cookies and server variables,
            // and returns the value already URL-decoded.
            string queryString = request["p"];
            return new ParameterCollection(queryString);
        }

        public static ParameterCollection CreateFromCurrentRequest(bool encrypt)
        {
            HttpRequest request = HttpContext.Current.Request;
            string queryString = request["p"];
            return new ParameterCollection(queryString, encrypt);
        }

        private void Initialize(string encryptedString)
        {
            if (string.IsNullOrEmpty(encryptedString))
            {
                return;
            }

            string decodedStr = encryptedString;

            if (Encrypt)
            {
                decodedStr = EncryptionUtils.DecodeAndDecryptUrlToken(encryptedString);
            }

            // The trailing semicolon written by ToString leaves an empty last entry, which the
            // emptiness check skips.
            string[] parameterList = decodedStr.Split(Delimiter.ToCharArray());

            foreach (string parameter in parameterList)
            {
                if (!StringUtils.IsEmpty(parameter))
                {
                    // Each entry is split at equals signs: the first part is the name, and the
                    // second, URL-decoded, is the value.
                    string[] keyValue = parameter.Split('=');
                    string value = HttpUtility.UrlDecode(keyValue[1]);
                    // A repeated name in the text throws, since ListDictionary.Add rejects
                    // duplicates.
                    _parameters.Add(keyValue[0], value);
                }
            }
        }

        public void Add(string name, object value)
        {
            if (value == null)
            {
                _parameters.Add(name, null);
            }
            else if (value is Enum)
            {
                // Enums are stored as their integer value rather than their name.
                _parameters.Add(name, ((int) value).ToString());
            }
            else
            {
                _parameters.Add(name, value.ToString());
            }
        }

        public void Add(MvcRequestParameter name, object value)
        {
            Add(name.ToString(), value);
        }

        public string ToParameter()
        {
            // The serialized text is URL-encoded again as a whole. For example, A=1 and B=x y give
            // A=1;B=x+y;, which without encryption becomes p=A%3d1%3bB%3dx%2by%3b.
            return string.Format("{0}={1}", "p", HttpUtility.UrlEncode(ToEncryptedString()));
        }

        public string ToEncryptedString()
        {
            if (Encrypt)
            {
                return EncryptionUtils.EncryptAndEncodeUrlToken(ToString(Delimiter));
            }
            else
            {
                return ToString(Delimiter);
            }
        }

        private string ToString(string delimiter)
        {
            StringBuilder builder = new StringBuilder();

            foreach (DictionaryEntry param in _parameters)
            {
                builder.Append(param.Key);
                builder.Append("=");
                // A null value, which Add allows, appends nothing, giving name= with an empty
                // value.
                builder.Append(HttpUtility.UrlEncode(((string) param.Value)));
                builder.Append(delimiter);
            }

            return builder.ToString();
        }
    }
}
