/*
 * Checks how page links and MVC links build their URLs against the static request that WebHost
 * sets up. Page ids come from paths. Page-link parameters travel together in one encrypted "p"
 * query value, and MVC links encrypt only some values. The constructor rebuilds the request before
 * each test because the link code reads the current request, settings and session.
 */
using System;
using System.Web;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Navigation.Mvc;
using CymeVik.Web.UI.Navigation.Pages;
using Xunit;

namespace CymeVik.Tests.WebUI
{
    public class NavigationTests
    {
        public NavigationTests() => WebHost.Request();

        /// <summary>
        /// Resolves a relative or site-rooted URL against the local host so its query can be
        /// parsed; "/a?p=x" gives p = "x".
        /// </summary>
        private static System.Collections.Specialized.NameValueCollection Query(string url)
            => HttpUtility.ParseQueryString(new Uri(new Uri("http://127.0.0.1/"), url).Query);

        [Fact]
        public void APageLinkAddressesItsPageUnderTheSiteAndCarriesItsParametersEncrypted()
        {
            var link = new EntityIdPageLink("Subjects/Home.aspx", "~");

            string url = link.UrlCreator(3, 9).Create();

            // The page id is the path without ".aspx", with its slashes turned into dots.
            Assert.Equal("Subjects.Home", link.PageId);
            Assert.StartsWith("/Subjects/Home.aspx?p=", url);
            Assert.DoesNotContain("EntityId", url);
            var parameters = new ParameterCollection(Query(url)["p"], true);
            // UrlCreator(3, 9) put 3 under ProjectId and 9 under EntityId, as read back from the
            // decrypted "p" value.
            Assert.Equal(new[] { 9, 3 }, new[] { parameters.Get<int>("EntityId"), parameters.Get<int>("ProjectId") });
            Assert.Equal("http://127.0.0.1" + url, link.UrlCreator(3, 9).CreateExternal());
        }

        [Fact]
        public void TheRootMayLackItsSlashASuffixChangesOnlyThePageIdAndNoParametersMeansNoQuery()
        {
            var link = new NoParameterPageLink("Admin/Users/List.aspx", "~/", "2");

            // A root of "~/" or "~" gives the same URL, and the "2" suffix shows up only in the
            // page id.
            Assert.Equal(new NoParameterPageLink("Admin/Users/List.aspx", "~").Url, link.Url);
            Assert.Equal("Admin.Users.List2", link.PageId);
            Assert.Equal("/Admin/Users/List.aspx", link.UrlCreator().Create());
            Assert.Equal("Default", new CymeVik.Web.UI.Core.PageInfo("/", "/Default.aspx").Name);
        }

        [Fact]
        public void AnMvcLinkEncryptsWhiteListedValuesWithTheSessionAndLeavesOthersPlain()
        {
            var url = new Uri(new ProjectIdMvcPageLink("Project", "Overview").GetUrl(5));

            Assert.Equal("127.0.0.1", url.Host);
            Assert.Equal("/app/Project/Overview", url.AbsolutePath);
            string projectId = Query(url.ToString())["ProjectId"];
            // ProjectId is white-listed, so its value is encrypted with the session id; Name is
            // not, so it stays plain and its space is written as "+".
            Assert.NotEqual("5", projectId);
            Assert.Equal("5", EncryptionUtils.DecryptModelParameter("ProjectId", projectId));
            Assert.Equal("app/Project/Overview?Name=x+y", new ProjectIdMvcPageLink("Project", "Overview").GetRelativeUrl("Name", "x y"));
        }

        [Fact]
        public void AQuickNameSearchPutsEachPartOfTheNameInItsOwnParameter()
        {
            var link = new SubjectSearchMvcPageLink("Subjects", "Search");

            // A comma splits "Doe,Jane" into last and first name; without a comma the whole text
            // is the last name and no first name is sent.
            var both = Query(link.GetAdHocUrl(5, SubjectQuickSearchType.LastNameFirstName, "Doe,Jane"));
            var lastOnly = Query(link.GetAdHocUrl(5, SubjectQuickSearchType.LastNameFirstName, "Doe"));

            Assert.Equal(new[] { "Doe", "Jane", "True" }, new[] { both["Parameters.LastName"], both["Parameters.FirstName"], both["AdhocSearch"] });
            // The type prefix is dropped to find the salt, so the project id is still encrypted.
            Assert.Equal("5", EncryptionUtils.DecryptModelParameter("ProjectId", both["Parameters.ProjectId"]));
            Assert.Equal("Doe", lastOnly["Parameters.LastName"]);
            Assert.Null(lastOnly["Parameters.FirstName"]);
        }
    }
}
