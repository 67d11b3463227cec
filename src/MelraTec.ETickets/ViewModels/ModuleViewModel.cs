/*
 * Drives the e-ticket control. The constructor lists templates from a local folder and a
 * configured shared folder, sorts them by name and selects the first. UpdateControl rebuilds the
 * ticket list from the current booking data and refreshes all bindings. The command calls
 * ProcessPDFRequest, which writes one PDF per passenger with a selected ticket, then puts the
 * collected paths on the clipboard. SyncTemplates can set the template from another module's
 * choice by matching file names. All selection state lives in ModuleSession.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Travelport.MvvmHelper;
using Travelport.MvvmHelper.ViewModels;
using Travelport.Smartpoint.Helpers.UI;
using Travelport.TravelData;
using MelraTec.Entities.Models;
using MelraTec.ETickets.Models;
using MelraTec.Helpers;
using MelraTec.TravelData;

namespace MelraTec.ETickets.ViewModels
{
    public class ModuleViewModel : ViewModelBase
    {
        #region Private Properties

        private RelayCommand generateETicketAction;
        private ModuleSession Session { get; set; }

        #endregion

        #region Public Properties
        /// <summary>
        /// Signifies whether the current control is enabled or not
        /// </summary>
        public bool IsSelected
        {
            // Also raises IsEnabled so bindings that depend on it refresh together.
            get { return Session.IsSelected; }
            set
            {
                Session.IsSelected = value;
                OnPropertyChanged("IsSelected");
                OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// False until ReadTickets has produced at least one group. Every booking file adds a group
        /// even with no ticketed passengers, so any booking file enables it.
        /// </summary>
        public new bool IsEnabled
        {
            get
            {
                if (Session.BookingFileSegmentList == null || Session.BookingFileSegmentList.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }

        public List<BookingFileSegments> TicketedItems
        {
            get => Session.BookingFileSegmentList;
        }

        public RelayCommand GenerateETicketAction
        {
            // Created on first access and then reused.
            get => generateETicketAction ?? (generateETicketAction = new RelayCommand((a) =>
            {
                var num = ProcessPDFRequest();

                // Zero also results when the control is not selected or no template is chosen, and
                // the user then sees "No tickets".
                if (num != 0)
                {
                    System.Windows.Clipboard.SetFileDropList(Instance.ClipBoardFileList);

                    UIHelper.Instance.ShowMessageBox("ETickets copied to clipboard!!");
                    // Cleared after copying, so the next run lists only its own files. The list
                    // also holds paths whose build reported an error.
                    Instance.ClipBoardFileList.Clear();
                }
                else
                    UIHelper.Instance.ShowMessageBox("No tickets");
            }));
        }

        public ObservableCollection<FileInfo> Templates { get; set; }

        public FileInfo SelectedTemplate
        {
            get
            {
                return Session.SelectedTemplate;
            }
            set
            {
                Session.SelectedTemplate = value;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ModuleViewModel()
        {
            this.Session = new ModuleSession();

            List<FileInfo> templates = new List<FileInfo>();

            var exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            try
            {
                // Looks in Templates/ETicket beside the assembly, then in the folder named by the
                // ETicket SharedTemplateDir setting, whose default is an empty string.
                templates = TemplateHelper.GetTemplates(Path.Combine(exePath, "Templates", "ETicket"), "pdf");

                templates.AddRange(TemplateHelper.GetTemplates(Instance.ConfigFileService.GetConfigItem("ETicket", "SharedTemplateDir", string.Empty), "pdf"));

                // Sorting by name puts the first name alphabetically first, and that one becomes
                // the default selection. An empty list leaves SelectedTemplate null.
                this.Templates = new ObservableCollection<FileInfo>(templates.OrderBy(a => a.Name));

                if (this.Templates != null)
                    this.SelectedTemplate = this.Templates.FirstOrDefault();
            }
            catch
            {
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// For each booking file, passenger and air segment, every TKNE SSR on that segment naming
        /// the passenger becomes a selected TicketedSeatDetail. A passenger ticketed on three
        /// segments gets three details. A passenger with none is left out of the group.
        /// </summary>
        private void ReadTickets()
        {
            List<BookingFileSegments> listSegment = new List<BookingFileSegments>();
            foreach (var booking_file in Instance.BookingData.BookingFiles)
            {
                BookingFileSegments booking_paxtickets = new BookingFileSegments
                {
                    BookingFile = booking_file
                };

                foreach (var pax in booking_file.Passengers)
                {
                    PassengerTickets pax_tickets = new PassengerTickets
                    {
                        Passenger = pax,
                        BookingFile = booking_file
                    };

                    foreach (var segment in booking_file.AirSegments)
                    {
                        // Finds the segment item whose wrapped segment is this air segment, which
                        // supplies the extended segment data.
                        var seg_item = Instance.BookingData.SegmentItems.FirstOrDefault(x => (x.SegmentData as ExtendedSegment).Segment == segment);

                        foreach (var eticket_item in booking_file.ProgrammaticSsrs.Where(x => x.Code == "TKNE" && x.Segment == segment && x.Passengers.Contains(pax)).ToList())
                        {
                            pax_tickets.TicketedSeats.Add(new TicketedSeatDetail
                            {
                                BookingFile = booking_file,
                                ETicket = eticket_item,
                                Segment = seg_item.SegmentData as ExtendedAirSegment,
                                IsSelected = true,
                                Passenger = pax
                            });
                        }
                    }

                    if (pax_tickets.AreTicketsSelected)
                        booking_paxtickets.PassengerTickets.Add(pax_tickets);
                }

                listSegment.Add(booking_paxtickets);
            }

            // Replaces the whole list, so earlier selections are discarded.
            Session.BookingFileSegmentList = listSegment;
        }
        #endregion

        public void UpdateControl()
        {
            ReadTickets();
            // An empty property name tells WPF bindings that every property changed.
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Works only when the ETicket SyncTemplate setting is true, and it defaults to false.
        /// Names are compared without extension and in lower case. For example, another template
        /// "C:\T\Classic.xml" becomes "classic" and selects "Classic.pdf" here.
        /// </summary>
        public void SyncTemplates(FileInfo template)
        {
            if (!Instance.ConfigFileService.GetConfigItem("ETicket", "SyncTemplate", false))
                return;

            string itinTemplate = Path.GetFileNameWithoutExtension(template.ToString().ToLower());

            if (this.Templates != null)
            {
                FileInfo matchingTemplate = this.Templates.FirstOrDefault(x => Path.GetFileNameWithoutExtension(x.FullName).ToLower() == itinTemplate);
                if (matchingTemplate != null)
                {
                    this.SelectedTemplate = matchingTemplate;
                    // Raised here because the SelectedTemplate setter does not raise it.
                    OnPropertyChanged("SelectedTemplate");
                }
            }
        }


        /// <summary>
        /// Returns the number of receipts made and adds each file path to the shared clipboard
        /// list; it returns zero when the control is not selected or no template is selected.
        /// </summary>
        public int ProcessPDFRequest()
        {
            if (!IsSelected || SelectedTemplate == null)
                return 0;

            int count = 0;
            // Requires UpdateControl to have run, since the list is null before that.
            foreach (var item in Session.BookingFileSegmentList)
            {
                foreach (var pax_ticket in item.PassengerTickets)
                {
                    // Counts passengers, not tickets. A passenger ticketed on three segments adds
                    // one to the count and gets one file.
                    if (pax_ticket.AreTicketsSelected)
                    {
                        count++;

                        var eticket = new Models.ETicketFactory();
                        // The instruction file is read from the template's path with ".xml" added.
                        Instance.ClipBoardFileList.Add(eticket.GeneratePDF(SelectedTemplate.FullName, pax_ticket));
                    }
                }
            }
            return count;
        }

    }
}
