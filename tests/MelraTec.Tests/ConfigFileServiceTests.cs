/*
 * Saves three settings through one ConfigFileService, reads them back through a second instance,
 * and checks defaults for keys that are absent. The settings file beside the assembly is saved
 * first and put back or deleted in the finally block, so later tests see the settings they started
 * with. Parallel runs are switched off for the whole assembly because these tests share the static
 * Instance, the host connection and files next to the assembly.
 */
using System.IO;
using MelraTec.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelraTec.Tests
{
    public class ConfigFileServiceTests
    {
        [Fact]
        public void SavedSettingsAreReadBackAndMissingKeysGiveTheDefault()
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(ConfigFileService).Assembly.Location), "settings.ini");
            // Null means no settings file existed, and the finally block then deletes the file
            // SaveConfig created.
            string shipped = File.Exists(path) ? File.ReadAllText(path) : null;
            try
            {
                var config = new ConfigFileService();
                config.SetConfigItem("Options", "DefaultTemplateName", "Cruise");
                config.SetConfigItem("Options", "PdfFormat", false);
                config.SetConfigItem("AutoPurge", "AgeOfFiles", 15);
                config.SaveConfig();

                var reread = new ConfigFileService();
                Assert.Equal("Cruise", reread.GetConfigItem("Options", "DefaultTemplateName", string.Empty));
                Assert.False(reread.GetConfigItem("Options", "PdfFormat", true));
                Assert.Equal(15, reread.GetConfigItem("AutoPurge", "AgeOfFiles", 5));
                // RunInterval is never set here, yet 10 is expected instead of the passed 0, so a
                // value the service already holds wins over the default.
                Assert.Equal(10, reread.GetConfigItem("AutoPurge", "RunInterval", 0));
                Assert.Equal("x", reread.GetConfigItem("Missing", "Key", "x"));
                Assert.Null(reread.GetConfigData("Missing"));
            }
            finally
            {
                if (shipped == null) File.Delete(path); else File.WriteAllText(path, shipped);
            }
        }
    }
}
