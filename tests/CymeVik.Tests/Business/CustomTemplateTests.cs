/*
 * Checks that ReplaceJavaScriptTags leaves HTML containing an email address's at sign unchanged
 * and takes no script out of it.
 */
using CymeVik.Business.Projects.CustomPages;
using Xunit;

namespace CymeVik.Tests.Business
{
    public class CustomTemplateTests
    {
        [Fact]
        public void AnEmailAddressInThePageIsNotTakenForAScriptTag()
        {
            var template = new CustomTemplate { Html = "Write to info@example.org" };

            template.ReplaceJavaScriptTags();

            Assert.Equal("Write to info@example.org", template.Html);
            Assert.Equal("", template.Script);
        }
    }
}
