// Stand-in for the host's SDK (Travelport.TravelData): plain settable data classes for the booking
// that the host reads from the terminal, with only the members the plug-in calls. The real host
// fills them from its reservation system; here whoever drives the host sets them. A vendor made from a
// code takes its name from the host's TravelData cache, as the host's own does.
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;

namespace Travelport.TravelData
{
    public enum Gds { Galileo, Apollo, Worldspan }

    public enum SegmentType { Air, Hotel, OpenSegment, OpenSegment2 }

    public class BookingFile
    {
        public string RecordLocator { get; set; }
        public List<Person> Passengers { get; set; } = new List<Person>();
        public List<Segment> Segments { get; set; } = new List<Segment>();
        public IEnumerable<AirSegment> AirSegments => Segments.OfType<AirSegment>();
        public List<BookingFileRemark> ItineraryRemarks { get; set; } = new List<BookingFileRemark>();
        public List<BookingFileRemark> Remarks { get; set; } = new List<BookingFileRemark>();
        public List<BookingFileRemark> InvoiceRemarks { get; set; } = new List<BookingFileRemark>();
        public List<BookingFileProgrammaticSsr> ProgrammaticSsrs { get; set; } = new List<BookingFileProgrammaticSsr>();
        public List<SeatAllocation> SeatAllocations { get; set; } = new List<SeatAllocation>();
        public List<BookingFileVendorLocator> VendorLocators { get; set; } = new List<BookingFileVendorLocator>();
        public List<AirFiledFareQuote> FiledFares { get; set; } = new List<AirFiledFareQuote>();
    }

    public class Person
    {
        public int PassengerNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public List<string> FrequentFlyerCards { get; set; } = new List<string>();
        public override string ToString() => $"{LastName}/{FirstName}";
    }

    public class Segment
    {
        public int SegmentNumber { get; set; }
        public SegmentType SegmentType { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public override string ToString() => $"{SegmentNumber} {SegmentType} {StartDateTime:ddMMM}";
    }

    public class AirSegment : Segment
    {
        public AirSegment() { SegmentType = SegmentType.Air; }
        public AirVendor Carrier { get; set; }
        public string FlightNumber { get; set; }
        public string BookingClass { get; set; }
        public Airport Origin { get; set; }
        public Airport Destination { get; set; }
        public AirSegment ConnectingToSegment { get; set; }
        public List<AirSegmentLeg> Legs { get; set; } = new List<AirSegmentLeg>();
        public override string ToString() =>
            $"{SegmentNumber} {Carrier?.Code}{FlightNumber} {BookingClass} {StartDateTime:ddMMM} {Origin?.Code}{Destination?.Code}";
    }

    public class AirSegmentLeg
    {
        public DateTime DepartureDate { get; set; }
        public TimeSpan FlightDuration { get; set; }
    }

    public class Airport
    {
        public string Code { get; set; }
    }

    public class AirVendor
    {
        private string name;

        public AirVendor() { }
        public AirVendor(string code) { Code = code; }
        public string Code { get; set; }

        /// <summary>The name set on the vendor, else the carrier's name in the host's TravelData cache.</summary>
        public string Name
        {
            get => name ?? (name = CarrierName(Code));
            set => name = value;
        }

        private static string CarrierName(string code)
        {
            string cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Travelport", "TravelData", "cache", "Traveldata.sdf");
            if (!File.Exists(cache))
            {
                return null;
            }

            using (var connection = new SqlCeConnection("datasource=" + cache))
            using (var command = new SqlCeCommand { Connection = connection, CommandText = "SELECT Name FROM Carriers WHERE Code = @Code" })
            {
                connection.Open();
                command.Parameters.AddWithValue("@Code", code);
                using (var reader = command.ExecuteReader())
                {
                    return reader.Read() ? reader["Name"].ToString() : null;
                }
            }
        }
    }

    public class HotelSegment : Segment
    {
        public HotelSegment() { SegmentType = SegmentType.Hotel; }
        public string PropertyNumber { get; set; }
        public List<HotelOptionalData> OptionalData { get; set; } = new List<HotelOptionalData>();
    }

    public class HotelOptionalData
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    /// <summary>A hotel as the host describes it; Descriptions hold its pages by category (ROOM, CANC).</summary>
    public class HotelProperty
    {
        public HotelProperty() { }
        public HotelProperty(string propertyNumber, DateTime startDate, DateTime endDate)
        {
            PropertyNumber = propertyNumber;
            StartDate = startDate;
            EndDate = endDate;
        }
        public string PropertyNumber { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string LongName { get; set; }
        public string PhoneNumber { get; set; }
        public string Address { get; set; }
        public List<string> AddressLines { get; set; } = new List<string>();
        public List<Description> Descriptions { get; set; } = new List<Description>();
    }

    public class Description
    {
        public string Category { get; set; }
        public List<string> Lines { get; set; } = new List<string>();
    }

    public class BookingFileRemark
    {
        public string Category { get; set; }
        public string Text { get; set; }
        public int? SegmentNumber { get; set; }
    }

    public class BookingFileProgrammaticSsr
    {
        public string Code { get; set; }
        public string Text { get; set; }
        public AirSegment Segment { get; set; }
        public List<Person> Passengers { get; set; } = new List<Person>();
    }

    public class SeatAllocation
    {
        public AirSegment Segment { get; set; }
        public Person Passenger { get; set; }
        public string Seat { get; set; }
    }

    public class BookingFileVendorLocator
    {
        public AirVendor Vendor { get; set; }
        public string RecordLocator { get; set; }
        public AirSegment AirSegment { get; set; }
    }

    public class AirFiledFareQuote
    {
        public int Number { get; set; }
        public List<AirFiledFare> Fares { get; set; } = new List<AirFiledFare>();
    }

    public class AirFiledFare
    {
        public List<AirFiledFareSegment> SegmentInformation { get; set; } = new List<AirFiledFareSegment>();
    }

    public class AirFiledFareSegment
    {
        public string BaggageAllowance { get; set; }
    }
}
