/*
 * Tests ParameterCollection round trips through its encrypted string, ArrayUtils splitting of
 * delimited text, and UrlUtils.CreateExternalUrl.
 */
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using Xunit;

namespace CymeVik.Tests.Common
{
    public class UrlParameterTests
    {
        [Fact]
        public void PlainParametersRoundTripWithTheirTypes()
        {
            var parameters = new ParameterCollection(false);
            parameters.Add(MvcRequestParameter.ProjectId, 42);
            parameters.Add("Name", "a b,c/d");
            parameters.Add("Note", "50% & more");
            parameters.Add("Missing", null);

            // Reading the encrypted string back must restore spaces, commas, slashes, percent
            // signs and ampersands unchanged. The value added under MvcRequestParameter.ProjectId
            // is read back under the name ProjectId.
            var read = new ParameterCollection(parameters.ToEncryptedString(), false);

            Assert.Equal(42, read.Get<int>("ProjectId"));
            Assert.Equal("a b,c/d", read.Get<string>("Name"));
            Assert.Equal("50% & more", read.Get<string>("Note"));
            Assert.Null(read.Get<int?>("Missing"));
            // A name that was never added gives the default passed to Get.
            Assert.Equal(7, read.Get("Other", 7));
        }

        [Fact]
        public void DelimitedTextConvertsEachTrimmedPieceAndReportsThoseThatFail()
        {
            Assert.Equal(new[] { 3, 5, 8 }, ArrayUtils.Split<int>(" 3, 5 ,8", ','));
            // Split trims each piece, but GetInvalidValues reports failing pieces untrimmed, so "
            // 2.5" keeps its leading space.
            Assert.Equal(new[] { "x", " 2.5" }, ArrayUtils.GetInvalidValues<int>("1,x, 2.5", ','));
            Assert.Throws<System.FormatException>(() => ArrayUtils.Split<int>("1,x", ','));
        }

        [Fact]
        public void AnExternalUrlOnANonDefaultPortNamesThePortOnce()
        {
            Assert.Equal("http://localhost:8080/a/b", UrlUtils.CreateExternalUrl(new System.Uri("http://localhost:8080/x"), "a/b"));
        }
    }
}
