/*
 * Checks that the licence check refuses keys and that the purge timer deletes PDFs by age. Licence
 * checks run on a booking opened in the host, and a license.xml is written beside the assembly and
 * removed afterwards. The purge test calls the plugin's timer handler directly on files whose
 * write times are set a few minutes apart.
 */
using System;
using System.IO;
using MelraTec.Helpers;
using MelraTec.Services;
using Xunit;

namespace MelraTec.Tests
{
    public class PluginTests
    {
        [Fact]
        public void LicenceRefusesAnEmptyKeyAndAKeyTheServiceRefuses()
        {
            TestBooking.OpenInHost();
            // Null, empty and a key the service refuses all give false.
            Assert.False(LicenseHelper.IsLicenseValid(null));
            Assert.False(LicenseHelper.IsLicenseValid(string.Empty));
            Assert.False(LicenseHelper.IsLicenseValid("<license>KEY</license>"));

            string licence = Path.Combine(TestBooking.BinDir, "license.xml");
            File.WriteAllText(licence, "<license>KEY</license>");
            try
            {
                // Starting from true shows that ValidateLicense reset the flag after reading
                // license.xml.
                Instance.IsValidLicense = true;
                Instance.ValidateLicense();
                Assert.False(Instance.IsValidLicense);
            }
            finally
            {
                File.Delete(licence);
            }
        }

        [Fact]
        public void AutoPurgeDeletesPdfsOlderThanAgeOfFiles()
        {
            // Files 11 and 9 minutes old around an AgeOfFiles of 10 show the age is counted in
            // minutes, and that only older files are deleted.
            Instance.ConfigFileService = new ConfigFileService();
            Instance.ConfigFileService.SetConfigItem("AutoPurge", "AgeOfFiles", 10);
            string pdf = Directory.CreateDirectory(Path.Combine(TestBooking.BinDir, "Pdf")).FullName;
            string old = Path.Combine(pdf, "old.pdf"), recent = Path.Combine(pdf, "recent.pdf");
            File.WriteAllText(old, "%PDF");
            File.WriteAllText(recent, "%PDF");
            // Under Mono a file's creation time is the earlier of its change and write times.
            File.SetLastWriteTime(old, DateTime.Now.AddMinutes(-11));
            File.SetLastWriteTime(recent, DateTime.Now.AddMinutes(-9));

            var plugin = new Plugin();
            // Stops the runtime from finalizing this plugin, which is only used for its timer
            // handler.
            GC.SuppressFinalize(plugin);
            plugin.PurgeTimer_Tick(null, EventArgs.Empty);

            Assert.False(File.Exists(old));
            Assert.True(File.Exists(recent));
            File.Delete(recent);
        }
    }
}
