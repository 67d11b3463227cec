/*
 * Drives the main window: it gathers the controls of each loaded module that implements
 * IMelraTecControl and exposes the booking's passenger, segment and remark view models. It also
 * lets the user pick an output format and a template, then copies an itinerary to the clipboard.
 * Booking data comes in through Load for a first import or through DoMergeAction for a merge of
 * the current booking. ShowScreen reloads the templates for the current format and chooses one.
 * The format, license state, modules and booking data all live on the shared Instance, so these
 * view models read and write the same objects. Changing the format or the template passes the new
 * choice on to the control modules.
 */
namespace MelraTec.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows;

    using Travelport.MvvmHelper;
    using Travelport.MvvmHelper.ViewModels;
    using Travelport.Smartpoint.Common;
    using Travelport.Smartpoint.Helpers.PNR;
    using Travelport.Smartpoint.Helpers.UI;
    using Travelport.TravelData;
    using MelraTec.Entities.Models;
    using MelraTec.Helpers;
    using MelraTec.Interfaces;
    using MelraTec.Services;

    public class MainWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Text shown for the last import or merge result, for example a record locator followed by
        /// "merged!", or "Ready".
        /// </summary>
        private string status;

        /// <summary>
        /// Starts as an empty collection, so DoTemplatesExist is false until a format change or
        /// ShowScreen loads the templates.
        /// </summary>
        private ObservableCollection<FileInfo> availableTemplates =
            new ObservableCollection<FileInfo>();

        private FileInfo selectedTemplate;

        /// <summary>
        /// Each command field is created the first time its property is read and is reused after
        /// that.
        /// </summary>
        private RelayCommand generateButton;

        private RelayCommand openAboutMenu;

        private RelayCommand hideWindowMenu;

        private RelayCommand openSettingsMenu;

        private RelayCommand openLicenseMenu;

        private RelayCommand mergeAction;

        public PassengersViewModel PassengersViewModel { get; set; }

        public SegmentViewModel SegmentViewModel { get; set; }

        /// <summary>
        /// Read from Instance on each get. The view only sees a new value when a change is raised,
        /// as DoOpenLicenseMenu does with an empty property name.
        /// </summary>
        public bool ValidLicense
        {
            get { return Instance.IsValidLicense; }
        }

        public string SelectedFormat
        {
            get
            {
                return Instance.SelectedFormat;
            }

            set
            {
                Instance.SelectedFormat = value;
                // A control module is shown only if its own type has a public method named
                // Generate followed by the format exactly as stored, for example GeneratePDF for
                // "PDF". GetMethod matches case-sensitively here, while Generate upper-cases the
                // format first.
                IEnumerable<object> controlAvailable =
                    Instance.Modules.Where(x => x is IMelraTecControl);
                foreach (IMelraTecControl controlModule in controlAvailable)
                {
                    // If one module fails, the error is reported and the loop goes on with the
                    // next module.
                    try
                    {
                        if (controlModule.GetType()
                                .GetMethod("Generate" + Instance.SelectedFormat)
                            != null)
                        {
                            controlModule.ShowControl(true);
                        }
                        else
                        {
                            controlModule.ShowControl(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        UIHelper.Instance.ShowMessageBox(ex.Message);
                    }
                }

                // The previous choice is kept so that a template with the same base name can be
                // picked again from the new format's list, for example itinerary.html followed by
                // itinerary.txt.
                FileInfo currentTemplate = this.SelectedTemplate;
                AvailableTemplates = TemplateHelper.LoadItineraryTemplates(
                    Instance.ConfigFileService,
                    SelectedFormat);
                try
                {
                    // With no templates for the format, the selection is cleared and an empty
                    // property name refreshes every binding.
                    if ((AvailableTemplates == null) || (AvailableTemplates.Count == 0))
                    {
                        this.SelectedTemplate = null;

                        OnPropertyChanged(string.Empty);
                        return;
                    }

                    // Names are compared without extension and in lower case. If no template was
                    // selected before, reading currentTemplate.Name throws here, and the empty
                    // catch then leads to the first-template fallback below.
                    FileInfo fileObj = AvailableTemplates.FirstOrDefault(
                        x =>
                        Path.GetFileNameWithoutExtension(x.FullName).ToLower()
                        == Path.GetFileNameWithoutExtension(currentTemplate.Name)
                            .ToLower());
                    if (fileObj != null)
                    {
                        this.SelectedTemplate = fileObj;
                        OnPropertyChanged("SelectedTemplate");
                        return;
                    }
                }
                catch
                {
                }

                // Reached when no template matches the old name or when the search throws; an
                // empty list gives a null selection.
                this.SelectedTemplate = AvailableTemplates.FirstOrDefault();
                OnPropertyChanged("SelectedTemplate");
            }
        }

        /// <summary>
        /// Boxed Visibility for binding: the format chooser is shown only when more than one format
        /// is offered. For example, two formats give Visible and one gives Collapsed.
        /// </summary>
        public object DisplayFormatList
        {
            get
            {
                if (AvailableFormats.Count > 1)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        public List<string> AvailableFormats { get; set; }

        public string Status
        {
            get
            {
                return this.status;
            }

            set
            {
                this.status = value;
                OnPropertyChanged("Status");
            }
        }

        public BookingFileItemViewModel AssocRemarkViewModel { get; set; }

        public BookingFileItemViewModel UnAssocRemarkViewModel { get; set; }

        public BookingFileItemViewModel GeneralRemarkViewModel { get; set; }

        public BookingFileItemViewModel SSRRemarkViewModel { get; set; }

        public ObservableCollection<object> ControlModules { get; set; }

        public ObservableCollection<FileInfo> AvailableTemplates
        {
            get
            {
                return this.availableTemplates;
            }

            set
            {
                this.availableTemplates = value;
                OnPropertyChanged("AvailableTemplates");
                // DoTemplatesExist is computed from this collection, so its change is raised
                // together with this one.
                OnPropertyChanged("DoTemplatesExist");
            }
        }

        public FileInfo SelectedTemplate
        {
            get
            {
                return this.selectedTemplate;
            }

            set
            {
                // Every module gets the new template so its controls can follow the choice. Any
                // module exception is swallowed, so the other modules still get it, the selection
                // still changes and the notification below still fires.
                this.selectedTemplate = value;
                // A null selection skips the module sync but still raises the change below.
                if (this.selectedTemplate != null)
                {
                    try
                    {
                        if (Instance.Modules != null)
                        {
                            IEnumerable<object> controlAvailable =
                                Instance.Modules.Where(x => x is IMelraTecControl);
                            foreach (IMelraTecControl controlModule in controlAvailable)
                            {
                                try
                                {
                                    controlModule.SyncTemplate(SelectedTemplate);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                OnPropertyChanged("SelectedTemplate");
            }
        }

        /// <summary>
        /// Set by MakeMergeActive and cleared after a successful DoMergeAction. CheckMerge turns it
        /// into a visibility value, which refreshes through the empty-name notifications both
        /// methods raise.
        /// </summary>
        public bool MergeBF { get; set; }

        public bool DoTemplatesExist
        {
            get
            {
                if (AvailableTemplates == null || AvailableTemplates.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }

        public object CheckMerge
        {
            get
            {
                if (MergeBF)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Runs Generate, which picks the output method from SelectedFormat.
        /// </summary>
        public RelayCommand GenerateButton
        {
            get
            {
                return generateButton
                       ?? (generateButton = new RelayCommand(x => { this.Generate(); }));
            }
        }

        public RelayCommand OpenAboutMenu
        {
            get
            {
                return openAboutMenu
                       ?? (openAboutMenu = new RelayCommand(x => { this.DoOpenAboutMenu(); }));
            }
        }

        /// <summary>
        /// Only hides the main window; ShowScreen shows it again.
        /// </summary>
        public RelayCommand HideWindowMenu
        {
            get
            {
                return hideWindowMenu ?? (hideWindowMenu = new RelayCommand(
                                             a =>
                                                 {
                                                     Instance.MainWindow.Hide();
                                                 }));
            }
        }

        public RelayCommand OpenSettingsMenu
        {
            get
            {
                return openSettingsMenu
                       ?? (openSettingsMenu = new RelayCommand(x => { this.DoOpenSettings(); }));
            }
        }

        /// <summary>
        /// Opens a modal settings dialog owned by the main window, fixed at 400 by 500 because
        /// resizing is off and the maximums equal the size. ShowDialog returns only after the
        /// dialog closes.
        /// </summary>
        private void DoOpenSettings()
        {
            ISmartDialogWindow dialog =
                UIHelper.Instance.CreateNewSmartDialogWindow("MelraTecSettingsDialog");
            SettingsViewModel viewModel = new SettingsViewModel
                                              {
                                                  Window = dialog as Window
                                              };
            dialog.ResizeMode = ResizeMode.NoResize;
            dialog.Height = dialog.MaxHeight = 500;
            dialog.Width = dialog.MaxWidth = 400;
            dialog.Title = "MelraTec - Settings";
            dialog.ShowInTaskbar = true;
            dialog.Content = new Views.SettingsView();
            dialog.DataContext = viewModel;
            dialog.Owner = Instance.MainWindow as Window;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Same setup as DoOpenSettings, for a 400 by 400 About dialog.
        /// </summary>
        private void DoOpenAboutMenu()
        {
            ISmartDialogWindow dialog =
                UIHelper.Instance.CreateNewSmartDialogWindow("MelraTecAboutDialog");
            AboutDialogViewModel viewModel = new AboutDialogViewModel
                                                 {
                                                     Window = dialog as Window
                                                 };
            dialog.ResizeMode = ResizeMode.NoResize;
            dialog.Height = dialog.MaxHeight = 400;
            dialog.Width = dialog.MaxWidth = 400;
            dialog.Title = "About MelraTec";
            dialog.ShowInTaskbar = true;
            dialog.Content = new Views.AboutDialog();
            dialog.DataContext = viewModel;
            dialog.Owner = Instance.MainWindow as Window;
            dialog.ShowDialog();
        }

        public RelayCommand OpenLicenseMenu
        {
            get
            {
                return openLicenseMenu ?? (openLicenseMenu = new RelayCommand(
                                               x =>
                                                   {
                                                       this.DoOpenLicenseMenu();
                                                   }));
            }
        }

        /// <summary>
        /// Shows the license dialog, then checks the license again once it closes. It then
        /// refreshes every binding so that ValidLicense and anything bound to it update.
        /// </summary>
        public void DoOpenLicenseMenu()
        {
            // A new GUID in the name gives each opening of the dialog its own name.
            ISmartDialogWindow dialog =
                UIHelper.Instance.CreateNewSmartDialogWindow(
                    "MelraTecLicenseDialog" + Guid.NewGuid());
            LicenseViewModel viewModel = new LicenseViewModel
                                             {
                                                 Window = dialog as Window
                                             };
            dialog.ResizeMode = ResizeMode.NoResize;
            dialog.Height = dialog.MaxHeight = 340;
            dialog.Width = dialog.MaxWidth = 400;
            dialog.Title = "MelraTec - License";
            dialog.Content = new Views.LicenseView();
            dialog.DataContext = viewModel;
            dialog.Owner = Instance.MainWindow as Window;
            dialog.ShowInTaskbar = true;
            dialog.ShowDialog();

            // A validation failure is reported with the exception text appended; the refresh below
            // runs either way.
            try
            {
                Instance.ValidateLicense();
            }
            catch (Exception ex)
            {
                UIHelper.Instance.ShowMessageBox(
                    "Invalid/Expired License for MelraTec please contact license@vendor.example"
                    + Environment.NewLine + ex.Message);
            }

            OnPropertyChanged(string.Empty);
        }

        public RelayCommand MergeAction
        {
            get
            {
                return mergeAction
                       ?? (mergeAction = new RelayCommand(x => { this.DoMergeAction(); }));
            }
        }

        /// <summary>
        /// Merges the booking currently open on the terminal into the shared data, then refreshes
        /// the modules and the window. Failures are reported in a message box, and the status is
        /// set afterwards from bfMerge.
        /// </summary>
        public void DoMergeAction()
        {
            BookingFile bfMerge = null;
            try
            {
                // Retrieves the booking from the current terminal connection and runs it through
                // BookingFileReader.
                bfMerge = PnrHelper.Instance.RetrieveCurrentBookingFile(
                    UIHelper.Instance.CurrentTEControl.Connection);
                BookingFileReader reader = new BookingFileReader();
                reader.Process(bfMerge);
                foreach (AirFiledFareQuote filedFarePricing in
                    bfMerge.FiledFares.ToList())
                {
                    foreach (AirFiledFare fareData in
                        filedFarePricing.Fares.ToList())
                    {
                        foreach (AirFiledFareSegment airFiledFareSegment in
                            fareData.SegmentInformation.ToList())
                        {
                            string temp = airFiledFareSegment.BaggageAllowance.ToString();
                        }
                    }
                }

                // Each control module is told to update once the read has finished.
                IEnumerable<object> controlAvailable = Instance.Modules
                    .Where(x => x is IMelraTecControl);
                foreach (IMelraTecControl controlModule in controlAvailable)
                {
                    controlModule.UpdateControl();
                }

                // Clearing MergeBF and raising every property switches CheckMerge back to
                // Collapsed.
                MergeBF = false;
                Status = string.Format("{0} merged!", bfMerge.RecordLocator);
                OnPropertyChanged(string.Empty);
            }
            catch (TransactionInProgressException)
            {
                // The message only asks the user to retry. The status after the catches is then
                // set from whatever bfMerge holds at that point.
                UIHelper.Instance.ShowMessageBox(
                    "Transaction in progress please try again!!",
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
            }
            catch (Exception ex)
            {
                UIHelper.Instance.ShowMessageBox(
                    "Merge error: " + ex.Message,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                // A booking that was retrieved but failed later is not reported as merged.
                bfMerge = null;
            }

            // Runs after both success and failure. A failure leaves bfMerge null and resets the
            // status to Ready.
            if ((bfMerge == null) || string.IsNullOrEmpty(bfMerge.RecordLocator))
            {
                Status = string.Format("Ready");
                return;
            }

            Status = string.Format("{0} merged!", bfMerge.RecordLocator);
        }

        /// <summary>
        /// Shows the window, updates the modules and reloads the templates, then picks one in this
        /// order: the imported template, if accepted; then the configured default; then the first
        /// in the list. If the list is empty, all bindings are refreshed and nothing is selected.
        /// </summary>
        public void ShowScreen()
        {
            Instance.MainWindow.Show();

            IEnumerable<object> controlAvailable =
                Instance.Modules.Where(x => x is IMelraTecControl);
            foreach (IMelraTecControl controlModule in controlAvailable)
            {
                controlModule.UpdateControl();
            }

            // Templates are reloaded for the current format each time the window is shown.
            AvailableTemplates = TemplateHelper.LoadItineraryTemplates(
                Instance.ConfigFileService,
                SelectedFormat);
            if ((AvailableTemplates == null) || (AvailableTemplates.Count == 0))
            {
                OnPropertyChanged(string.Empty);
                return;
            }

            try
            {
                // The imported name is set by Load when a DI entry matches the TemplateDIRegex
                // option. It is compared case-insensitively with file names without extension, so
                // CORP matches corp.html.
                if (!string.IsNullOrEmpty(Instance.BookingData.ImportedTemplateName))
                {
                    if (AvailableTemplates.Any(
                        x =>
                        Path.GetFileNameWithoutExtension(x.FullName).ToLower()
                        == Instance.BookingData.ImportedTemplateName.ToLower()))
                    {
                        // With HideTemplatePrompt set, the imported template is picked without
                        // asking. Otherwise the user is asked, and answering No falls through to
                        // the default template and keeps the imported name.
                        if (Instance.ConfigFileService.GetConfigItem(
                            "Options",
                            "HideTemplatePrompt",
                            false))
                        {
                            this.SelectedTemplate = AvailableTemplates.FirstOrDefault(
                                x =>
                                Path.GetFileNameWithoutExtension(x.FullName).ToLower()
                                == Instance.BookingData.ImportedTemplateName.ToLower());
                            if (SelectedTemplate != null)
                            {
                                OnPropertyChanged("AvailableTemplates");
                                OnPropertyChanged("SelectedTemplate");
                                return;
                            }
                        }
                        else if (UIHelper.Instance.ShowMessageBox(
                                     "Use imported template "
                                     + Instance.BookingData.ImportedTemplateName + "?",
                                     MessageBoxButton.YesNo,
                                     MessageBoxImage.Question)
                                 == MessageBoxResult.Yes)
                        {
                            this.SelectedTemplate = AvailableTemplates.FirstOrDefault(
                                x =>
                                Path.GetFileNameWithoutExtension(x.FullName).ToLower()
                                == Instance.BookingData.ImportedTemplateName.ToLower());
                            OnPropertyChanged("AvailableTemplates");
                            OnPropertyChanged("SelectedTemplate");
                            return;
                        }
                    }
                    else
                    {
                        // An imported name that matches no template is dropped.
                        Instance.BookingData.ImportedTemplateName = null;
                    }
                }
                else
                {
                    Instance.BookingData.ImportedTemplateName = null;
                }
            }
            catch
            {
            }

            // TemplateHelper looks up the template named by the DefaultTemplateName option; if it
            // finds none, the first template is used.
            FileInfo selectedTemplate = TemplateHelper.SelectDefaultTemplate(
                AvailableTemplates,
                "Options",
                "DefaultTemplateName");
            if (selectedTemplate != null)
            {
                this.SelectedTemplate = selectedTemplate;
            }
            else
            {
                this.SelectedTemplate = AvailableTemplates.FirstOrDefault();
            }

            OnPropertyChanged("AvailableTemplates");
            OnPropertyChanged("SelectedTemplate");
        }

        /// <summary>
        /// Enters merge mode: CheckMerge becomes Visible and the status reads "Booking file
        /// merge..." until DoMergeAction succeeds.
        /// </summary>
        public void MakeMergeActive()
        {
            MergeBF = true;
            Status = string.Format("Booking file merge...");
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Collects the module controls and builds the child view models. Each remark view model
        /// gets a label and the matching remark fields from Instance.BookingData.
        /// </summary>
        public MainWindowViewModel()
        {
            this.ControlModules = LoadControlModules();
            BookingData bookingData = Instance.BookingData;

            this.PassengersViewModel = new PassengersViewModel();

            this.SegmentViewModel = new SegmentViewModel();

            this.AssocRemarkViewModel = new BookingFileItemViewModel
                                            {
                                                LabelType = "Associated Remarks",
                                                InstanceData = bookingData.AssocRemarkFields
                                            };

            this.UnAssocRemarkViewModel = new BookingFileItemViewModel
                                              {
                                                  LabelType = "Unassociated Remarks",
                                                  InstanceData = bookingData.UnAssocRemarkFields
                                              };

            this.GeneralRemarkViewModel = new BookingFileItemViewModel
                                              {
                                                  LabelType = "General Remarks",
                                                  InstanceData = bookingData.GeneralRemarkFields
                                              };

            this.SSRRemarkViewModel = new BookingFileItemViewModel
                                          {
                                              LabelType = "SSR Remarks",
                                              InstanceData = bookingData.SSRRemarkFields
                                          };

            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Imports bf only when no booking files are loaded yet; otherwise it does nothing. On
        /// import it searches the booking's DI entries with the TemplateDIRegex option and "FT". A
        /// match is stored as ImportedTemplateName for ShowScreen to offer.
        /// </summary>
        public void Load(BookingFile bf)
        {
            if (Instance.BookingData.BookingFiles == null
                || Instance.BookingData.BookingFiles.Count == 0)
            {
                BookingFileReader reader = new BookingFileReader();
                try
                {
                    reader.Process(bf);
                    string templateDIRegex = Instance.ConfigFileService.GetConfigItem(
                        "Options",
                        "TemplateDIRegex",
                        string.Empty);
                    if (!string.IsNullOrEmpty(templateDIRegex))
                    {
                        string templateSelect =
                            Instance.SearchDIEntries(bf, templateDIRegex, "FT");
                        if (!string.IsNullOrEmpty(templateSelect))
                        {
                            Instance.BookingData.ImportedTemplateName = templateSelect;
                        }
                    }
                }
                catch (TransactionInProgressException)
                {
                    // Both error paths show a message and return without changing Status.
                    UIHelper.Instance.ShowMessageBox(
                        "Transaction in progress please try again!!",
                        MessageBoxButton.OK,
                        MessageBoxImage.Exclamation);
                    return;
                }
                catch (Exception ex)
                {
                    UIHelper.Instance.ShowMessageBox(
                        "Import error: " + ex.Message,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    return;
                }

                // This runs only after an import, and bf must not be null at this point.
                if (string.IsNullOrEmpty(bf.RecordLocator))
                {
                    Status = string.Format("Ready");
                    return;
                }
                Status = string.Format("{0} imported!", bf.RecordLocator);
            }
        }

        /// <summary>
        /// Calls, by reflection, the public method of this class named Generate followed by the
        /// upper-cased format. For example, "pdf", "html" and "text" reach GeneratePDF,
        /// GenerateHTML and GenerateTEXT.
        /// </summary>
        private void Generate()
        {
            GetType().GetMethod("Generate" + SelectedFormat.ToUpper()).Invoke(this, null);
        }

        /// <summary>
        /// Clears the clipboard, then puts the FileName of a new PdfContentEngine on it as a
        /// one-file drop list. Any failure is shown as a message.
        /// </summary>
        public void GeneratePDF()
        {
            try
            {
                MelraTec.Models.Pdf.PdfContentEngine pdfGenerator =
                    new MelraTec.Models.Pdf.PdfContentEngine();

                Clipboard.Clear();
                // The shared file list is filled only for this call and cleared after the message
                // has been shown, or after a failure.
                Instance.ClipBoardFileList.Add(pdfGenerator.FileName);
                Clipboard.SetFileDropList(Instance.ClipBoardFileList);
                UIHelper.Instance.ShowMessageBox("PDF copied to clipboard!!");
                Instance.ClipBoardFileList.Clear();
            }
            catch (Exception exGen)
            {
                UIHelper.Instance.ShowMessageBox(exGen.Message);
                Instance.ClipBoardFileList.Clear();
            }
        }

        /// <summary>
        /// Fills the selected template's text through TemplateEngine and puts the result on the
        /// clipboard as HTML, then passes it to ClipboardHelper as well. Any failure, including
        /// having no template selected, is only shown as a message.
        /// </summary>
        public void GenerateHTML()
        {
            try
            {
                MelraTec.Models.TemplateEngine templateEngine =
                    new MelraTec.Models.TemplateEngine();
                string itineraryHtml = templateEngine.ProcessTemplate(
                    File.ReadAllText(this.SelectedTemplate.FullName));
                Clipboard.SetText(itineraryHtml, TextDataFormat.Html);
                ClipboardHelper.CopyToClipboard(itineraryHtml, itineraryHtml);
                UIHelper.Instance.ShowMessageBox("Itinerary copied to clipboard!");
            }
            catch (Exception exGen)
            {
                UIHelper.Instance.ShowMessageBox(exGen.Message);
            }
        }

        /// <summary>
        /// Same steps as GenerateHTML, but the clipboard text is set in plain-text format.
        /// </summary>
        public void GenerateTEXT()
        {
            try
            {
                MelraTec.Models.TemplateEngine templateEngine =
                    new MelraTec.Models.TemplateEngine();
                string itineraryHtml = templateEngine.ProcessTemplate(
                    File.ReadAllText(this.SelectedTemplate.FullName));
                Clipboard.SetText(itineraryHtml, TextDataFormat.Text);
                ClipboardHelper.CopyToClipboard(itineraryHtml, itineraryHtml);

                UIHelper.Instance.ShowMessageBox("Itinerary copied to clipboard!");
            }
            catch (Exception exGen)
            {
                UIHelper.Instance.ShowMessageBox(exGen.Message);
            }
        }

        /// <summary>
        /// Gathers the controls each IMelraTecControl module returns from RegisterControls into one
        /// collection, in module order. A module that throws is reported and skipped, and a null
        /// Modules gives an empty collection.
        /// </summary>
        private ObservableCollection<object> LoadControlModules()
        {
            List<object> availableControls = new List<object>();
            if (Instance.Modules != null)
            {
                IEnumerable<object> controlAvailable =
                    Instance.Modules.Where(x => x is IMelraTecControl);
                foreach (IMelraTecControl controlModule in controlAvailable)
                {
                    try
                    {
                        availableControls.AddRange(controlModule.RegisterControls());
                    }
                    catch (Exception ex)
                    {
                        UIHelper.Instance.ShowMessageBox(ex.Message);
                    }
                }
            }

            return new ObservableCollection<object>(availableControls);
        }
    }
}
