using CymeVik.Common.Core.License;
using Xunit;

namespace CymeVik.Tests.Common
{
    public class LicenseTests
    {
        [Fact]
        public void AKeyThatDoesNotDecryptIsNotUsable()
        {
            var license = CymeVikLicense.CreateFromLicenseKey("not a licence key");

            Assert.False(license.IsValid);
            Assert.False(license.IsUsable(true, true));
            Assert.Equal("InvalidLicenseKey", license.GetErrorMessage(true, true).RawResourceKey);
        }

        [Fact]
        public void ChecksumFoldsTheCarryAndInvertsTheSum()
        {
            // 'A' + 'B' = 131; ~131 in 16 bits is 65404.
            Assert.Equal("65404", CymeVikLicense.GetChecksum("AB"));
            // The sum 0x1FFFF folds to 0x10000, then to 0x10001, whose low 16 bits inverted give 65534.
            Assert.Equal("65534", CymeVikLicense.GetChecksum("\uFFFF\uFFFF\u0001"));
        }
    }
}
