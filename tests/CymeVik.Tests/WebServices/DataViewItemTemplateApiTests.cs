/*
 * Drives the template check endpoint through an in-memory Web API server that has the site's
 * attribute routes and exception filter, then checks the JSON body it returns.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Web.Services.Core;
using Xunit;

namespace CymeVik.Tests.WebServices
{
    /// <summary>
    /// GET stxapi/data-view-item-template checks a descriptive statistics template for a variable type: null when it is
    /// valid, else one message per kind of error (the methods of one kind joined by commas).
    /// </summary>
    public class DataViewItemTemplateApiTests
    {
        /// <summary>
        /// Each call builds a fresh configuration and an HttpServer that the HttpClient uses
        /// directly as its handler, so no network or host is involved; a non-200 status fails the
        /// test and shows the body as the message.
        /// </summary>
        private static string Check(string template, int variableType, bool hasCategories)
        {
            var config = new HttpConfiguration();
            config.MapHttpAttributeRoutes(new CustomDirectRouteProvider());
            config.Filters.Add(new UnhandledExceptionFilter());
            // EnsureInitialized completes the attribute route mapping before the first request is
            // sent.
            config.EnsureInitialized();
            using (var client = new HttpClient(new HttpServer(config)))
            {
                var url = "http://127.0.0.1/stxapi/data-view-item-template?template=" + WebUtility.UrlEncode(template)
                          + "&variableType=" + variableType + "&hasCategories=" + hasCategories;
                var response = client.GetAsync(url).Result;
                var body = response.Content.ReadAsStringAsync().Result;
                Assert.True(response.StatusCode == HttpStatusCode.OK, body);
                return body;
            }
        }

        [Fact]
        public void A_valid_template_gives_no_message()
        {
            // A null result is serialized as the JSON text null, so the whole body is exactly that
            // word.
            Assert.Equal("null", Check("n (Med)", 4, false));
        }

        [Fact]
        public void Methods_a_text_variable_cannot_use_are_reported_together()
        {
            var body = Check("M and Med of n", 6, false);
            Assert.Contains("InvalidMethodForVariableType", body);
            // Counts the <br/> separators: a body with one of them splits into two parts, so
            // Length - 1 gives 1, even though both M and Med are invalid for type 6.
            Assert.Equal(1, body.Split(new[] { "<br/>" }, System.StringSplitOptions.None).Length - 1);
        }
    }
}
