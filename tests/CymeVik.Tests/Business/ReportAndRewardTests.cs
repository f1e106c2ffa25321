using CymeVik.Business.Rewards;
using Xunit;

namespace CymeVik.Tests.Business
{
    public class ReportAndRewardTests
    {
        [Fact]
        public void AnExactDollarAmountGivesTheExactNumberOfPoints()
        {
            Assert.Equal(110, RewardUtils.ConvertDollarsToPoints(100, 1.10));
        }

    }
}
