using System;
using System.Threading.Tasks;
using CymeVik.Common.Core.Web;
using Xunit;

namespace CymeVik.Tests.Common
{
    public class ProcessUtilsTests
    {
        [Fact]
        public void AProcessWritingMoreThanThePipeHoldsRunsToItsEnd()
        {
            // About 590 KB of output, far more than a pipe buffer holds
            var run = Task.Run(() => ProcessUtils.RunProcess("seq", "1 100000"));

            Assert.True(run.Wait(TimeSpan.FromSeconds(30)));
            Assert.EndsWith("100000" + Environment.NewLine, run.Result);
        }
    }
}
