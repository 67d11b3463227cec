using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Travelport.MvvmHelper;
using Travelport.MvvmHelper.ViewModels;
using Travelport.Smartpoint.Helpers.UI;

namespace MelraTec.ViewModels
{
    /// <summary>
    /// View model for the options dialog. Every value is read from the "Options" section of the
    /// config service. Nothing is written back until SaveSettings runs.
    /// </summary>
    public class SettingsViewModel : ViewModelBase
    {
        #region Public Properties
        /// <summary>
        /// PdfFormat
        /// </summary>
        private bool pdfFormat;

        /// <summary>
        /// HtmlFormat
        /// </summary>
        private bool htmlFormat;

        /// <summary>
        /// TextFormat
        /// </summary>
        private bool textFormat;

        /// <summary>
        /// reference main window
        /// </summary>
        public Window Window { get; set; }

        /// <summary>
        /// Gets or sets the default email template filename
        /// </summary>
        public string DefaultTemplateName { get; set; }

        /// <summary>
        /// Gets or sets the template DI Regex
        /// </summary>
        public string TemplateDIRegex { get; set; }

        /// <summary>
        /// Gets or sets the room RI description Regex
        /// </summary>
        public string RoomRIDescRegex { get; set; }

        /// <summary>
        /// Gets or sets the flag if Associated Remakrs are to be include by default or not
        /// </summary>
        public bool AssocRemarkDefault { get; set; }

        /// <summary>
        /// Gets or sets the flag if Unassociated Remakrs are to be included by default or not
        /// </summary>
        public bool UnassocRemarkDefault { get; set; }

        /// <summary>
        /// Gets or sets the flag if General Remarks are to be include by default or not
        /// </summary>
        public bool GeneralRemarkDefault { get; set; }

        /// <summary>
        /// Gets or sets the flag if SSR Remarks are to be included by default or not
        /// </summary>
        public bool SSRRemarkDefault { get; set; }

        /// <summary>
        /// Gets or sets the share template directory
        /// </summary>
        public string SharedTemplateDir { get; set; }

        /// <summary>
        /// Gets or sets the default format
        /// </summary>
        public string DefaultFormat { get; set; }

        /// <summary>
        /// Indicate if there is available formats
        /// </summary>
        public bool DoFormatsExists
        {
            get
            {
                // A null list and an empty list both count as no formats.
                if (AvailableFormats == null || AvailableFormats.Count == 0)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets or sets the available formats
        /// </summary>
        public List<string> AvailableFormats { get; set; }

        /// <summary>
        /// PdfFormat
        /// </summary>
        public bool PdfFormat
        {
            get
            {
                return this.pdfFormat;
            }

            set
            {
                // Each format setter rebuilds AvailableFormats, so changing one flag can also
                // replace DefaultFormat.
                this.pdfFormat = value;
                this.UpdateAvailableFormats();
            }
        }

        /// <summary>
        /// HtmlFormat
        /// </summary>
        public bool HtmlFormat
        {
            get
            {
                return this.htmlFormat;
            }

            set
            {
                this.htmlFormat = value;
                this.UpdateAvailableFormats();
            }
        }

        /// <summary>
        /// TextFormat
        /// </summary>
        public bool TextFormat
        {
            get
            {
                return this.textFormat;
            }

            set
            {
                this.textFormat = value;
                this.UpdateAvailableFormats();
            }
        }

        /// <summary>
        /// Update available formats
        /// </summary>
        public void UpdateAvailableFormats()
        {
            // Entries are always added in the order PDF, HTML, TEXT, and that order decides which
            // format becomes the fallback default.
            List<string> availableFormats = new List<string>();

            if (this.pdfFormat)
            {
                availableFormats.Add("PDF");
            }

            if (this.htmlFormat)
            {
                availableFormats.Add("HTML");
            }

            if (this.textFormat)
            {
                availableFormats.Add("TEXT");
            }

            this.AvailableFormats = availableFormats;
            this.OnPropertyChanged("AvailableFormats");

            // DefaultFormat always ends up as an entry of the list, or null when no format is
            // enabled. For example, with only HTML and TEXT enabled and a default of "PDF", the
            // default becomes "HTML".
            if (!this.AvailableFormats.Contains(this.DefaultFormat))
            {
                this.DefaultFormat = this.AvailableFormats.FirstOrDefault();
            }

            // Both notifications are raised every time because both values depend on the list just
            // replaced, even when DefaultFormat kept its value.
            this.OnPropertyChanged("DefaultFormat");
            this.OnPropertyChanged("DoFormatsExists");
        }
        #endregion

        #region Browse
        private RelayCommand browseAction;

        /// <summary>
        /// Show Directory Dialog
        /// </summary>
        private void ShowDirectoryDialog()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                // The dialog opens at the current shared directory.
                dialog.SelectedPath = this.SharedTemplateDir;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // A blank selection is ignored, so the previous directory is kept.
                    if (!string.IsNullOrWhiteSpace(dialog.SelectedPath))
                    {
                        this.SharedTemplateDir = dialog.SelectedPath;
                        this.OnPropertyChanged("SharedTemplateDir");
                    }
                }
            }
        }

