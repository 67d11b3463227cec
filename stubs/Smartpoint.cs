// Stand-in for the terminal host's SDK (Travelport.Smartpoint, Travelport.TravelData.Factory): the host
// program itself is not rebuilt. UIHelper.Instance holds the current terminal control; its connection
// holds the booking and the hotel descriptions that the factories hand out, all set by whoever drives
// the host. Classes that the plug-in's logic touches keep WPF types out of their fields and of the
// signatures it calls, so that logic also runs where WPF does not.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Travelport.Smartpoint.Common;
using Travelport.TravelData;
using Travelport.TravelData.Factory;

namespace Travelport.Smartpoint
{
    /// <summary>Base of a plug-in; the host calls Execute once when it loads the plug-in.</summary>
    public abstract class HostPlugin
    {
        public virtual void Execute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SmartPointPluginAttribute : Attribute
    {
        public string Developer { get; set; }
        public string Company { get; set; }
        public string Description { get; set; }
    }
}

namespace Travelport.Smartpoint.Common
{
    /// <summary>
    /// A dialog window of the host. Members whose WPF type the plug-in only hands back to WPF are
    /// typed object here.
    /// </summary>
    public interface ISmartDialogWindow
    {
        object Content { get; set; }
        object DataContext { get; set; }
        string Title { get; set; }
        double Width { get; set; }
        double MinWidth { get; set; }
        double MaxWidth { get; set; }
        double Height { get; set; }
        double MinHeight { get; set; }
        double MaxHeight { get; set; }
        bool ShowInTaskbar { get; set; }
        object Owner { get; set; }
        object WindowStyle { get; set; }
        object ResizeMode { get; set; }
        object WindowStartupLocation { get; set; }
        event EventHandler Closed;
        void Show();
        void Hide();
        bool Focus();
        bool? ShowDialog();
    }

    public class DesktopUserNotSignedOnException : Exception
    {
    }

    public class TransactionInProgressException : Exception
    {
    }

    /// <summary>The terminal's link to the reservation system and what it currently holds.</summary>
    public class HostConnection
    {
        public HostConnection()
        {
            CommunicationFactory = new GalileoDesktopFactory(this);
        }

        public ConnectionType ConnectionType { get; set; } = new ConnectionType();
        public HostUserSettings HostUserSettings { get; set; } = new HostUserSettings();
        public CommunicationFactory CommunicationFactory { get; set; }

        /// <summary>The booking open in the terminal.</summary>
        public BookingFile BookingFile { get; set; }

        /// <summary>The hotels the reservation system describes.</summary>
        public List<HotelProperty> Hotels { get; set; } = new List<HotelProperty>();
    }

    public class ConnectionType
    {
        public Gds Gds { get; set; }
    }

    public class HostUserSettings
    {
        public string CurrentPcc { get; set; }
        public HostSession CurrentSession { get; set; } = new HostSession();
    }

    public class HostSession
    {
        public WorkArea ActiveArea { get; set; } = new WorkArea();
    }

    public class WorkArea
    {
        public string SignOnIdentifier { get; set; }
    }
}

namespace Travelport.Smartpoint.Helpers.PNR
{
    public class PnrHelper
    {
        public static PnrHelper Instance { get; } = new PnrHelper();

        public BookingFile RetrieveCurrentBookingFile(HostConnection connection)
        {
            return connection.BookingFile;
        }
    }
}

namespace Travelport.TravelData.Factory
{
    public class CommunicationFactory
    {
        /// <summary>The host completes an air segment from the reservation system; here it arrives complete.</summary>
        public virtual void SetSegmentDetails(AirSegment segment)
        {
        }
    }

    public class GalileoDesktopFactory : CommunicationFactory
    {
        private readonly HostConnection connection;

        public GalileoDesktopFactory(HostConnection connection)
        {
            this.connection = connection;
        }

        public BookingFile RetrieveCurrentBookingFile(Collection<int> filedFareNumbers)
        {
            return connection.BookingFile;
        }

        /// <summary>Fills the property's name, phone and address from the hotel the host describes.</summary>
        public void GetHotelDescriptionCategories(HotelProperty property)
        {
            HotelProperty hotel = FindHotel(property.PropertyNumber);
            if (hotel == null)
            {
                return;
            }

            property.LongName = hotel.LongName;
            property.PhoneNumber = hotel.PhoneNumber;
            property.Address = hotel.Address;
            property.AddressLines = hotel.AddressLines;
        }

        /// <summary>The hotel's description pages of one category; null for a hotel the host does not know.</summary>
        public ReadOnlyCollection<Description> GetHotelDescription(string propertyNumber, DateTime date, string category)
        {
            HotelProperty hotel = FindHotel(propertyNumber);
            return hotel?.Descriptions.Where(d => d.Category == category).ToList().AsReadOnly();
        }

        private HotelProperty FindHotel(string propertyNumber)
        {
            return connection.Hotels.FirstOrDefault(h => h.PropertyNumber == propertyNumber);
        }
    }
}

namespace Travelport.Smartpoint.Helpers.UI
{
    public class UIHelper
    {
        public static UIHelper Instance { get; } = new UIHelper();

        public TEControl CurrentTEControl { get; set; } = new TEControl();
        public SmartTerminalWindow CurrentSmartTerminalWindow { get; set; } = new SmartTerminalWindow();
        public bool IsMultiWindowLayout { get; set; }

        /// <summary>A plain message goes to the trace, so that it reaches no WPF type.</summary>
        public void ShowMessageBox(string message)
        {
            System.Diagnostics.Trace.WriteLine(message);
        }

        public MessageBoxResult ShowMessageBox(string message, MessageBoxButton button, MessageBoxImage image)
        {
            return MessageBox.Show(message, "MelraTec", button, image);
        }

        public void ShowExceptionDialog(Exception exception)
        {
            ShowMessageBox(exception.Message);
        }

        public ISmartDialogWindow CreateNewSmartDialogWindow(string name)
        {
            return new SmartDialogWindow();
        }

        public Window GetOwnerWindow(SmartTerminalWindow terminalWindow)
        {
            return Application.Current?.MainWindow;
        }
    }

    /// <summary>The terminal control the agent works in.</summary>
    public class TEControl
    {
        public HostConnection Connection { get; set; } = new HostConnection();

        public void ShowSignOnWindow(string message)
        {
            UIHelper.Instance.ShowMessageBox("Please sign on. " + message);
        }
    }

    /// <summary>The host's terminal window; the plug-in adds its buttons to LeftToolbar.</summary>
    public class SmartTerminalWindow
    {
        public List<object> LeftToolbar { get; } = new List<object>();
    }

    public class SmartDialogWindow : Window, ISmartDialogWindow
    {
        object ISmartDialogWindow.Owner { get => Owner; set => Owner = (Window)value; }
        object ISmartDialogWindow.WindowStyle { get => WindowStyle; set => WindowStyle = (WindowStyle)value; }
        object ISmartDialogWindow.ResizeMode { get => ResizeMode; set => ResizeMode = (ResizeMode)value; }
        object ISmartDialogWindow.WindowStartupLocation { get => WindowStartupLocation; set => WindowStartupLocation = (WindowStartupLocation)value; }
    }
}
