/*
 * Checks that an image link HTML-encodes its text exactly once: "A & B" must end the link as "A
 * &amp; B", not "A &amp;amp; B".
 */
using CymeVik.Web.UI.Core.Mvc;
using CymeVik.Web.UI.Core.Mvc.Extensions;
using Xunit;

namespace CymeVik.Tests.WebUI
{
    public class ImageLinkTests
    {
        [Fact]
        public void AnImageLinkEncodesItsTextOnce()
        {
            string html = ImageExtensions.ImageLinkWithDictionary(null, "i.gif", "A & B", "/x", null, new CymeVikRouteValueDictionary()).ToString();

            Assert.EndsWith("A &amp; B</a>", html);
        }
    }
}
