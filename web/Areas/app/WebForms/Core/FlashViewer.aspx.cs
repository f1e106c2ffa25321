/*
 * Works out which Flash file to show from the "demoFile" parameter, or else from "src", and reads
 * "title". It then data-binds the page so the markup can read FlashFile and Title.
 */
using System;
using System.IO;

public partial class Core_FlashViewer : System.Web.UI.Page
{
	protected System.Web.UI.HtmlControls.HtmlForm form1;

	public string FlashFile { get; private set; }
	public string Title { get; private set; }

	private void Page_Load(object sender, EventArgs e)
    {
		FlashFile = Request.Params["demoFile"];
		if ( string.IsNullOrEmpty( FlashFile ) )
		{
			FlashFile = Request.Params["src"];
		}

		if ( !FlashFile.StartsWith( "http:" ) && !FlashFile.StartsWith( "https:" ) )
		{
			// For example, an application path "/app/" and "movie.swf" give "/app/movie.swf", and
			// "/movie.swf" gives the same result.
			string flashPath = Request.ApplicationPath.TrimEnd( '/' ) + FlashFile;
			if ( !FlashFile.StartsWith( "/" ) )
			{
				flashPath = Request.ApplicationPath.TrimEnd( '/' ) + "/" + FlashFile;
			}

			string physicalFlashPath = Request.MapPath( flashPath ); 
			// The prefixed path is used only if the file exists on disk. Otherwise the value is
			// kept as given.
			if ( File.Exists( physicalFlashPath ) )
			{
				FlashFile = flashPath;
			}
		}

		Title = Request.Params["title"];
		
		Page.DataBind();
    }
}
