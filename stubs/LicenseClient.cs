// Stand-in for the licence service's client (DeveloperConnections.Plugin.License.Client). The service
// cannot be reached from here, so this client always refuses: it vouches for no provider and verifies
// no key.
namespace DeveloperConnections.Plugin.License.Client
{
    public class Validation
    {
        public Validation(string licenseKey)
        {
        }

        /// <summary>The hash of the provider the key was issued for; none is known here.</summary>
        public string ValidateLicenseProvider()
        {
            return string.Empty;
        }

        public bool VerifyLicense(string product, string pcc, string signOnIdentifier)
        {
            return false;
        }
    }
}
