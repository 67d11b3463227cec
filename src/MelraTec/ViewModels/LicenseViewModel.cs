/*
 * Backs a license dialog. The constructor loads the license text from license.xml beside the
 * executing assembly, the text can be checked through the license helper, and saving writes it
 * back to the same file. Each command is created on first access and then cached, so bindings
 * always get the same instance.
 */
namespace MelraTec.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Shapes;
    using Travelport.MvvmHelper;
    using Travelport.MvvmHelper.ViewModels;
    using Travelport.Smartpoint.Helpers.UI;

    public class LicenseViewModel : ViewModelBase
    {
        public Window Window { get; set; }

        public string LicenseString { get; set; }

        private RelayCommand _SaveLicense { get; set; }

        public RelayCommand SaveLicense
        {
            get
            {
                return _SaveLicense ?? (_SaveLicense = new RelayCommand(x => this.SaveLicenseAction()));
            }
        }

        private RelayCommand _OpenManager { get; set; }

        public RelayCommand OpenManager
        {
            get
            {
                return _OpenManager ?? (_OpenManager = new RelayCommand(x => this.OpenLicenseManager()));
            }
        }

        private void OpenLicenseManager()
        {
            // Opens the license manager page with the system's default handler for web addresses.
            Process.Start("https://www.developerconnections.net/license/user/login");
        }
        
        public void SaveLicenseAction()
        {
            try
            {
                var filepath =
                System.IO.Path.Combine(
                System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                "license.xml");

                // WriteAllText creates or overwrites the file. A null LicenseString produces an
                // empty file.
                File.WriteAllText(filepath, this.LicenseString);
                UIHelper.Instance.ShowMessageBox("License saved!!");
                // The window closes only after the write and the confirmation message have
                // succeeded. If anything fails, the error is shown and the dialog stays open.
                this.Window.Close();
            }
            catch (System.Exception ex)
            {
                UIHelper.Instance.ShowMessageBox("Error Saving License: " + ex.Message);
            }
        }

        private RelayCommand _VerifyLicense { get; set; }

        public RelayCommand VerifyLicense
        {
            get
            {
                return _VerifyLicense ?? (_VerifyLicense = new RelayCommand(x => this.DoVerifyLicense()));
            }
        }

        public void DoVerifyLicense()
        {
            // A null or empty license stops here with a message. Otherwise the verification and
            // any feedback to the user are left entirely to the license helper.
            if (string.IsNullOrEmpty(this.LicenseString))
            {
                UIHelper.Instance.ShowMessageBox("Empty license", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            MelraTec.Helpers.LicenseHelper.VerifyLicense(this.LicenseString);
        }


        public LicenseViewModel()
        {
            try
            {
                var filepath = 
                    System.IO.Path.Combine(
                    System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                    "license.xml");

                // If the file is missing or unreadable, the general catch below swallows the error
                // silently. LicenseString then stays null and the dialog opens with no text.
                var s = File.ReadAllText(filepath);
                this.LicenseString = s;
            }
            catch(System.Security.Authentication.InvalidCredentialException ex)
            {
                UIHelper.Instance.ShowMessageBox("Error acccessing license file: " + ex.Message);
            }
            catch(Exception)
            {

            }

            

        }
    }
}
