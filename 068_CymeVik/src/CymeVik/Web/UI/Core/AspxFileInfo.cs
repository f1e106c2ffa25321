/*
 * Derives virtual paths from an ASP.NET compiled page or control type name. It then links a
 * stylesheet and script for the folder and for the page, but only for files that exist on disk.
 * UrlBase turns the type's full name into an app-relative folder path, and
 * RegisterCssAndJavascript splits the short name into the page and folder names.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Core
{
    public class AspxFileInfo
    {
        #region Fields (4) 

        private string _folderName;
        private readonly Page _page;
        private string _pageName;
        private Type _type;
        private string _urlBase;

        #endregion Fields 

        #region Constructors (1) 

        public AspxFileInfo(Page page, Type type)
        {
            _page = page;
            _type = type;
        }

        #endregion Constructors 

        #region Properties (1) 

        protected string UrlBase
        {
            get
            {
                if (_urlBase == null)
                {
                    // For ASP.admin_users_edit_aspx this yields ~/admin/users. The suffix is
                    // dropped, underscores become slashes, ASP. becomes ~/, and the last segment
                    // is cut off.
                    _urlBase = _type.FullName;
                    _urlBase = _urlBase.Replace("_ascx", "");
                    _urlBase = _urlBase.Replace("_aspx", "");
                    _urlBase = _urlBase.Replace("_", "/");
                    _urlBase = _urlBase.Replace("ASP.", "~/");
                    _urlBase = _urlBase.Substring(0, _urlBase.LastIndexOf("/"));
                }

                return _urlBase;
            }
        }

        #endregion Properties 

        #region Methods (4) 

        // Public Methods (1) 

        public void RegisterCssAndJavascript()
        {
            string typeName = _type.Name;
            string[] parts = typeName.Split("_".ToCharArray());
            // The type name needs at least one underscore. For admin_users_edit_aspx the page name
            // is edit and the folder name is users.
            string filePageName = parts[parts.Length - 2];
            string folderBase = UrlBase.Replace("/" + filePageName, "");
            // With only two parts, as in default_aspx, the folder name is empty, so the folder
            // files become .css and .js directly under folderBase.
            string folderName = parts.Length > 2 ? parts[parts.Length - 3] : String.Empty;

            _folderName = folderBase + "/" + folderName;
            _pageName = folderBase + "/" + filePageName;
            RegisterCssAndJavascript(_folderName, _pageName);
        }

        // Private Methods (3) 

        private void AddCssFileIfExist(string filePath)
        {
            if (File.Exists(_page.Request.MapPath(filePath)))
            {
                string css = String.Format("<link href='{0}' rel='stylesheet' type='text/css' />", _page.ResolveUrl(filePath));
                _page.Header.Controls.Add(new LiteralControl(css));
            }
        }

        private void AddJavascriptFileIfExist(string filePath)
        {
            if (File.Exists(_page.Request.MapPath(filePath)))
            {
                string js = VirtualPathUtility.ToAbsolute(filePath);
                ScriptManager.RegisterClientScriptInclude(_page, _page.GetType(), filePath, js);
            }
        }

        private void RegisterCssAndJavascript(string folderFileName, string pageFileName)
        {
            // Folder files are added before page files, so the page stylesheet comes later in the
            // header and wins on equal selectors.
            AddCssFileIfExist(folderFileName + ".css");
            AddJavascriptFileIfExist(folderFileName + ".js");

            AddCssFileIfExist(pageFileName + ".css");
            AddJavascriptFileIfExist(pageFileName + ".js");
        }

        #endregion Methods 
    }
}
