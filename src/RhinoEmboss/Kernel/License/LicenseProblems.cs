/*
 * License check outcomes, from LicenseOk at 0 to activation still needed.
 */
namespace RhinoEmboss.Kernel.License
{
    public enum LicenseProblems
    {
        LicenseOk = 0,
        LicenseExpired = 1,
        LicenseInvalidProductKey = 2,
        LicenseNeedsToBeActivated = 3,
    }
}
