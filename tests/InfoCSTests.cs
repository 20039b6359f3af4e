using Xunit;

namespace lorlarel.Tests
{
    public class InfoCSTests
    {
        [Fact]
        public void LicenseInfoReportsTheRefusal()
        {
            string info = "old";
            InfoCS.GetLicenseInfo(ref info);

            Assert.StartsWith("No license is available", info);
            Assert.DoesNotContain("Serial", info);

            // nor a licence type for the About box and the title block
            string type = "licence type";
            InfoCS.GetLicenseType(ref type);
            Assert.Equal("", type);
        }
    }
}
