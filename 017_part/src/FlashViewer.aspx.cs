/*
 * Picks the Flash file from the request parameters, prefixes relative paths with the application
 * root when that file exists, and exposes it with a title to page binding.
 */
using System;

public partial class Core_FlashViewer : System.Web.UI.Page
{
    public string FlashFile { get; private set; }

    public string Title { get; private set; }

    private void Page_Load(object sender, EventArgs e)
    {
        FlashFile = Request.Params["demoFile"];
        // "src" is read only when "demoFile" is missing or empty.
        if (String.IsNullOrEmpty(FlashFile))
        {
            FlashFile = Request.Params["src"];
        }

        // Values starting with http: or https: are left unchanged.
        if (!String.IsNullOrEmpty(FlashFile) && !FlashFile.StartsWith("http:") && !FlashFile.StartsWith("https:"))
        {
            string flashFile = Request.ApplicationPath.TrimEnd('/') + FlashFile;
            // For example, application "/site" and "a.swf" give "/site/a.swf".
            if (!FlashFile.StartsWith("/"))
            {
                flashFile = Request.ApplicationPath.TrimEnd('/') + "/" + FlashFile;
            }

            // check physical path
            string physicalPath = Request.MapPath(flashFile);
            // If no file exists at the mapped path, FlashFile keeps the raw parameter value.
            if (System.IO.File.Exists(physicalPath))
            {
                FlashFile = flashFile;
            }
        }

        Title = Request.Params["title"];

        // Binding runs last, so binding expressions see the final FlashFile and Title.
        this.Page.DataBind();
    }
}
