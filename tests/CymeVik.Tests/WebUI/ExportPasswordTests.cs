/*
 * Checks that an export download link for a zipped file keeps its password out of the generated
 * address and stores it in the session data cache instead.
 */
using System;
using System.Web;
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Exporters;
using CymeVik.Web.UI.Navigation.Pages;
using Xunit;

namespace CymeVik.Tests.WebUI
{
    public class ExportPasswordTests
    {
        public ExportPasswordTests() => WebHost.Request();

        [Fact]
        public void AZipExportLinkLeavesThePasswordOutOfItsAddressAndKeepsItInTheSessionForTheDownload()
        {
            // The constructor's WebHost.Request turned parameter encryption on; turning it off
            // lets the test read the p query value as plain parameters.
            ApplicationContext.RegisterCymeVikSettings(new CymeVikSettings { EncryptParameters = false });

            string url = PageLinks.Documents.Download.DataSetExportUrlCreator(OutputFileTypeEnum.Csv, null, true, "Summer2024", true).Create();

            // The relative link is resolved against a base URI so its query can be parsed; the p
            // value holds the serialized parameter collection.
            var parameters = new ParameterCollection(HttpUtility.ParseQueryString(new Uri(new Uri("http://127.0.0.1/"), url).Query)["p"], false);
            Assert.True(parameters.Get<bool>("DoZipOutput"));
            Assert.DoesNotContain("Summer2024", url);
            Assert.False(parameters.ContainsKey("Password"));
            Assert.Equal("Summer2024", ContextManager.Current.SessionManager.DataCache.GetCachedObject<string>("DataSetExportPassword"));
        }
    }
}
