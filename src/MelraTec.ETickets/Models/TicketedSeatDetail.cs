/*
 * Describes one e-ticket for one passenger on one air segment. Seats, remarks and vendor locator
 * are recomputed on every read by matching this segment in the booking data, so BookingFile and
 * Segment must be set first.
 */
using System.Collections.Generic;
using System.Linq;
using Travelport.MvvmHelper.ViewModels;
using Travelport.TravelData;
using MelraTec.TravelData;

namespace MelraTec.ETickets.Models
{
    public class TicketedSeatDetail
    {
        public BookingFile BookingFile { get; set; }
        public Person Passenger { get; set; }
        public bool IsSelected { get; set; }

        #region Seats
        public List<SeatAllocation> Seats
        {
            get
            {
                // Keeps only allocations that match both this segment and this passenger.
                return BookingFile.SeatAllocations.Where(x => x.Segment == Segment.Segment && x.Passenger == Passenger).ToList();
            }
        }
        #endregion

        #region Eticket
        public BookingFileProgrammaticSsr ETicket { get; set; }
        #endregion

        #region Extended Segment Info
        public ExtendedAirSegment Segment { get; set; }

        public List<AssocRemarkItem> SegmentRemarks
        {
            get
            {
                // Reads remarks from the shared booking data, not from BookingFile, and keeps only
                // selected remarks on this segment.
                return (Instance.BookingData.AssocRemarkFields.Where(x => x.IsSelected && (x as AssocRemarkItem).Segment == Segment.Segment).OfType<AssocRemarkItem>()).ToList();
            }
        }

        #region Vendor Locator
        public BookingFileVendorLocator VendorLocator
        {
            get
            {
                // Takes the first locator in list order that is either tied to this segment or
                // tied to no segment.
                return BookingFile.VendorLocators.FirstOrDefault(x => x.AirSegment == Segment.Segment as AirSegment || x.AirSegment == null);
            }
        }
        #endregion

        #endregion
    }
}
