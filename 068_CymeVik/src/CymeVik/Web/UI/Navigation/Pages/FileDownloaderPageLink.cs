/*
 * Builds links to the FileDownloader.axd handler. The given file path is passed as the FilePath
 * parameter, together with this link's page id and URL.
 */
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class FileDownloaderPageLink : EntityIdPageLink
    {
        public FileDownloaderPageLink()
            : base("FileDownloader.axd", "~")
        {
        }

        public UrlCreator UrlCreator(string filePath)
        {
            var parameters = new ParameterCollection();
            parameters.Add("FilePath", filePath);
            return new UrlCreator(PageId, Url, parameters);
        }
    }
}
