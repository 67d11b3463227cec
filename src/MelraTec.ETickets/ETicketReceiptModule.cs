/*
 * Provides the e-ticket receipt control to the host through five MEF exports. RegisterControls
 * builds the view, gives it a new ModuleViewModel as its data context and keeps it in View.
 * UpdateControl, SyncTemplate and GeneratePDF all pass their work to that view model, so
 * RegisterControls must have succeeded first or they fail on a null View. GeneratePDF ignores the
 * writer and document it is given, because the view model writes its own files. Text and HTML
 * generation do nothing. ModuleSession holds the state the view model reads and writes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows.Controls;
using Travelport.MvvmHelper.ViewModels;
using Travelport.Smartpoint.Helpers.UI;
using Travelport.TravelData;
using MelraTec.Entities.Models;
using MelraTec.ETickets.ViewModels;
using MelraTec.ETickets.Views;
using MelraTec.Helpers;
using MelraTec.Interfaces;

namespace MelraTec.ETickets
{
    [Export(typeof(IMelraTecModule))]
    [Export(typeof(IMelraTecControl))]
    [Export(typeof(IMelraTecPdfModule))]
    [Export(typeof(IMelraTecHtmlModule))]
    [Export(typeof(IMelraTecTextModule))]
    public class ETicketReceiptModule : IMelraTecModule, IMelraTecPdfModule, IMelraTecControl, IMelraTecHtmlModule, IMelraTecTextModule
    {
        #region Private Properties

        /// <summary>
        /// Set only by RegisterControls. Forwarding methods reach the view model through its
        /// DataContext.
        /// </summary>
        private ModuleView View { get; set; }

        #endregion

        #region IMelraTecModule Members

        public List<UserControl> RegisterControls()
        {
            var uiElements = new List<UserControl>();

            // If building the view or view model throws, the message is traced and an empty list
            // is returned. The assignment to View has not happened yet, so View keeps its earlier
            // value.
            try
            {
                View = new ModuleView()
                {
                    DataContext = new ModuleViewModel()
                };
                
                uiElements.Add(View);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return uiElements;
        }

        public void ShowControl(bool show)
        {

        }

        public void UpdateControl()
        {
            (View.DataContext as ModuleViewModel).UpdateControl();
        }

        public void SyncTemplate(System.IO.FileInfo fileInfo)
        {
            (View.DataContext as ModuleViewModel).SyncTemplates(fileInfo);
        }

        #endregion

        #region IMelraTecPdfModule

        /// <summary>
        /// The passed writer and document are unused. Each passenger's PDF is written to its own
        /// file by the view model.
        /// </summary>
        public void GeneratePDF(iTextSharp.text.pdf.PdfWriter writer, iTextSharp.text.Document document)
        {
            (View.DataContext as ModuleViewModel).ProcessPDFRequest();
        }

        #endregion

        #region IMelraTecTextModule

        public void GenerateTEXT()
        {
            return;
        }

        #endregion

        #region IMelraTecHtmlModule

        public void GenerateHTML()
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// Backing state for ModuleViewModel. BookingFileSegmentList stays null until the view model's
    /// ReadTickets runs and is then replaced on each update.
    /// </summary>
    public class ModuleSession
    {
        public bool IsSelected { get; set; }
        public System.IO.FileInfo SelectedTemplate { get; set; }
        public List<Models.BookingFileSegments> BookingFileSegmentList { get; set; }
    }
}
