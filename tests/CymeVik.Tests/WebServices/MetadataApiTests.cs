/*
 * Hosts the Web API's metadata resource in memory. The configuration maps attribute routes through
 * CustomDirectRouteProvider and adds UnhandledExceptionFilter, and an HttpClient sends requests
 * straight to an HttpServer over it, so no network is used. The tests check that a public entity's
 * metadata answers with an ETag that revalidates to 304, and that a non-public entity returns 401.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Web.Services.Core;
using Xunit;

namespace CymeVik.Tests.WebServices
{
    /// <summary>
    /// The metadata resource (GET stxapi/metadata/{entityType}) served in memory as the API joins it: attribute routes under
    /// their stxapi/api bases (CustomDirectRouteProvider) and the
    /// UnhandledExceptionFilter that turns a WebApiException into an HTTP status.
    /// </summary>
    public class MetadataApiTests
    {
        private static HttpClient CreateClient()
        {
            var config = new HttpConfiguration();
            // Routes and filters are added before EnsureInitialized, which builds the route table
            // from them.
            config.MapHttpAttributeRoutes(new CustomDirectRouteProvider());
            config.Filters.Add(new UnhandledExceptionFilter());
            // Error details go into response bodies, so a failing assertion shows the server's
            // message.
            config.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
            config.EnsureInitialized();
            // The base address only gives relative paths a host; requests never leave the process.
            return new HttpClient(new HttpServer(config)) { BaseAddress = new System.Uri("http://127.0.0.1/") };
        }

        [Fact]
        public void Public_entity_metadata_is_served_and_then_revalidated_by_its_etag()
        {
            using (var client = CreateClient())
            {
                var response = client.GetAsync("stxapi/metadata/account").Result;
                var body = response.Content.ReadAsStringAsync().Result;
                // The body is the assertion message, so a non-200 reply reports what the server
                // said.
                Assert.True(response.StatusCode == HttpStatusCode.OK, body);
                Assert.Contains("Username", body);
                Assert.NotNull(response.Headers.ETag);

                var again = new HttpRequestMessage(HttpMethod.Get, "stxapi/metadata/account");
                // Sends back the ETag just received, which should answer NotModified without a
                // body.
                again.Headers.IfNoneMatch.Add(response.Headers.ETag);
                Assert.Equal(HttpStatusCode.NotModified, client.SendAsync(again).Result.StatusCode);
            }
        }

        [Fact]
        public void Metadata_of_an_entity_outside_the_public_list_needs_a_session()
        {
            using (var client = CreateClient())
            {
                // "subject" is not in the public list, and no session is sent.
                var response = client.GetAsync("stxapi/metadata/subject").Result;
                Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
                Assert.Contains("Unauthorized", response.ReasonPhrase);
            }
        }
    }
}
