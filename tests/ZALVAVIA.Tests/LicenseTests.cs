using System.IO;
using Xunit;
using ZALVAVIA.PhonoWriter.Shared.Classes;
using ZALVAVIA.PhonoWriter.Shared.Enumerations;

namespace ZALVAVIA.Tests
{
    public class LicenseTests
    {
        private static License NewLicense()
        {
            return new License(Path.Combine(TestApp.Root, "licenses", Path.GetRandomFileName(), "license.key"));
        }

        [Fact]
        public void ManualActivationReportsEachWrongIdentifierThenAWrongKey()
        {
            License license = NewLicense();

            // All identifier faults come back together as flags: a first name of only a space, an
            // empty last name and a malformed code. The key is checked only once the identifiers
            // pass.
            Assert.Equal(LicenseResults.WrongFirstName | LicenseResults.WrongLastName | LicenseResults.WrongLicenseCode, license.ActivateManual(" ", "", "abc", 1));
            Assert.Equal(LicenseResults.WrongKey, license.ActivateManual("Ada", "Lovelace", "ABCD-12345", 1));
            Assert.Equal(LicenseState.Wrong, license.Check());
        }

        [Fact]
        public void DemoIsKeptUntilAKeyIsValid()
        {
            License license = NewLicense();

            license.ActivateDemo();

            Assert.Equal(LicenseState.Demo, license.Check());
        }
    }
}
