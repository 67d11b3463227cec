/*
 * Holds plugin-wide static state and helpers, and the Smartpoint plugin entry point that fills
 * them in. Execute creates the config service and module list in Instance and builds the UI
 * manager. When the AutoPurge RunInterval setting is nonzero, Execute also starts a dispatcher
 * timer whose ticks delete old PDFs from a Pdf folder beside the assembly. SearchDIEntries pulls a
 * regex capture out of a booking file's invoice remarks, and ValidateLicense sets the shared
 * IsValidLicense flag from a license.xml file beside the assembly. Instance properties are static,
 * so ConfigFileService and Modules stay null until Execute has run.
 */
namespace MelraTec
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition.Hosting;
    using System.Text.RegularExpressions;
    using System.Reflection;
    using System.Collections.Specialized;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using Microsoft.Win32;
    using Travelport.Smartpoint;
    using Travelport.Smartpoint.Common;
    using Travelport.Smartpoint.Helpers;
    using Travelport.Smartpoint.Helpers.UI;
    using Travelport.TravelData;
    using MelraTec.Entities.Models;
    using MelraTec.Helpers;
    using MelraTec.Services;
    using MelraTec.TravelData;
    using MelraTec.Views;

    /// <summary>
    /// Instance
    /// </summary>
    public static class Instance
    {
        /// <summary>
        /// Dialog access main window for plugin
        /// </summary>
        public static ISmartDialogWindow MainWindow { get; set; }
        /// <summary>
        /// Null until Plugin.Execute assigns it; the purge timer reads its AutoPurge settings on
        /// every tick.
        /// </summary>
        public static ConfigFileService ConfigFileService { get; set; }
        public static BookingData BookingData { get; set; }
        public static string SelectedFormat { get; set; }
        public static List<object> Modules { get; set; }
        /// <summary>
        /// Disposed by the Plugin finalizer.
        /// </summary>
        public static CompositionContainer ModuleContainer { get; set; }
        /// <summary>
        /// Starts as an empty collection rather than null, so callers can add to it without a null
        /// check.
        /// </summary>
        public static StringCollection ClipBoardFileList { get; set; } = new StringCollection();

        #region Search DI entries
        /// <summary>
        /// Returns capture group 1 of pattern from the last remark of the given category whose text
        /// matches, because each later match overwrites result; with two matching FT remarks, the
        /// second one's capture wins. If no remark matches, or enumerating bf's remarks throws, the
        /// empty string is returned. A pattern without a capture group yields an empty
        /// Groups[1].Value even when it matches.
        /// </summary>
        public static string SearchDIEntries(Travelport.TravelData.BookingFile bf, string pattern, string category = "FT")
        {
            string result = String.Empty;

            try
            {
                // Extract the required remark category from all remarks on the pnr.
                foreach (Travelport.TravelData.BookingFileRemark bookingFileRemark in bf.InvoiceRemarks)
                {
                    // The per-remark catch skips a remark whose text makes Regex.Match throw, such
                    // as null text, and the loop moves on to the next remark.
                    try
                    {
                        if (bookingFileRemark.Category == category)
                        {
                            System.Text.RegularExpressions.Match p = Regex.Match(bookingFileRemark.Text, pattern);
                            if (p.Success)
                            {
                                result = p.Groups[1].Value;
                            }
                        }
                    }
                    catch{}
                }
            }
            catch{}
            return result;
        }
        #endregion


        #region License Validation
        /// <summary>
        /// Stays false until ValidateLicense finds a valid license.
        /// </summary>
        public static bool IsValidLicense { get; set; } = false;

        /// <summary>
        /// Reads license.xml from the executing assembly's folder and lets LicenseHelper judge its
        /// content. A missing or unreadable file, an invalid license, or a failure while reading
        /// the host session for the exception message all end in the catch, which sets the flag to
        /// false.
        /// </summary>
        public static void ValidateLicense()
        {
            string strLicensePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "license.xml");

            try
            {
                string strLicenseFile = System.IO.File.ReadAllText(strLicensePath);
                bool bLicenseValid = MelraTec.Helpers.LicenseHelper.IsLicenseValid(strLicenseFile);
                if (!bLicenseValid)
                {
                    throw new Exception($"PCC: {UIHelper.Instance.CurrentTEControl.Connection.HostUserSettings.CurrentPcc} SON: {UIHelper.Instance.CurrentTEControl.Connection.HostUserSettings.CurrentSession.ActiveArea.SignOnIdentifier} ");
                }

                IsValidLicense = true;
            }
            catch (Exception)
            {
                IsValidLicense = false;
            }
        }
        #endregion
    }


    [SmartPointPlugin(Developer = "Sample Developer", Company = "Sample Company Ltd", Description = "MelraTec")]
    public class Plugin : HostPlugin
    {
        /// <summary>
        /// Only created when RunInterval is nonzero; otherwise it stays null and no purging
        /// happens.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer PurgeTimer { get; set; }

        #region Execute
        /// <summary>
        /// Execute
        /// </summary>
        public override void Execute()
        {
            base.Execute();
            Instance.ConfigFileService = new ConfigFileService();
            Instance.Modules = new List<object>();

            string executingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            

            // A failure here is only traced, so plugin startup carries on regardless.
            try
            {
                AppDomain d = AppDomain.CreateDomain("MelraTec");
                d.SetupInformation.PrivateBinPath = executingPath;
            }
            catch (Exception e)
            {
                Trace.Write(e.Message);
            }


            // Constructed for its side effects; the instance is not kept.
            new ViewModels.UIManager();

            // RunInterval is in minutes, and 0 or a missing setting turns auto-purge off.
            if(Instance.ConfigFileService.GetConfigItem("AutoPurge", "RunInterval", 0) != 0)
            {
                this.PurgeTimer = new System.Windows.Threading.DispatcherTimer();
                this.PurgeTimer.Tick += PurgeTimer_Tick;
                // A RunInterval of 15 gives a timer that ticks every 15 minutes.
                this.PurgeTimer.Interval = new TimeSpan(0, Instance.ConfigFileService.GetConfigItem("AutoPurge", "RunInterval", 0), 0);
                this.PurgeTimer.Start();
            }
        }
        #endregion



        #region Destructors
        ~Plugin()
        {
            Instance.ModuleContainer.Dispose();
        }

        /// <summary>
        /// Deletes each *.pdf in the Pdf folder whose creation time is older than AgeOfFiles
        /// minutes, which defaults to 5. With the default, a file created 6 minutes ago is deleted
        /// and one created 4 minutes ago is kept. Any exception, such as a missing folder or a
        /// locked file, ends the pass silently, and the remaining files wait for the next tick.
        /// </summary>
        public void PurgeTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                string[] AllFiles = Directory.GetFiles(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Pdf"), "*.pdf");

                foreach (string f in AllFiles)
                {
                    if (File.GetCreationTime(f) < DateTime.Now.AddMinutes(-Instance.ConfigFileService.GetConfigItem("AutoPurge", "AgeOfFiles", 5)))
                    {
                        File.Delete(f);
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion

    }
}
