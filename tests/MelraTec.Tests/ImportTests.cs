/*
 * Imports the sample booking through BookingFileReader into the static Instance.BookingData and
 * checks how the reader fills and merges passengers, segments, remarks and SSRs. The tests also
 * cover how air segments take their flown class and carrier, how vendor locators are chosen, how
 * SSRs and hotels are looked up in the host's data, and how DI remarks are searched. Most tests
 * start with TestBooking.Import, which replaces the shared Instance state, so each test sees only
 * its own import.
 */
using System;
using System.Linq;
using MelraTec.Helpers;
using MelraTec.Services;
using MelraTec.TravelData;
using Travelport.Smartpoint.Helpers.UI;
using Travelport.TravelData;
using Xunit;

namespace MelraTec.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// Single throws when no segment of type T has that number, or when more than one does, so
        /// a wrong number fails the test at once.
        /// </summary>
        private static T Segment<T>(int number) where T : ExtendedSegment =>
            Instance.BookingData.SegmentItems.Select(s => s.SegmentData).OfType<T>().Single(s => s.Segment.SegmentNumber == number);

        // Load and the merge action report through WPF message boxes; this imports as they do.
        [Fact]
        public void BookingIsImportedAndASecondOneMergedByPassengerName()
        {
            var ssrs = TestBooking.Import().SSRRemarkViewModel;
            // Each passenger reads as its last and first name, " - ", then the locators of the
            // bookings it appears in.
            Assert.Equal(new[] { "SMITH/JOHN MR - ABC123", "JONES/MARY MS - ABC123" }, Instance.BookingData.PassengerItems.Select(p => p.Content));
            Assert.Equal(3, Instance.BookingData.SegmentItems.Count);
            // Itinerary remarks that carry a segment number become associated remarks in booking
            // order, including the FCC and FCN ones; the remark with no segment number becomes the
            // only unassociated remark, and Remarks becomes the general list.
            Assert.Equal(new[] { "MEET AT GATE", "FCC/AS", "FCN/ALASKA AIRLINES" }, Instance.BookingData.AssocRemarkFields.Select(r => r.Text));
            Assert.Equal("PLEASE RECONFIRM", Instance.BookingData.UnAssocRemarkFields.Single().Text);
            Assert.Equal("CORPORATE RATE APPLIED", Instance.BookingData.GeneralRemarkFields.Single().Text);

            // SMITH/JOHN MR matches a passenger of the first booking by name, and BROWN is new;
            // the single VGML SSR has no segment.
            var second = new BookingFile
            {
                RecordLocator = "DEF456",
                Passengers = { new Person { LastName = "SMITH", FirstName = "JOHN MR" }, new Person { LastName = "BROWN", FirstName = "ANN MS" } },
                ProgrammaticSsrs = { new BookingFileProgrammaticSsr { Code = "VGML" } },
            };
            // The SSR list's label as a bound view reads it on each change the merge raises.
            string label = null;
            // Only the last Label the merge raises is kept.
            ssrs.PropertyChanged += (s, e) => { if (e.PropertyName == "Label") label = ssrs.Label; };
            new BookingFileReader().Process(second);
            // Four SSRs from the first booking plus the one from this booking, all selected, give
            // 5/5.
            Assert.Equal("SSR Remarks (5/5)", label);
            // Merging the first booking again adds no second ABC123 to SMITH and no duplicate
            // segments, so the expected lists still show three passengers and three segments.
            new BookingFileReader().Process(TestBooking.Create());

            Assert.Equal(new[] { "SMITH/JOHN MR - ABC123,DEF456", "JONES/MARY MS - ABC123", "BROWN/ANN MS - DEF456" }, Instance.BookingData.PassengerItems.Select(p => p.Content));
            Assert.Equal("ABC123-DEF456", Instance.BookingData.Locators);
            Assert.Equal(3, Instance.BookingData.SegmentItems.Count);
        }

        [Fact]
        public void AirSegmentsTakeTheirFlownClassAndCarrierOverrides()
        {
            TestBooking.Import();
            var outbound = Segment<ExtendedAirSegment>(1);
            var onward = Segment<ExtendedAirSegment>(2);

            // Booking class J is expected to read Business and Y Economy. Segment 1 has no FCC
            // remark, so its booked carrier stands and no override is flagged; segment 2 takes its
            // code from FCC/AS and its name from the FCN remark.
            Assert.Equal("Business", outbound.FlownClass);
            Assert.Equal("BA", outbound.FlownCarrierCode);
            Assert.Equal("British Airways", outbound.FlownCarrierName);
            Assert.False(outbound.CarrierCodeOverride);

            Assert.Equal("Economy", onward.FlownClass);
            Assert.Equal("AS", onward.FlownCarrierCode);
            Assert.Equal("ALASKA AIRLINES", onward.FlownCarrierName);
            Assert.True(onward.CarrierCodeOverride);
            // 6.5 hours is both 15:00 to 21:30 and the legs' 2.5 + 4 hours. The first leg lands at
            // 17:30 and the next leaves at 18:30, which gives 1 hour on the ground; the last leg
            // has no next leg, so its ground time is zero.
            Assert.Equal(TimeSpan.FromHours(6.5), onward.FlightDuration);
            Assert.Equal(TimeSpan.FromHours(1), onward.Legs[0].GroundDuration);
            Assert.Equal(TimeSpan.Zero, onward.Legs[1].GroundDuration);

            // With no FCN remark, the override carrier's name is the host's, from its TravelData cache.
            var bf = TestBooking.Create();
            // The expected name is capitalised differently from the FCN remark's text, which shows
            // it came from the host cache and not from a remark.
            bf.ItineraryRemarks.Add(new BookingFileRemark { SegmentNumber = 1, Text = "FCC/AS" });
            Assert.Equal("Alaska Airlines", new ExtendedAirSegment(bf.Segments[0], bf).FlownCarrierName);

            // A booking class with no name in ClassData.sdf has no flown class name.
            ((AirSegment)bf.Segments[0]).BookingClass = "";
            // An unknown class yields an empty string, not null.
            Assert.Equal(string.Empty, new ExtendedAirSegment(bf.Segments[0], bf).FlownClass);
        }

        [Fact]
        public void VendorLocatorIsTheBookingsOwnThenTheHostingSystemsThenAllJoined()
        {
            TestBooking.Import();
            // Segment 1's carrier BA has its own vendor locator. Segment 2 has none, so it takes
            // the other entry's locator. Vendor ZZ matches neither entry, so both locators are
            // joined with a comma in booking order.
            Assert.Equal("XYZ789", Segment<ExtendedAirSegment>(1).VendorLocator);
            Assert.Equal("QWE456", Segment<ExtendedAirSegment>(2).VendorLocator);
            Assert.Equal("XYZ789,QWE456", new VendorLocatorResolverService().GetLocator(TestBooking.Create(), new AirVendor("ZZ")));
        }

        [Fact]
        public void SsrTypeAndDescriptionComeFromTheHostsCacheForItsGds()
        {
            TestBooking.Import();
            var ssrs = Instance.BookingData.SSRRemarkFields.Cast<SSRRemarkItem>().ToList();
            // The index follows ProgrammaticSsrs order: 0 is SMITH's first TKNE and 3 is the VGML.
            // Request is the cached description, " - ", then the SSR text.
            Assert.Equal("Ticket", ssrs[0].Type);
            Assert.Equal("Electronic ticket number - 1252345678901C1", ssrs[0].Request);
            Assert.Equal("Meal", ssrs[3].Type);
            Assert.Equal("Vegetarian meal", ssrs[3].Request);

            // Once the connection's Gds is changed, an unknown code gets no cache entry and Type
            // stays null.
            UIHelper.Instance.CurrentTEControl.Connection.ConnectionType.Gds = Gds.Apollo;
            var unknown = new SSRRemarkItem { BookingFileRemark = new BookingFileProgrammaticSsr { Code = "XXXX" } };
            new BookingFileProgrammaticSsrService().GetData(unknown);
            Assert.Null(unknown.Type);

            // A description typed on an SSR that had none is kept, and a bound view is told.
            string changed = null;
            // The VGML SSR has no text, so a typed description is the one that applies.
            ssrs[3].PropertyChanged += (s, e) => changed = e.PropertyName;
            ssrs[3].Description = "NO NUTS";
            Assert.Equal("NO NUTS", ssrs[3].Description);
            Assert.Equal("Description", changed);
        }

        [Fact]
        public void HotelTakesNameAddressRoomAndCancellationFromTheHost()
        {
            TestBooking.Import();
            var hotel = Segment<ExtendedHotelSegment>(3);
            // The name is the host property's LongName, found by PropertyNumber 12345. The first
            // AddressLines entry holds two lines joined by '@', so two entries give three lines.
            // The room code comes from the BT optional data. The ROOM line ending in that code
            // gives the description without the code, and the lines that follow, up to ".", give
            // the details.
            Assert.Equal("HARBOUR HOTEL", hotel.HotelName);
            Assert.Equal(new[] { "1 QUAY ROAD", "LONG BEACH", "CA 90802" }, hotel.HotelAddressLines);
            Assert.Equal("A1K", hotel.RoomType.Code);
            Assert.Equal("DELUXE KING ROOM", hotel.RoomType.Description);
            Assert.Equal(new[] { "CITY VIEW" }, hotel.RoomType.Details);
            Assert.Equal(new[] { "CANCEL BY 6PM DAY OF ARRIVAL" }, hotel.CancellationPolicy);

            // A room line from an RI remark is added once, however often the room type is read.
            Instance.ConfigFileService.SetConfigItem("Options", "RoomRIDescRegex", "RI/(.*)");
            // RoomRIDescRegex's group captures the text after "RI/"; the second read returns the
            // same list, so it is not appended again.
            hotel.BookingFile.ItineraryRemarks.Add(new BookingFileRemark { SegmentNumber = 3, Text = "RI/NON SMOKING" });
            Assert.Equal(new[] { "CITY VIEW", "NON SMOKING" }, hotel.RoomType.Details);
            Assert.Equal(new[] { "CITY VIEW", "NON SMOKING" }, hotel.RoomType.Details);

            // The property's newline-separated Address is expected to take the place of
            // AddressLines, and an unmatched room code is expected to become the description as it
            // stands.
            var property = UIHelper.Instance.CurrentTEControl.Connection.Hotels.Single();
            property.Address = "10 RUE DE RIVOLI" + Environment.NewLine + "PARIS";
            ((HotelSegment)hotel.Segment).OptionalData[0].Description = "XYZ";
            HotelHelper.GetHotelData(hotel);
            Assert.Equal(new[] { "10 RUE DE RIVOLI", "PARIS" }, hotel.HotelAddressLines);
            Assert.Equal("XYZ", hotel.RoomType.Description);

            // A hotel with no booked room code and no address at all still gets its name.
            property.Address = null;
            property.AddressLines = null;
            ((HotelSegment)hotel.Segment).OptionalData.Clear();
            HotelHelper.GetHotelData(hotel);
            Assert.Equal("HARBOUR HOTEL", hotel.HotelName);
            Assert.Empty(hotel.HotelAddressLines);
            Assert.Null(hotel.RoomType.Code);
        }

        [Fact]
        public void SearchDIEntriesTakesTheLastMatchingRemarkOfTheCategory()
        {
            // Both FT remarks match, and the later one's captured group, BUSINESS, is returned;
            // the DI-category remark is not used. No match and a null booking both return an empty
            // string.
            var bf = TestBooking.Create();
            bf.InvoiceRemarks.Add(new BookingFileRemark { Category = "FT", Text = "TEMPLATE/CRUISE" });
            bf.InvoiceRemarks.Add(new BookingFileRemark { Category = "FT", Text = "TEMPLATE/BUSINESS" });
            bf.InvoiceRemarks.Add(new BookingFileRemark { Category = "DI", Text = "TEMPLATE/OTHER" });

            Assert.Equal("BUSINESS", Instance.SearchDIEntries(bf, "TEMPLATE/(.*)"));
            Assert.Equal(string.Empty, Instance.SearchDIEntries(bf, "NOTHING/(.*)"));
            Assert.Equal(string.Empty, Instance.SearchDIEntries(null, "TEMPLATE/(.*)"));
        }
    }
}
