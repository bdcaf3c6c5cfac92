/*
 * Checks two things about License. A newly built License fails IsValid and reports LicenseExpired.
 * Owner name, country and product key set on one instance are read back by a second new instance,
 * so the test expects them to be stored outside the object.
 */
using RhinoEmboss.Kernel.License;
using Xunit;

namespace RhinoEmboss.Tests
{
    using License = Kernel.License.License;

    public class LicenseTests
    {
        [Fact]
        public void TheLicenceServerRefusesANewLicence()
        {
            var license = new License();
            Assert.False(license.IsValid());
            Assert.Equal(LicenseProblems.LicenseExpired, license.LicenseProblem);
        }

        [Fact]
        public void StoredOwnerDataAndKeysAreReadBackByTheNextLicence()
        {
            var first = new License();
            first.UserName = "Ann";
            // Country is stored as a code and turned back into the name with GetCountryName when
            // it is read.
            first.Country = License.GetCountryCode(Kernel.Constants.CountryGermany);
            first.ProductKey = "AAAAA-BBBBB";
            var next = new License();
            Assert.Equal("Ann", next.UserName);
            Assert.Equal(Kernel.Constants.CountryGermany, License.GetCountryName(next.Country));
            Assert.Equal("AAAAA-BBBBB", next.ProductKey);
        }
    }
}
