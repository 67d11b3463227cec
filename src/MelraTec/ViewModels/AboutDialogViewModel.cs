/*
 * View model for the about dialog. It exposes the assembly's file version for display and two
 * lazily created relay commands: one closes the dialog's window, and the other opens a web page
 * through the system's default handler. Window must be assigned before CloseAction runs, since
 * CloseWindow calls Close on it directly.
 */
namespace MelraTec.ViewModels
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows;
    using Travelport.Smartpoint;
    using Travelport.MvvmHelper;
    using Travelport.MvvmHelper.ViewModels;

    public class AboutDialogViewModel : ViewModelBase
    {
        #region Properties
        public Window Window { get; set; }

        public string VersionNbr
        {
            get
            {
                // Read from the executing assembly's file on every get rather than cached.
                return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            }
        }
        #endregion

        #region Command Actions
        #region Close dialog
        private RelayCommand _CloseAction;
        public RelayCommand CloseAction
        {
            get
            {
                // Created on first access and reused afterwards, so bindings always see the same
                // command.
                return _CloseAction ?? (_CloseAction = new RelayCommand(x =>
                {
                    CloseWindow();
                }));
            }
        }

        private void CloseWindow()
        {
            this.Window.Close();
        }
        #endregion

        #region Icons
        private RelayCommand _IconsAction;
        public RelayCommand IconsAction
        {
            get
            {
                return _IconsAction ?? (_IconsAction = new RelayCommand(x =>
                {
                    OpenIconsURL();
                }));
            }
        }

        /// <summary>
        /// A failure to start the browser is swallowed, so the dialog stays open and usable.
        /// </summary>
        private void OpenIconsURL()
        {
            try
            {
                Process.Start("https://icons8.com");
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #endregion
    }
}
