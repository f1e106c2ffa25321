using System;
using System.IO;
using System.Web.UI;

namespace CymeVik.Web.UI.Core
{
    /// <summary>
    /// Works out stylesheet and script paths for a page or control from its compiled type name and
    /// registers the ones that exist.
    /// </summary>
    public class AspxFileInfo
    {
        private string _folderName; // this is really folder.aspx, but I thought it was more important to refer to it as the folder. Particularly to people who don't know that the page name is folder, but it combined with the folder type to make up the folder name.
        private readonly Page _page;
        private string _pageName;
        private Type _type;
        private string _urlBase;

        protected string UrlBase
        {
            get
            {
                if (_urlBase == null)
                {
                    // Example: "ASP.app_code_welcome_folder_aspx" becomes
                    // "~/app/code/welcome/folder" and is then cut back to "~/app/code/welcome".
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

        public AspxFileInfo(Page page, Type type)
        {
            _page = page;
            _type = type;
        }

        // expected input: Public App Code WelcomeFolderType folder
        // expected filePath: ~/App_Code/WelcomeFolderType/folder
        public void RegisterCssAndJavascript()
        {

            // gets the folder name --- not quite working as expected, because of other post backs sometimes
            var filePathArray = _type.Name.Split('_');
            // A page in the application root has only two parts, and then has no folder name.
            var pageFileName = filePathArray[filePathArray.Length - 2];
            var baseUrlBase = UrlBase.Replace("/" + pageFileName, "");
            var folderName = filePathArray.Length > 2 ? filePathArray[filePathArray.Length - 3] : String.Empty;
            _folderName = baseUrlBase + "/" + folderName; // this is really folder.aspx 
            _pageName = baseUrlBase + "/" + pageFileName;

            RegisterCssAndJavascript(_folderName, _pageName);
        }

        private void AddCssFileIfExist(string filePath)
        {
            if (File.Exists(_page.Request.MapPath(filePath)))
            {
                var link = String.Format("<link href='{0}' rel='stylesheet' type='text/css' />", _page.ResolveUrl(filePath));
                _page.Header.Controls.Add(new LiteralControl(link));
            }
        }

        private void AddJavascriptFileIfExist(string filePath)
        {
            if (File.Exists(_page.Request.MapPath(filePath)))
            {
                var scriptRelativeUrl = System.Web.VirtualPathUtility.ToAbsolute(filePath);
                // Keyed by file path, so registering the same script twice for a page adds it only
                // once.
                ScriptManager.RegisterClientScriptInclude(_page, _page.GetType(), filePath, scriptRelativeUrl);
            }
        }

        private void RegisterCssAndJavascript(string folderFileName, string pageFileName)
        {
            // Folder files are registered before page files, so a page's own stylesheet comes
            // later and overrides the folder's.
            AddCssFileIfExist(folderFileName + ".less");
            AddCssFileIfExist(folderFileName + ".css");
            AddJavascriptFileIfExist(folderFileName + ".js");

            AddCssFileIfExist(pageFileName + ".less");
            AddCssFileIfExist(pageFileName + ".css");
            AddJavascriptFileIfExist(pageFileName + ".js");
        }
    }
}
