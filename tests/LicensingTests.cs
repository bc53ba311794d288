using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Util.Licensing;
using Xunit;

namespace C1.Win.Tests
{
    public class LicensingTests
    {
        [Fact]
        public void ValidateWithoutLicenceRunsAsEvaluationAndAboutBoxSaysSo()
        {
            // A control made by another test may have validated first; the evaluation is told once a process.
            typeof(ProviderInfo).GetField("_nagged", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            LicenseInfo li = ProviderInfo.Validate(typeof(LicensingTests), this);

            Assert.False(li.IsValid);
            Assert.InRange(li.EvaluationDaysLeft, 0, LicenseInfo.EVAL_DURATION);
            Assert.True(li.ShouldNag);

            using (var about = new AboutForm(typeof(LicensingTests), li))
            {
                var status = about.Controls.Find("Status", false).Single();
                Assert.Contains("Evaluation", status.Text);
                Assert.Contains(li.EvaluationDaysLeft + " day", status.Text);
            }
        }

        [Fact]
        public void ProductLicenseRefusesAnyKey()
        {
            Assert.Null(ProductLicense.GetInstalledLicense(typeof(LicensingTests)));
            var li = ProviderInfo.Validate(typeof(LicensingTests), this, typeof(LicensingTests).Assembly, "any-key");
            Assert.Equal(LicenseStatus.Unlicensed, li.LicenseStatus);
        }
    }
}
