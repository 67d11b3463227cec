/*
 * Hooks the plugin into the host terminal. The constructor adds a toolbar button, registers the
 * configured external modules plus the built-in itinerary module, and remembers the default output
 * format. Each toolbar click checks the license and retrieves the current booking file with its
 * filed fares. It then either brings the existing main window forward or builds a new window and
 * view model. The shared Instance holds the main window, booking data, modules and selected
 * format. Closing the window clears the window and the booking data, so the next click builds
 * everything again.
 */
namespace MelraTec.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition.Hosting;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using MelraTec.Controls;
    using MelraTec.Entities.Models;
    using MelraTec.Interfaces;
    using MelraTec.Modules;
    using MelraTec.Views;
    using Travelport.Smartpoint.Common;
    using Travelport.Smartpoint.Helpers.PNR;
    using Travelport.Smartpoint.Helpers.UI;
    using Travelport.TravelData;
    using Travelport.TravelData.Factory;

    public class UIManager
    {
        /// <summary>
        /// Both toolbar button variants created in AddButton route their clicks here.
        /// </summary>
        public void ToolBarClick(object sender, RoutedEventArgs e)
        {
            BookingFile bf = null;

            try
            {
                Instance.ValidateLicense();
            }
            catch (System.Exception ex)
            {
                // A failed license check only shows a message. The booking is still retrieved and
                // the window still opens.
                UIHelper.Instance.ShowMessageBox("Invalid/Expired License for MelraTec please contact license@vendor.example" + Environment.NewLine + ex.Message);
            }

            try
            {
                // The booking is read twice. The first read, through the generic helper, finds
                // which filed fare quotes exist. The second read goes through the desktop factory
                // with those fare numbers. If the connection's factory is not a
                // GalileoDesktopFactory, desktopFactory is null and the resulting exception ends
                // up in the general catch below.
                bf = PnrHelper.Instance.RetrieveCurrentBookingFile(UIHelper.Instance.CurrentTEControl.Connection);
                var desktopFactory = UIHelper.Instance.CurrentTEControl.Connection.CommunicationFactory as GalileoDesktopFactory;
                var fareNumbers = new System.Collections.ObjectModel.Collection<int>();
                foreach (AirFiledFareQuote fare in bf.FiledFares)
                {
                    fareNumbers.Add(fare.Number);
                }

                bf = desktopFactory.RetrieveCurrentBookingFile(fareNumbers);
            }
            catch (DesktopUserNotSignedOnException)
            {
                // When the user is not signed on, the sign-on window is offered and the click
                // ends. The user has to click again after signing on.
                UIHelper.Instance.CurrentTEControl.ShowSignOnWindow(string.Empty);
                return;
            }
            catch (TransactionInProgressException)
            {
                UIHelper.Instance.ShowMessageBox("Transaction in progress please try again!!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            catch (Exception ex)
            {
                UIHelper.Instance.ShowMessageBox("Retrieve booking error: " + ex.Message);
                return;
            }

            if (Instance.MainWindow != null)
            {
                // An open window is reused rather than rebuilt. If the retrieved record locator is
                // not among the loaded booking files, MakeMergeActive is called on the view model
                // first. The freshly retrieved bf is not loaded into the view model on this path.
                if (!Instance.BookingData.BookingFiles.Any(x => x.RecordLocator == bf.RecordLocator))
                {
                    (Instance.MainWindow.DataContext as MainWindowViewModel).MakeMergeActive();
                }

                Instance.MainWindow.Show();
                Instance.MainWindow.Focus();
                return;
            }

            // Formats are read from the same Options keys the settings screen writes, and each
            // defaults to true when absent. For example, PdfFormat false with the other two unset
            // gives HTML and TEXT.
            List<string> availableFormats = new List<string>();

            if (Instance.ConfigFileService.GetConfigItem("Options", "PdfFormat", true))
            {
                availableFormats.Add("PDF");
            }

            if (Instance.ConfigFileService.GetConfigItem("Options", "HtmlFormat", true))
            {
                availableFormats.Add("HTML");
            }

            if (Instance.ConfigFileService.GetConfigItem("Options", "TextFormat", true))
            {
                availableFormats.Add("TEXT");
            }

            // BookingData is recreated only on this first-open path. The record locator check
            // above therefore runs against data gathered since the current window was opened.
            Instance.BookingData = new BookingData();

            var viewModel = new MainWindowViewModel()
            {
                AvailableFormats = availableFormats
            };

            Instance.MainWindow = UIHelper.Instance.CreateNewSmartDialogWindow("MelraTec");
            Instance.MainWindow.Content = new MainWindow();
            Instance.MainWindow.DataContext = viewModel;
            Instance.MainWindow.Width = 440;
            Instance.MainWindow.MinWidth = 440;
            Instance.MainWindow.Height = 500;
            Instance.MainWindow.MinHeight = 500;
            Instance.MainWindow.Owner =
                UIHelper.Instance.GetOwnerWindow(UIHelper.Instance.CurrentSmartTerminalWindow);
            Instance.MainWindow.ShowInTaskbar = true;
            Instance.MainWindow.WindowStyle = WindowStyle.None;
            Instance.MainWindow.Title = "MelraTec";
            Instance.MainWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Instance.MainWindow.ResizeMode = ResizeMode.CanResizeWithGrip;
            // PluginWindow_Closed resets the shared window and booking data, so the next click
            // takes this construction path again.
            Instance.MainWindow.Closed += this.PluginWindow_Closed;

            try
            {
                viewModel.Load(bf);

                // A remembered format that is empty or no longer enabled falls back to the first
                // enabled format, or to null when all three are off. For example, a saved TEXT
                // with TEXT disabled and PDF enabled becomes PDF.
                if (!availableFormats.Contains(Instance.SelectedFormat) || string.IsNullOrEmpty(Instance.SelectedFormat))
                {
                    Instance.SelectedFormat = availableFormats.FirstOrDefault();
                }

                viewModel.SelectedFormat = Instance.SelectedFormat;
                viewModel.ShowScreen();
            }
            catch (Exception ex)
            {
                // The message box is wrapped in its own try so that a failure while reporting the
                // error cannot escape the click handler.
                try
                {
                    UIHelper.Instance.ShowMessageBox("Error loading MelraTec: " + ex.Message);
                }
                catch
                {
                }

                viewModel = null;
                // Dropping the shared window reference after a load failure means the next click
                // rebuilds the window from scratch.
                Instance.MainWindow = null;
            }
        }

        private void PluginWindow_Closed(object sender, EventArgs e)
        {
            Instance.MainWindow = null;
            Instance.BookingData = null;
        }

        public UIManager()
        {
            // The button is added before any module loads, so it appears even if module loading
            // fails.
            this.AddButton();

            List<Lazy<IMelraTecModule>> externalModules = this.LoadModules();
            if (externalModules == null)
            {
                externalModules = new List<Lazy<IMelraTecModule>>();
            }

            foreach (Lazy<IMelraTecModule> module in externalModules)
            {
                // Reading Value is what creates each lazily exported module, so a module
                // constructor that throws surfaces here, outside LoadModules' error handling.
                Instance.Modules.Add(module.Value);
            }

            // External modules are registered first and the built-in ItineraryModule last, so it
            // always sits at the end of Instance.Modules.
            Instance.Modules.Add(new ItineraryModule());
            Instance.SelectedFormat = Instance.ConfigFileService.GetConfigItem("Options", "DefaultFormat", string.Empty);
        }

        public void AddButton()
        {
            // The multi-window layout uses the sidebar button type and style; every other layout
            // uses the standard button with the popup style. Both are added to the same left
            // toolbar.
            if (UIHelper.Instance.IsMultiWindowLayout)
            {
                var button = new MelraTecToolButton();
                button.Style = (Style)Application.Current.Resources["SidebarButtonWithNoPopupStyle"];
                button.Click += this.ToolBarClick;
                button.ToolTip = "MelraTec";

                UIHelper.Instance.CurrentSmartTerminalWindow.LeftToolbar.Add(button);
            }
            else
            {
                var button = new MelraTecToolButtonStd();
                button.Style = (Style)Application.Current.Resources["CommandToolbarPopup"];
                button.Click += this.ToolBarClick;
                button.ToolTip = "MelraTec";

                UIHelper.Instance.CurrentSmartTerminalWindow.LeftToolbar.Add(button);
            }
        }

        /// <summary>
        /// Builds one directory catalog for each entry in the Modules config section whose value
        /// converts to true. The entry's key serves as the file search pattern within the
        /// assembly's own folder. The catalogs are composed into the shared container and its
        /// exports are returned. Every failure path returns null, which the constructor treats as
        /// having no external modules.
        /// </summary>
        public List<Lazy<IMelraTecModule>> LoadModules()
        {
            if (Instance.ConfigFileService.GetConfigData("Modules") == null)
            {
                return null;
            }

            AggregateCatalog catalog = new AggregateCatalog();
            string modulesDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            try
            {
                if (Instance.ConfigFileService.GetConfigData("Modules") == null)
                {
                    return null;
                }

                foreach (var module in Instance.ConfigFileService.GetConfigData("Modules"))
                {
                    // A value that cannot be converted to a boolean throws. That aborts the whole
                    // catalog step, not just that entry, and the function returns null.
                    bool active = Convert.ToBoolean(module.Value);
                    if (!active)
                    {
                        continue;
                    }

                    var directoryCatalog = new DirectoryCatalog(modulesDirectory, module.Key);
                    catalog.Catalogs.Add(directoryCatalog);
                }
            }
            catch (Exception ex)
            {
                UIHelper.Instance.ShowMessageBox("Module Loading Catalog Error:" + ex.Message, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return null;
            }

            try
            {
                if (catalog == null)
                {
                    return null;
                }

                // The container is kept on Instance, and the lazy exports returned below depend on
                // it to create their values later.
                Instance.ModuleContainer = new CompositionContainer(catalog);
            }        
            catch (Exception ex)
            {
                UIHelper.Instance.ShowMessageBox("Module Container Loading  Error:" + ex.Message, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return null;
            }

            try
            {
                return Instance.ModuleContainer.GetExports<IMelraTecModule>().ToList();
            }
            catch (Exception ex)
            {
                // Only a ReflectionTypeLoadException is reported, with one message box per loader
                // exception. Any other failure at this step returns null without a message.
                if (ex is ReflectionTypeLoadException)
                {
                    var typeLoadException = ex as ReflectionTypeLoadException;
                    var loaderExceptions = typeLoadException.LoaderExceptions;
                    foreach (var exSub in loaderExceptions)
                    {
                        UIHelper.Instance.ShowMessageBox("Module Loading Error:" + exSub.Message, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }
            }

            return null;
        }
    }
}
