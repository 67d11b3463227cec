/*
 * Checks a license key against the signed-on agent and reports the outcome. IsLicenseValid hashes
 * the product name with the sign-on id and compares it with the provider hash read from the key.
 * It then verifies the key against the current PCC and sign-on id. VerifyLicense wraps that check
 * in message boxes, so callers get no return value.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using DeveloperConnections.Plugin.License.Client;
using Travelport.Smartpoint.Helpers.UI;

namespace MelraTec.Helpers
{
    public static class LicenseHelper
    {

        // SH256 hash required since @ symbol cannot be used in license generation site
        internal static string SHA256Hash(string value)
        {
            // Returns the digest as lowercase hexadecimal, two characters per byte, so the result
            // is always 64 characters long.
            using (SHA256 hash = SHA256.Create())
            {
                return String.Concat(hash.ComputeHash(Encoding.UTF8.GetBytes(value)).Select(item => item.ToString("x2")));
            }
        }
        public static bool IsLicenseValid(string licenseKey)
        {
            // A null or empty key is rejected without touching the validator or the host session.
            if ((licenseKey == null) || (string.IsNullOrEmpty(licenseKey)))
            {
                return false;
            }
            else
            {
                Validation licenseGenValidator = new Validation(licenseKey);

                // confirm SHA hash matches user id
                try
                {
                    // The provider hash is read from the key itself; the Validation class parses
                    // it there.
                    string hashVal = licenseGenValidator.ValidateLicenseProvider();

                    // The provider hash must equal SHA256 of "MelraTec-<sign-on id>", tying the key
                    // to one agent.
                    if (LicenseHelper.SHA256Hash(string.Format("{0}-{1}",
                            "MelraTec", 
                            UIHelper.Instance.CurrentTEControl.Connection.HostUserSettings.CurrentSession.ActiveArea.SignOnIdentifier)) != hashVal)
                    {
                        return false;
                    }

                    // Reached only once the hash matches; the final answer comes from the
                    // validator's own check of product, PCC and sign-on id.
                    return licenseGenValidator.VerifyLicense("MelraTec",
                         UIHelper.Instance.CurrentTEControl.Connection.HostUserSettings.CurrentPcc,
                         UIHelper.Instance.CurrentTEControl.Connection.HostUserSettings.CurrentSession.ActiveArea.SignOnIdentifier);
                }
                catch (System.OutOfMemoryException)
                {
                    // An out-of-memory failure while reading the key is reported as a bad format
                    // rather than passed on.
                    throw new Exception("Bad Format!!");
                }
                catch (Exception ex)
                {
                    // Any other failure is rethrown with only its message, so the caller sees the
                    // text but not the original exception type.
                    throw new Exception(ex.Message);
                }
            }
        }

        public static void VerifyLicense(string licenseKey)
        {
            try
            {
                if (IsLicenseValid(licenseKey))
                {
                    UIHelper.Instance.ShowMessageBox("Valid License", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    UIHelper.Instance.ShowMessageBox("Invalid License", MessageBoxButton.OK, MessageBoxImage.Warning);
                }

            }
            catch (Exception ex)
            {
                // Every failure from the check ends here as an error box, so VerifyLicense itself
                // never throws from validation.
                UIHelper.Instance.ShowMessageBox("Error verifying license: " + ex.Message, MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
    }

}
