/*
 * Pairs a URL regular-expression pattern with the role it requires, and tests request URLs against
 * that pattern.
 */
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.Security
{
    public class UrlRoleMapping
    {
        #region Fields

        private readonly UserRoleEnum _role;
        private readonly string _url;

        #endregion

        #region Properties

        public UserRoleEnum Role
        {
            get { return _role; }
        }

        public string Url
        {
            get { return _url; }
        }

        #endregion

        #region Constructors

        public UrlRoleMapping(string url, UserRoleEnum role)
        {
            _url = url;
            _role = role;
        }

        #endregion

        #region Methods

        public bool Matches(string url)
        {
            // The match is case-insensitive and unanchored unless the pattern anchors itself, so
            // the pattern '/admin/' matches '/app/Admin/Users.aspx'.
            return Regex.IsMatch(url, _url, RegexOptions.IgnoreCase);
        }

        public override string ToString()
        {
            // Gives the pattern and the role joined by ' - '.
            return Url + " - " + Role;
        }

        #endregion
    }
}
