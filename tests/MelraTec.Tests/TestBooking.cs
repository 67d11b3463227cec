/*
 * Builds one fixed booking, opens it in the host's TEControl connection with a matching hotel
 * property and the TravelData cache file, and imports it through BookingFileReader. Create,
 * OpenInHost and Import build on each other in that order, and each call makes new objects so one
 * test's changes don't reach the next. Import resets Instance's config, modules and booking data
 * and builds the main view model without its constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using MelraTec.Entities.Models;
using MelraTec.Services;
using MelraTec.ViewModels;
using Travelport.Smartpoint.Common;
using Travelport.Smartpoint.Helpers.UI;
using Travelport.TravelData;

namespace MelraTec.Tests
{
    /// <summary>
    /// One small booking, open in the stand-in host's terminal and imported by the plug-in's own reader.
    /// </summary>
    internal static class TestBooking
    {
        /// <summary>
        /// The assembly's folder holds the templates, settings, data files and the Pdf output
        /// folder.
        /// </summary>
        public static string BinDir => Path.GetDirectoryName(typeof(Instance).Assembly.Location);

        public static BookingFile Create()
        {
            // Passenger order here is the order the tests expect in every list.
            var smith = new Person { PassengerNumber = 1, LastName = "SMITH", FirstName = "JOHN MR" };
            var jones = new Person { PassengerNumber = 2, LastName = "JONES", FirstName = "MARY MS" };
            // The onward segment is built first so the outbound one can point to it through
            // ConnectingToSegment. Its legs run 15:00 + 2.5 h, then 18:30 + 4 h, giving 1 hour on
            // the ground.
            var onward = new AirSegment
            {
                SegmentNumber = 2, Carrier = new AirVendor("AA") { Name = "American Airlines" }, FlightNumber = "1", BookingClass = "Y",
                Origin = new Airport { Code = "JFK" }, Destination = new Airport { Code = "LAX" },
                StartDateTime = new DateTime(2027, 3, 5, 15, 0, 0), EndDateTime = new DateTime(2027, 3, 5, 21, 30, 0),
                Legs =
                {
                    new AirSegmentLeg { DepartureDate = new DateTime(2027, 3, 5, 15, 0, 0), FlightDuration = TimeSpan.FromHours(2.5) },
                    new AirSegmentLeg { DepartureDate = new DateTime(2027, 3, 5, 18, 30, 0), FlightDuration = TimeSpan.FromHours(4) },
                },
            };
            var outbound = new AirSegment
            {
                SegmentNumber = 1, Carrier = new AirVendor("BA") { Name = "British Airways" }, FlightNumber = "117", BookingClass = "J",
                Origin = new Airport { Code = "LHR" }, Destination = new Airport { Code = "JFK" }, ConnectingToSegment = onward,
                StartDateTime = new DateTime(2027, 3, 5, 8, 0, 0), EndDateTime = new DateTime(2027, 3, 5, 11, 0, 0),
                Legs = { new AirSegmentLeg { DepartureDate = new DateTime(2027, 3, 5, 8, 0, 0), FlightDuration = TimeSpan.FromHours(8) } },
            };
            // PropertyNumber matches the host property added in OpenInHost; the BT entry holds the
            // booked room code.
            var hotel = new HotelSegment
            {
                SegmentNumber = 3, PropertyNumber = "12345",
                StartDateTime = new DateTime(2027, 3, 5), EndDateTime = new DateTime(2027, 3, 8),
                OptionalData = { new HotelOptionalData { Code = "BT", Description = "A1K" } },
            };

            // Remarks with a segment number become associated remarks, the one without becomes
            // unassociated, Remarks becomes general, and the FT invoice remarks supply the job
            // title and vessel. The SSR order fixes the indices tests read, and only the BA vendor
            // locator matches a booked carrier.
            return new BookingFile
            {
                RecordLocator = "ABC123",
                Passengers = { smith, jones },
                Segments = { outbound, onward, hotel },
                ItineraryRemarks =
                {
                    new BookingFileRemark { SegmentNumber = 1, Text = "MEET AT GATE" },
                    new BookingFileRemark { SegmentNumber = 2, Text = "FCC/AS" },
                    new BookingFileRemark { SegmentNumber = 2, Text = "FCN/ALASKA AIRLINES" },
                    new BookingFileRemark { Text = "PLEASE RECONFIRM" },
                },
                Remarks = { new BookingFileRemark { Text = "CORPORATE RATE APPLIED" } },
                InvoiceRemarks =
                {
                    new BookingFileRemark { Category = "FT", Text = "JOB-TITLE/CHIEF ENGINEER" },
                    new BookingFileRemark { Category = "FT", Text = "VESSEL/SEA STAR" },
                },
                ProgrammaticSsrs =
                {
                    new BookingFileProgrammaticSsr { Code = "TKNE", Text = "1252345678901C1", Segment = outbound, Passengers = { smith } },
                    new BookingFileProgrammaticSsr { Code = "TKNE", Text = "1252345678902C1", Segment = outbound, Passengers = { jones } },
                    new BookingFileProgrammaticSsr { Code = "TKNE", Text = "0012345678903C2", Segment = onward, Passengers = { smith } },
                    new BookingFileProgrammaticSsr { Code = "VGML", Segment = outbound, Passengers = { jones } },
                },
                SeatAllocations =
                {
                    new SeatAllocation { Segment = outbound, Passenger = smith, Seat = "2A" },
                    new SeatAllocation { Segment = outbound, Passenger = jones, Seat = "2B" },
                },
                VendorLocators =
                {
                    new BookingFileVendorLocator { Vendor = new AirVendor("BA"), RecordLocator = "XYZ789" },
                    new BookingFileVendorLocator { Vendor = new AirVendor("1S"), RecordLocator = "QWE456" },
                },
            };
        }

        /// <summary>Opens the booking in the stand-in host, where the host keeps its hotels and its SSR cache.</summary>
        public static BookingFile OpenInHost()
        {
            var bf = Create();
            // A new TEControl replaces any connection an earlier test changed, such as a cleared
            // hotel address or a switched Gds.
            UIHelper.Instance.CurrentTEControl = new TEControl();
            var connection = UIHelper.Instance.CurrentTEControl.Connection;
            connection.BookingFile = bf;
            connection.HostUserSettings.CurrentPcc = "7X1A";
            connection.HostUserSettings.CurrentSession.ActiveArea.SignOnIdentifier = "ZZ";
            // ROOM lines give a room name ending in its code, then detail lines, with "." closing
            // each room; CANC lines give the cancellation policy.
            connection.Hotels.Add(new HotelProperty
            {
                PropertyNumber = "12345", LongName = "HARBOUR HOTEL", PhoneNumber = "1-562-555-0100",
                AddressLines = { "1 QUAY ROAD@LONG BEACH", "CA 90802" },
                Descriptions =
                {
                    new Description { Category = "ROOM", Lines = { "DELUXE KING ROOM A1K", "CITY VIEW", ".", "TWIN ROOM A2T", "GARDEN VIEW" } },
                    new Description { Category = "CANC", Lines = { "CANCEL BY 6PM DAY OF ARRIVAL" } },
                },
            });

            // The cache file is copied into the local application data folder, overwriting any
            // earlier copy.
            string cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Travelport", "TravelData", "cache");
            Directory.CreateDirectory(cache);
            File.Copy(Path.Combine(BinDir, "Traveldata.sdf"), Path.Combine(cache, "Traveldata.sdf"), true);
            return bf;
        }

        /// <summary>Imports the open booking into a fresh main window, as a toolbar click does.</summary>
        public static MainWindowViewModel Import()
        {
            var bf = OpenInHost();
            // Fresh config, module list and booking data, so this import doesn't merge into an
            // earlier test's booking.
            Instance.ConfigFileService = new ConfigFileService();
            Instance.Modules = new List<object>();
            Instance.BookingData = new BookingData();

            // MainWindowViewModel's constructor names WPF types (module controls), so the view models the reader updates are set here.
            var vm = (MainWindowViewModel)FormatterServices.GetUninitializedObject(typeof(MainWindowViewModel));
            vm.PassengersViewModel = new PassengersViewModel();
            vm.SegmentViewModel = new SegmentViewModel();
            vm.AssocRemarkViewModel = new BookingFileItemViewModel { LabelType = "Associated Remarks", InstanceData = Instance.BookingData.AssocRemarkFields };
            vm.UnAssocRemarkViewModel = new BookingFileItemViewModel();
            vm.GeneralRemarkViewModel = new BookingFileItemViewModel();
            vm.SSRRemarkViewModel = new BookingFileItemViewModel { LabelType = "SSR Remarks", InstanceData = Instance.BookingData.SSRRemarkFields };
            // vm is reachable as the main window's DataContext.
            Instance.MainWindow = new DialogWindow { DataContext = vm };

            // Processes the booking before vm is returned, so callers see it already imported.
            new BookingFileReader().Process(bf);
            return vm;
        }

        /// <summary>A host dialog where WPF is not: it only holds what is set on it.</summary>
        private class DialogWindow : ISmartDialogWindow
        {
            /// <summary>
            /// Properties only store what is set.
            /// </summary>
            public object Content { get; set; }
            public object DataContext { get; set; }
            public string Title { get; set; }
            public double Width { get; set; }
            public double MinWidth { get; set; }
            public double MaxWidth { get; set; }
            public double Height { get; set; }
            public double MinHeight { get; set; }
            public double MaxHeight { get; set; }
            public bool ShowInTaskbar { get; set; }
            public object Owner { get; set; }
            public object WindowStyle { get; set; }
            public object ResizeMode { get; set; }
            public object WindowStartupLocation { get; set; }
            /// <summary>
            /// Handlers added to Closed are dropped. Show and Hide do nothing, and Focus and
            /// ShowDialog always return true.
            /// </summary>
            public event EventHandler Closed { add { } remove { } }
            public void Show() { }
            public void Hide() { }
            public bool Focus() => true;
            public bool? ShowDialog() => true;
        }
    }
}
