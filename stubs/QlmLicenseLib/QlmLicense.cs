// Stand-in for the licence-server client (QlmLicenseLib). It always refuses: every key is invalid,
// activation and release get an error reply, and no key is ever made.
namespace QlmLicenseLib
{
    public enum ELicenseStatus
    {
        EKeyPermanent = 2, EKeyDemo = 4, EKeyInvalid = 8, EKeyProductInvalid = 16, EKeyVersionInvalid = 32,
        EKeyExpired = 64, EKeyTampered = 128, EKeyMachineInvalid = 256, EKeyNeedsActivation = 512,
        EKeyExceededAllowedInstances = 1024
    }

    public enum ELicenseType { Generic, Activation }

    public interface ILicenseInfo
    {
        string ComputerKey { get; }
    }

    public class LicenseInfo : ILicenseInfo
    {
        public string ComputerKey { get; }
    }

    public class QlmLicense
    {
        const string Refusal = "<?xml version='1.0' encoding='UTF-8'?><QuickLicenseManager><error>License refused</error></QuickLicenseManager>";

        public string PublicKey { get; set; }
        public string Version { get; set; }
        public string CommunicationEncryptionKey { get; set; }
        /// <summary>
        /// Features and DaysLeft are fixed at 0 here, whatever key was passed in.
        /// </summary>
        public int Features { get { return 0; } }
        public int DaysLeft { get { return 0; } }
        public ELicenseType LicenseType { get { return ELicenseType.Generic; } }

        public bool DefineProduct(int productId, string regCode, int major, int minor, string productName, string licenseFile)
        {
            return true;
        }

        public string ValidateLicenseEx(string key, string computerId)
        {
            return "The license key is invalid.";
        }

        public ELicenseStatus GetStatus()
        {
            return ELicenseStatus.EKeyInvalid;
        }

        public void ActivateLicenseForUser(string webServiceUrl, string activationKey, string email, string computerId,
            string computerName, string qlmVersion, string userData1, string affiliateId, out string response)
        {
            response = Refusal;
        }

        public bool ParseResults(string results, ref ILicenseInfo info, ref string message)
        {
            message = "License refused";
            return false;
        }

        public void ReleaseLicense(string webServiceUrl, string activationKey, string computerId, out string response)
        {
            response = Refusal;
        }
    }
}
