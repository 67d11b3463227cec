/*
 * Lets a host place a marine letter in its own PDF through MEF exports. The host calls
 * RegisterControls first, which builds the view and a view model around the ModuleSession made in
 * the constructor. ShowControl and GeneratePDF both use View, so they rely on that call having
 * run. That session is the only state the module and the view model share. GeneratePDF does
 * nothing while the letter is disabled.
 */
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using MelraTec.MarineLetter.ViewModels;
using MelraTec.MarineLetter.Views;
using MelraTec.Interfaces;
using iTextSharp.text.pdf;
using iTextSharp.text;

namespace MelraTec.MarineLetter
{
    [Export(typeof(IMelraTecModule))]
    [Export(typeof(IMelraTecControl))]
    [Export(typeof(IMelraTecPdfModule))]
    public class MarineModule : IMelraTecModule, IMelraTecPdfModule, IMelraTecControl
    {
        private ModuleView View { get; set; }
        private ModuleSession ModuleSession { get; set; }


        public MarineModule()
        {
            ModuleSession = new ModuleSession();
        }


        public List<UserControl> RegisterControls()
        {
            var viewList = new List<UserControl>();
            try
            {
                // If building the view throws, the message is traced and an empty list is
                // returned, leaving View null.
                View = new ModuleView { DataContext = new ModuleViewModel(ModuleSession) };
                viewList.Add(View);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return viewList;
        }

        public void ShowControl(bool show)
        {
            if (show)
            {
                this.View.Visibility = Visibility.Visible;
                return;
            }

            this.View.Visibility = Visibility.Collapsed;
        }

        public void SyncTemplate(FileInfo fileInfo)
        {

        }

        public void UpdateControl()
        {

        }
       
        public void GeneratePDF(PdfWriter writer, Document document)
        {
            if (!ModuleSession.IsEnabled) return;

            var vm = this.View.DataContext as ViewModels.ModuleViewModel;
            // When SeparateAttachment is set, CreatePdf makes its own file and reassigns document,
            // but that only changes this method's local parameter, so the host's document receives
            // nothing.
            vm.CreatePdf(writer, ref document, ModuleSession.SeparateAttachment);
        }
    }

    /// <summary>
    /// The state the module and its view model both hold: the enabled flag, the chosen template,
    /// the field values and the separate-file choice.
    /// </summary>
    public class ModuleSession
    {
        public bool IsEnabled { get; set; }
        public FileInfo SelectedTemplate { get; set; }
        public Dictionary<string, string> MarineItems { get; set; }
        public bool SeparateAttachment { get; set; }
    }
}
