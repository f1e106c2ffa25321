/*
 * Tests IpFilterUtils: the allow and deny lists taken by IsIpAddressAuthorized, and the error that
 * ValidateIpAddresses gives for each bad entry.
 */
using System.Linq;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using Xunit;

namespace CymeVik.Tests.Common
{
    public class IpFilterTests
    {
        [Fact]
        public void DenyListWinsOverAllowList()
        {
            Assert.True(IpFilterUtils.IsIpAddressAuthorized("10.1.2.3", "10.1.0.0/16", "10.2.0.0/16"));
            Assert.False(IpFilterUtils.IsIpAddressAuthorized("10.1.2.3", "10.1.0.0/16", "10.1.2.0/24"));
            // A null address is refused once an allow list is set, but passes when there are no
            // lists.
            Assert.False(IpFilterUtils.IsIpAddressAuthorized(null, "10.1.0.0/16", null));
            Assert.True(IpFilterUtils.IsIpAddressAuthorized(null, null, null));
        }

        [Fact]
        public void EachInvalidEntryGivesAnErrorNamingItAndTheField()
        {
            var parsed = IpFilterUtils.ParseIpAddressFilterString("192.168.0.1,300.1.1.1");

            var error = IpFilterUtils.ValidateIpAddresses(parsed, "IpInclusionFilter").Single();

            Assert.Same(ErrorDefinition.User.InvalidIpAddressFormat, error.ErrorDefinition);
            Assert.Equal("300.1.1.1", error.Parameters[ErrorParameterKey.IpAddress]);
            Assert.Equal("IpInclusionFilter", error.Parameters[ErrorParameterKey.FieldName]);
        }
    }
}
