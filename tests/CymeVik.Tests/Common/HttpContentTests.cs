/*
 * Checks that HttpContentUtils.ProcessLinks turns a plain URL in text into a link opening a new
 * window, without requesting that URL. A local listener records whether the URL was ever hit.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using CymeVik.Common.Http;
using Xunit;

namespace CymeVik.Tests.Common
{
    public class HttpContentTests
    {
        [Fact]
        public async Task ALinkToAnAddressOfThisMachineIsLinkedButNotFetched()
        {
            // Binding to port 0 lets the system pick a free port. The probe is then stopped so the
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var url = "http://127.0.0.1:" + port + "/status.html";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                var fetched = false;
                // Any request to the URL would set fetched and be served a page with a title.
                listener.BeginGetContext(result =>
                {
                    fetched = true;
                    var context = listener.EndGetContext(result);
                    var page = Encoding.UTF8.GetBytes("<html><title>Internal status</title></html>");
                    context.Response.ContentType = "text/html";
                    context.Response.OutputStream.Write(page, 0, page.Length);
                    context.Response.Close();
                }, null);

                var html = await HttpContentUtils.ProcessLinks("See " + url + " today");

                Assert.Equal("See <a href=\"" + url + "\" target=\"new\">" + url + "</a> today", html);
                // The loopback link is wrapped like any other link but is never requested.
                Assert.False(fetched);
            }
        }
    }
}
