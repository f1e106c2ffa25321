/*
 * Serves one combined stylesheet built from a fixed, ordered list of CSS files. The text is cached
 * in the handler, rebuilt whenever a source file is newer than the shared timestamp, and sent with
 * an ETag derived from that timestamp. Each request reads the Css property first, which runs the
 * rebuild check, and only then looks at the ResourceType value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.HttpModules
{
    /// <summary>
    /// This handler handles all things CymeVik.  I've built it to allow for compression/caching/and
    /// combining of resources.  CymeVik always references resources using the following URL
    /// ~/StxResource.axd?ResourceType=css.  This handler will take that URL and automatically combine all of
    /// the CSS files in a predefined manner and package it up for transfer to the client.
    /// </summary>
    public class StxResourceHandler : IHttpHandler
    {
        private const string CssRootPath = "~/_content/css";
        private const string JsRootPath = "~/_content/js";

        /// <summary>
        /// Banner placed before each file's text and filled with the list entry as written, e.g.
        /// "Site.css", so the combined output shows where each section came from.
        /// </summary>
        private const string FileHeader = @"
/**********************************************************
 * {0}
 *********************************************************/
";

        private static readonly IList<string> _cssFiles;
        /// <summary>
        /// This field is static and shared by all instances, while _css belongs to each instance. A
        /// fresh instance rebuilds on first use and overwrites this stamp.
        /// </summary>
        private static DateTime? _cssTimeStamp;

        private string _css;

        /// <summary>
        /// The order here is the order of the combined output, and in the CSS cascade later rules
        /// win ties, so jQueryThemeOverrides.css must stay after the theme file it follows.
        /// </summary>
        static StxResourceHandler()
        {
            _cssFiles = new List<string>();
            _cssFiles.Add("SiteLayout.css");
            _cssFiles.Add("Site.css");
            _cssFiles.Add("Menu.css");
            _cssFiles.Add("Toolbar.css");
            _cssFiles.Add("Footer.css");
            _cssFiles.Add("PageSummary.css");
            _cssFiles.Add("ErrorPanel.css");
            _cssFiles.Add("HelperStyles.css");
            _cssFiles.Add("DescriptionPanel.css");
            _cssFiles.Add("ItemDescription.css");
            _cssFiles.Add("NavigationPanel.css");
            _cssFiles.Add("TableListView.css");
            _cssFiles.Add("PageLayouts.css");
            _cssFiles.Add("InputControls.css");
            _cssFiles.Add("VariablePanel.css");
            _cssFiles.Add("Entities.css");
            // Entries starting with "~" are mapped as app-relative virtual paths instead of being
            // joined to the mapped css root.
            _cssFiles.Add("~/_content/js/jquery/themes/custom-theme/jquery-ui-1.7.2.custom.css");
            _cssFiles.Add("jQueryThemeOverrides.css");
        }

        private string Css
        {
            get
            {
                // The empty check short-circuits before ShouldReloadCache, so the stamp is never
                // compared while it is still null.
                if (string.IsNullOrEmpty(_css) || ShouldReloadCache(CssRootPath, _cssFiles, _cssTimeStamp))
                {
                    _css = CombileFiles(CssRootPath, _cssFiles, out _cssTimeStamp);
                }
                return _css;
            }
        }

        private string CombileFiles(string rootPath, IList<string> files, out DateTime? stamp)
        {
            rootPath = HttpContext.Current.Server.MapPath(rootPath);

            StringBuilder builder = new StringBuilder();

            foreach (string file in files)
            {
                string fullFilename = file;
                if (!fullFilename.StartsWith("~"))
                {
                    fullFilename = Path.Combine(rootPath, fullFilename);
                }
                else
                {
                    fullFilename = HttpContext.Current.Server.MapPath(fullFilename);
                }

                builder.AppendFormat(FileHeader, file);

                builder.AppendLine(FileUtils.GetFileText(fullFilename));
            }

            // The stamp drops sub-second precision: 10:15:30.742 is stored as 10:15:30.
            DateTime now = DateTime.Now;
            stamp = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            return (builder.ToString());
        }

        private bool ShouldReloadCache(string rootPath, IList<string> files, DateTime? stamp)
        {
            rootPath = HttpContext.Current.Server.MapPath(rootPath);

            foreach (string file in files)
            {
                string fullFilename = file;
                if (!fullFilename.StartsWith("~"))
                {
                    fullFilename = Path.Combine(rootPath, fullFilename);
                }
                else
                {
                    fullFilename = HttpContext.Current.Server.MapPath(fullFilename);
                }
                
                // Returns true at the first file whose last write time is later than the stamp,
                // e.g. a file saved at 10:15:31 against a 10:15:30 stamp.
                DateTime lastWriteTime = new FileInfo(fullFilename).LastWriteTime;

                if (lastWriteTime > stamp)
                {
                    return true;
                }
            }

            return false;
        }

        #region IHttpHandler Members

        public void ProcessRequest(HttpContext context)
        {
            string resource = context.Request["ResourceType"];

            // Read only for its side effect: it makes sure _css and _cssTimeStamp are built before
            // the stamp's Value is used below.
            string temp = Css;

            // The content type is set to CSS on every request, whatever ResourceType says; only
            // "css" gets a body.
            context.Response.ContentType = "text/css";
            if (resource == "css")
            {
                string eTag = ResponseUtils.GetETag("StxResource", _cssTimeStamp.Value);
                // The body is written only when SetCacheParameters returns true; otherwise nothing
                // is written here.
                if (ResponseUtils.SetCacheParameters(eTag, _cssTimeStamp.Value))
                {
                    context.Response.Write(Css);
                }
            }
        }

        public bool IsReusable
        {
            get { return true; }
        }

        #endregion
    }
}
