/*
 * Builds a link to the FileDownloader.axd handler under the root "~", with the file path as its
 * only parameter.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class FileDownloaderPageLink : EntityIdPageLink
    {
        public FileDownloaderPageLink() : base("FileDownloader.axd", "~") { }

        public UrlCreator UrlCreator(string filePath)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            // The path string is added exactly as the caller passes it.
            parameters.Add("FilePath", filePath);
            return new UrlCreator(PageId, Url, parameters);
        }
    }
}