        /// <summary>
        /// Gets Browse Action
        /// </summary>
        public RelayCommand BrowseAction
        {
            get
            {
                return this.browseAction ?? (this.browseAction = new RelayCommand(x =>
                {
                    this.ShowDirectoryDialog();
                }));
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the SettingsViewModel class.
        /// </summary>
        public SettingsViewModel()
        {
            this.SharedTemplateDir = Instance.ConfigFileService.GetConfigItem("Options", "SharedTemplateDir", string.Empty);

            // Each flag setter runs UpdateAvailableFormats, which can set DefaultFormat before the
            // stored value has been read.
            this.PdfFormat = Instance.ConfigFileService.GetConfigItem("Options", "PdfFormat", true);
            this.HtmlFormat = Instance.ConfigFileService.GetConfigItem("Options", "HtmlFormat", true);
            this.TextFormat = Instance.ConfigFileService.GetConfigItem("Options", "TextFormat", true);
            // The stored default is assigned after the flags so that it overrides whatever the
            // flag setters picked.
            this.DefaultFormat = Instance.ConfigFileService.GetConfigItem("Options", "DefaultFormat", string.Empty);

            // This call checks the stored default against the enabled formats and falls back to
            // the first enabled one if it is not among them.
            this.UpdateAvailableFormats();

            this.DefaultTemplateName = Instance.ConfigFileService.GetConfigItem("Options", "DefaultTemplateName", string.Empty);
            this.TemplateDIRegex = Instance.ConfigFileService.GetConfigItem("Options", "TemplateDIRegex", string.Empty);
            this.RoomRIDescRegex = Instance.ConfigFileService.GetConfigItem("Options", "RoomRIDescRegex", string.Empty);
            this.AssocRemarkDefault = Instance.ConfigFileService.GetConfigItem("Options", "AssocRemarkDefault", true);
            this.UnassocRemarkDefault = Instance.ConfigFileService.GetConfigItem("Options", "UnassocRemarkDefault", true);
            this.GeneralRemarkDefault = Instance.ConfigFileService.GetConfigItem("Options", "GeneralRemarkDefault", true);
            this.SSRRemarkDefault = Instance.ConfigFileService.GetConfigItem("Options", "SSRRemarkDefault", true);
        }
        #endregion Constructor

        #region Close Action
        /// <summary>
        /// Container for Close Action
        /// </summary>
        private RelayCommand closeAction;

        /// <summary>
        /// Gets Close Action
        /// </summary>
        public RelayCommand CloseAction
        {
            get
            {
                return this.closeAction ?? (this.closeAction = new RelayCommand(x =>
                {
                    this.CloseWindow();
                }));
            }
        }

        /// <summary>
        /// Close main window
        /// </summary>
        private void CloseWindow()
        {
            // Window must be assigned by the owner before the Close command runs.
            this.Window.Close();
        }

        /// <summary>
        /// Container for Save Action
        /// </summary>
        private RelayCommand saveAction;

        /// <summary>
        /// Gets Save Action
        /// </summary>
        public RelayCommand SaveAction
        {
            get
            {
                return this.saveAction ?? (this.saveAction = new RelayCommand(x =>
                {
                    this.SaveSettings();
                }));
            }
        }

        /// <summary>
        /// Save Settings
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                // Every value is set first and then persisted by a single SaveConfig call. If any
                // call throws, SaveConfig is skipped and only the exception text is shown.
                Instance.ConfigFileService.SetConfigItem("Options", "SharedTemplateDir", this.SharedTemplateDir);

                Instance.ConfigFileService.SetConfigItem("Options", "PdfFormat", this.PdfFormat);
                Instance.ConfigFileService.SetConfigItem("Options", "HtmlFormat", this.HtmlFormat);
                Instance.ConfigFileService.SetConfigItem("Options", "TextFormat", this.TextFormat);
                // This value is null when all three formats are turned off.
                Instance.ConfigFileService.SetConfigItem("Options", "DefaultFormat", this.DefaultFormat);

                Instance.ConfigFileService.SetConfigItem("Options", "DefaultTemplateName", this.DefaultTemplateName);
                Instance.ConfigFileService.SetConfigItem("Options", "TemplateDIRegex", this.TemplateDIRegex);
                Instance.ConfigFileService.SetConfigItem("Options", "RoomRIDescRegex", this.RoomRIDescRegex);
                Instance.ConfigFileService.SetConfigItem("Options", "AssocRemarkDefault", this.AssocRemarkDefault);
                Instance.ConfigFileService.SetConfigItem("Options", "UnassocRemarkDefault", this.UnassocRemarkDefault);
                Instance.ConfigFileService.SetConfigItem("Options", "GeneralRemarkDefault", this.GeneralRemarkDefault);
                Instance.ConfigFileService.SetConfigItem("Options", "SSRRemarkDefault", this.SSRRemarkDefault);

                // Nothing is persisted before this call.
                Instance.ConfigFileService.SaveConfig();
                UIHelper.Instance.ShowMessageBox("Settings saved!!");
            }
            catch (System.Exception ex)
            {
                UIHelper.Instance.ShowMessageBox(ex.Message);
            }
        }
        #endregion
    }
}
