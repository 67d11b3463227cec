// Example host: plays the terminal host's part for the plug-in, and no more. It opens one small booking
// in the stand-in host's terminal, starts the plug-in as the host does, and shows the toolbar button the
// plug-in added; a click opens the plug-in's main window on that booking.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using MelraTec;
using Travelport.Smartpoint.Helpers.UI;
using Travelport.TravelData;

namespace SmartpointHost
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var app = new Application();
            app.Resources["SidebarButtonWithNoPopupStyle"] = new Style(typeof(Button));
            app.Resources["CommandToolbarPopup"] = new Style(typeof(Button));

            var smith = new Person { PassengerNumber = 1, LastName = "SMITH", FirstName = "JOHN MR" };
            var jones = new Person { PassengerNumber = 2, LastName = "JONES", FirstName = "MARY MS" };
            var flight = new AirSegment
            {
                SegmentNumber = 1, Carrier = new AirVendor("BA") { Name = "British Airways" }, FlightNumber = "117", BookingClass = "Y",
                Origin = new Airport { Code = "LHR" }, Destination = new Airport { Code = "JFK" },
                StartDateTime = DateTime.Today.AddDays(30).AddHours(8), EndDateTime = DateTime.Today.AddDays(30).AddHours(11),
            };
            flight.Legs.Add(new AirSegmentLeg { DepartureDate = flight.StartDateTime, FlightDuration = TimeSpan.FromHours(8) });

            var connection = UIHelper.Instance.CurrentTEControl.Connection;
            connection.HostUserSettings.CurrentPcc = "7X1A";
            connection.HostUserSettings.CurrentSession.ActiveArea.SignOnIdentifier = "ZZ";
            connection.BookingFile = new BookingFile
            {
                RecordLocator = "ABC123",
                Passengers = { smith, jones },
                Segments = { flight },
                ItineraryRemarks = { new BookingFileRemark { SegmentNumber = 1, Text = "MEET AT GATE" } },
                ProgrammaticSsrs = { new BookingFileProgrammaticSsr { Code = "TKNE", Text = "1252345678901C1", Segment = flight, Passengers = { smith } } },
            };

            // The host keeps its TravelData cache here; the SSR lookup reads it.
            string cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Travelport", "TravelData", "cache");
            Directory.CreateDirectory(cache);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Traveldata.sdf"), Path.Combine(cache, "Traveldata.sdf"), true);

            new Plugin().Execute();

            var toolbar = new StackPanel { Orientation = Orientation.Horizontal };
            foreach (UIElement button in UIHelper.Instance.CurrentSmartTerminalWindow.LeftToolbar)
            {
                toolbar.Children.Add(button);
            }

            app.Run(new Window { Title = "Terminal", Content = toolbar, Width = 320, Height = 120 });
        }
    }
}
