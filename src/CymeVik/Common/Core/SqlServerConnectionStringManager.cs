using System.Text;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core
{
    using System;
    using System.Linq;
    using System.Security.Principal;
    using System.Text.RegularExpressions;

    /// <summary>
    /// This class handles the common details of the SQL Server Connection String that all
    /// CymeVik applications share. Once built, applications can append to this connection
    /// string for application specific attributes.
    /// </summary>
    public sealed class SqlServerConnectionStringManager
    {
        /// <summary>
        /// Attributes are kept in a case-insensitive ListDictionary, so "Data Source" and "data
        /// source" are one key and the rebuilt string keeps the order in which keys were first
        /// added.
        /// </summary>
        private System.Collections.IDictionary _attributes = CreateCaseInsensitiveListDictionary();

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlServerConnectionStringManager"/> class.
        /// </summary>
        /// <param name="connectionString">
        /// The connection string.
        /// </param>
        public SqlServerConnectionStringManager(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        /// <summary>
        /// Gets/Sets the SQL Server connection string
        /// </summary>
        public string ConnectionString
        {
            // The string is always rebuilt from the dictionary, so attributes set to null or empty
            // are dropped here rather than kept as "key=".
            get { return GetConnectionStringFromDictionary(this._attributes); }
            // Replacing the whole dictionary discards every attribute set earlier; a null value
            // throws when it is split.
            set { this._attributes = GetAttributeDictionary(value); }
        }

        /// <summary>
        /// Gets/Sets the data source (server name).
        /// </summary>
        public string DataSource
        {
            get
            {
                var dataSource = this.GetConnectionStringAttribute("data source");

                if (StringUtils.IsEmpty(dataSource))
                {
                    return "";
                }

                // The data source may carry a port after a comma, e.g. "server,1433"; only the
                // part before the first comma is the server name.
                var dataSourceArray = dataSource.Split(",".ToCharArray());
                return dataSourceArray[0];
            }
            set
            {
                // If no port is specified, dont include it in the connection string.
                if (!this.Port.HasValue)
                {
                    // Port is read from the current data source, so setting DataSource keeps an
                    // existing port, e.g. port 1433 and value "db2" give "db2,1433".
                    this.SetConnectionStringAttribute("data source", value);
                    return;
                    
                }
                this.SetConnectionStringAttribute("data source", value + "," + this.Port);
            }
        }

        /// <summary>
        /// Gets/Sets the initial catalog (database)
        /// </summary>
        public string InitialCatalog
        {
            get { return this.GetConnectionStringAttribute("initial catalog"); }
            set { this.SetConnectionStringAttribute("initial catalog", value); }
        }

        /// <summary>
        /// Gets/Sets the integrated security flag.
        /// </summary>
        public bool IntegratedSecurity
        {
            get { 
              var integratedSecurity = this.GetConnectionStringAttribute("Integrated Security");

                // "sspi" and "yes" are accepted in any letter case and mean true.
                if (StringUtils.IsEqualIgnoreCase(integratedSecurity, "sspi") || StringUtils.IsEqualIgnoreCase(integratedSecurity, "yes"))
                {
                    return true;
                }

               // Any other value must parse as a boolean ("true" or "false" in any case),
               // otherwise bool.Parse throws; a missing attribute means false.
               return integratedSecurity != null ? bool.Parse(integratedSecurity) : false;
            }
            // True is written as "sspi" and false as "false".
            set { this.SetConnectionStringAttribute("Integrated Security", value ? "sspi" : false.ToString().ToLower()); }
        }

        /// <summary>
        /// Gets the login name in the correct format (user name or domain\user name).
        /// </summary>
        public string LoginName
        {
            get
            {
                if (this.IntegratedSecurity)
                {
                    return WindowsIdentity.GetCurrent().Name;
                }
                return this.UserId;
            }
        }

        /// <summary>
        /// Gets/Sets the packet size.
        /// </summary>
        public string PacketSize
        {
            get { return this.GetConnectionStringAttribute("Packet Size"); }
            set { this.SetConnectionStringAttribute("Packet Size", value); }
        }

        /// <summary>
        /// Gets/Sets the password.
        /// </summary>
        public string Password
        {
            get { return this.GetConnectionStringAttribute("Password"); }
            set { this.SetConnectionStringAttribute("Password", value); }
        }

        /// <summary>
        /// Gets the port. Returns null if the default is used.
        /// </summary>
        public int? Port
        {
            get
            {
                // Port is only read from the text after the first comma in the data source; there
                // is no separate port attribute.
                string dataSource = GetConnectionStringAttribute("data source");

                if (StringUtils.IsEmpty(dataSource))
                {
                    return null;
                }

                string[] dataSourceArray = dataSource.Split(",".ToCharArray());

                if (dataSourceArray.Length < 2)
                {
                    return null;
                }

                // A port part that is not an integer, e.g. "server,abc", reads as null rather than
                // throwing.
                try
                {
                    return int.Parse(dataSourceArray[1]);
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                // If no port is specified, remove it from the connection string.
                if (!value.HasValue)
                {
                    // DataSource returns only the server name, so writing it back strips any port.
                    this.SetConnectionStringAttribute("data source", this.DataSource);
                    return;
                }
                 // DataSource is read before writing, so a port that is already there is replaced,
                 // not appended: "db,1433" with 1500 becomes "db,1500".
                 this.SetConnectionStringAttribute("data source", this.DataSource + "," + value);
            }
        }

        /// <summary>
        /// Gets/Sets the user id.
        /// </summary>
        public string UserId
        {
            get { return this.GetConnectionStringAttribute("User ID"); }
            set { this.SetConnectionStringAttribute("User ID", value); }
        }

        private static System.Collections.Specialized.ListDictionary CreateCaseInsensitiveListDictionary()
        {
            return new System.Collections.Specialized.ListDictionary(new System.Collections.CaseInsensitiveComparer());
        }

        /// <summary>
        /// Creates a case insensitive dictionary of the connection string attributes.
        /// </summary>
        /// <param name="connectionString">
        /// The connection string.
        /// </param>
        /// <returns>
        /// The attribute dictionary.
        /// </returns>
        private static System.Collections.IDictionary GetAttributeDictionary(string connectionString)
        {
            // Splitting is on ';' and the first '=', but a value in double or single quotes, as
            // connection strings quote a value that holds ';', is kept whole.
            var attributeArray = Regex.Matches(connectionString, "(?:[^;=]*=\\s*(?:\"(?:[^\"]|\"\")*\"|'(?:[^']|'')*'))?[^;]*")
                .Cast<Match>().Select(match => match.Value).ToArray();
            System.Collections.IDictionary attributes = CreateCaseInsensitiveListDictionary();

            for (int i = 0; i < attributeArray.Length; i++)
            {
                var keyValuePairArray = attributeArray[i].Split("=".ToCharArray(), 2);
                var key = keyValuePairArray[0];

                // Segments with no key or no '=' are skipped, so a trailing ';' or blank segment
                // is harmless.
                if (string.IsNullOrEmpty(key) || (keyValuePairArray.Length < 2))
                {
                    continue;
                }

                var value = keyValuePairArray[1].Trim();
                // A quoted value loses its quotes, and a doubled quote inside it stands for one.
                if (value.Length > 1 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
                {
                    value = value.Substring(1, value.Length - 2).Replace(new string(value[0], 2), value[0].ToString());
                }
                // Add throws if a key appears twice, in any letter case, in the same connection
                // string.
                attributes.Add(key.Trim(), value);
            }
            return attributes;
        }

        /// <summary>
        /// Creates a connection string from the attribute dictionary
        /// </summary>
        /// <param name="attributes">
        /// The attribute dictionary.
        /// </param>
        /// <returns>
        /// The connection string.
        /// </returns>
        private static string GetConnectionStringFromDictionary(System.Collections.IDictionary attributes)
        {
            var sb = new System.Text.StringBuilder();

            foreach (System.Collections.DictionaryEntry attribute in attributes)
            {
                if (string.IsNullOrEmpty((string)attribute.Value))
                {
                    continue;
                }

                if (sb.Length > 0)
                {
                    sb.Append(";");
                }

                // A value that holds ';', '=', a quote or spaces is quoted as connection strings quote it.
                System.Data.Common.DbConnectionStringBuilder.AppendKeyValuePair(sb, (string)attribute.Key, (string)attribute.Value);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gets the specified connection string attribute value.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <returns>
        /// The value corresponding with the input name.
        /// </returns>
        private string GetConnectionStringAttribute(string name)
        {
            return (string)this._attributes[name];
        }

        /// <summary>
        /// Sets the specified connection string attribute value.
        /// </summary>
        /// <param name="name">
        /// The connection string attribute name.
        /// </param>
        /// <param name="value">
        /// The connection string attribute value.
        /// </param>
        private void SetConnectionStringAttribute(string name, string value)
        {
            // The indexer adds the key when it is missing and overwrites it otherwise; a null
            // value removes it from the built string.
            this._attributes[name] = value;
        }
    }
}
