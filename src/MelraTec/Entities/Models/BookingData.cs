/*
 * Holds the working set of loaded bookings as bindable collections: passenger and segment items,
 * remark lists split by kind, and the booking files. The IsSelected flags on the items drive every
 * derived value. The selected passengers, segments, travel dates and duration are recomputed from
 * the current flags on each read. The static helpers return the selected SSR and associated
 * remarks for one air segment. The SSR helpers then narrow by passenger through each
 * PassengerItem's PersonBookingFiles.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Travelport.Smartpoint.Common;
using Travelport.TravelData;
using MelraTec.Models;
using MelraTec.TravelData;

namespace MelraTec.Entities.Models
{
    public class BookingData
    {
        public ObservableCollection<PassengerItem> PassengerItems { get; set; } = new ObservableCollection<PassengerItem>();

        public ObservableCollection<SegmentItem> SegmentItems { get; set; } = new ObservableCollection<SegmentItem>();

        public ObservableCollection<BookingFileItem> AssocRemarkFields { get; set; } = new ObservableCollection<BookingFileItem>();
        
        public ObservableCollection<BookingFileItem> UnAssocRemarkFields { get; set; } = new ObservableCollection<BookingFileItem>();

        public ObservableCollection<BookingFileItem> GeneralRemarkFields { get; set; } = new ObservableCollection<BookingFileItem>();

        public ObservableCollection<BookingFileItem> SSRRemarkFields { get; set; } = new ObservableCollection<BookingFileItem>();

        public RecordLocatorCollection BookingFiles { get; set; } = new RecordLocatorCollection();

        public string ImportedTemplateName { get; set; }

        /// <summary>
        /// Built anew on each read, so it is a snapshot of the flags at that moment and later
        /// selection changes do not appear in it.
        /// </summary>
        public ObservableCollection<object> SelectedPassengers => new ObservableCollection<object>(PassengerItems.Where(p => p.IsSelected));

        /// <summary>
        /// Yields the SegmentData objects of selected items rather than the SegmentItems, so the
        /// date properties below cast each element back to ExtendedSegment.
        /// </summary>
        public ObservableCollection<object> SelectedSegments => new ObservableCollection<object>(SegmentItems.Where(p=>p.IsSelected).Select(q=>q.SegmentData));

        public DateTime TravelStartDate
        {
            get
            {
                if (SelectedSegments == null)
                {
                    return DateTime.Now;
                }

                try
                {
                    // With no segments selected, FirstOrDefault gives null and the .Segment access
                    // throws, so the catch returns DateTime.Now. An element that is not an
                    // ExtendedSegment ends in the catch as well.
                    return ((ExtendedSegment)SelectedSegments.OrderBy(x => (x as ExtendedSegment).Segment.StartDateTime).FirstOrDefault()).Segment.StartDateTime;

                }
                catch 
                {
                    return DateTime.Now;
                }
            }
        }
        public DateTime TravelEndDate
        {
            get
            {
                if (SelectedSegments == null)
                {
                    return DateTime.Now;
                }

                try
                {
                    // Ordering by end time and taking the last gives the latest end, with the same
                    // DateTime.Now fallback.
                    return ((ExtendedSegment)SelectedSegments.OrderBy(x => (x as ExtendedSegment).Segment.EndDateTime).LastOrDefault()).Segment.EndDateTime;

                }
                catch 
                {
                    return DateTime.Now;
                }
            }
        }

        public double TravelDuration
        {
            get
            {
                var start = TravelStartDate;
                var end = TravelEndDate;
                // Math.Round uses round-half-to-even by default. A start on the 1st at 10:00 and
                // an end on the 4th at 08:00 is 2.92 days, which gives 3, while exactly 2.5 days
                // gives 2.
                return Math.Round((end - start).TotalDays);
            }
        }

        public string Locators
        {
            // Lists the locators in load order, e.g. AAA111-BBB222.
            get => string.Join("-", BookingFiles.Select(p => p.RecordLocator));
        }

        /// <summary>
        /// Distinct drops repeated cards using the card type's own equality; the List is returned
        /// as object.
        /// </summary>
        public static object GetMembershipByPax(PassengerItem pax)
        {
            // Get List of Frequent Flyer Memberships for the Passenger
            return pax.PersonBookingFiles.SelectMany(x => x.FrequentFlyerCards).Distinct().ToList();
        }

        public static object GetSSRsBySegmentSSRType(BookingData bookingData, ExtendedAirSegment segment, string ssrTypes)
        {
            var list = new List<SSRRemarkItem>();

            // Get a list of all SSRs by SSR Type
            var types = ssrTypes.Split(',').ToList();
            // Split entries are not trimmed, so "A, B" leaves " B". The filter keeps selected SSRs
            // tied to exactly this segment's Segment and of a listed Type.
            var ssrs = bookingData.SSRRemarkFields.Where
                                    (x => (x as SSRRemarkItem).BookingFileRemark.Segment == segment.Segment
                                    && x.IsSelected
                                    && types.Contains((x as SSRRemarkItem).Type)).ToList();

            // Siphon out the ones for the selected pax
            foreach (var ssr in ssrs)
            {
                // Passengers come from the shared Instance.BookingData, not from the bookingData
                // argument. Only the SSR's first passenger decides a match. An SSR is added once
                // for each selected passenger item that holds that Person.
                foreach (PassengerItem pax in Instance.BookingData.SelectedPassengers)
                {
                    if (pax.PersonBookingFiles.Contains((ssr as SSRRemarkItem).BookingFileRemark.Passengers[0]))
                    {
                        list.Add(ssr as SSRRemarkItem);
                    }
                }                
            }            
            
            return list;
        }
        public static object GetSSRsBySegmentSSRCode(BookingData bookingData, ExtendedAirSegment segment, string ssrCodes)
        {
            var list = new List<SSRRemarkItem>();

            // Get a list of all SSRs by SSR Code
            var codes = ssrCodes.Split(',').ToList();
            // Same as the type filter above, but matches the remark's Code.
            var ssrs = bookingData.SSRRemarkFields.Where
                                    (x => (x as SSRRemarkItem).BookingFileRemark.Segment == segment.Segment
                                    && x.IsSelected
                                    && codes.Contains((x as SSRRemarkItem).BookingFileRemark.Code)).ToList();

            // Siphon out the ones for the selected pax
            foreach (var ssr in ssrs)
            {
                foreach (PassengerItem pax in Instance.BookingData.SelectedPassengers)
                {
                    if (pax.PersonBookingFiles.Contains((ssr as SSRRemarkItem).BookingFileRemark.Passengers[0]))
                    {
                        list.Add(ssr as SSRRemarkItem);
                    }
                }                
            }

            return list;
        }

        /// <summary>
        /// Checks only the given passenger, so each matching SSR is added at most once.
        /// </summary>
        public static object GetSSRsBySegmentPax(BookingData bookingData, ExtendedAirSegment segment, PassengerItem pax, string ssrTypes)
        {
            var list = new List<SSRRemarkItem>();

            // Get a list of all SSRs by SSR Type
            var types = ssrTypes.Split(',').ToList();
            var ssrs = bookingData.SSRRemarkFields.Where
                                    (x => (x as SSRRemarkItem).BookingFileRemark.Segment == segment.Segment
                                    && x.IsSelected
                                    && types.Contains((x as SSRRemarkItem).Type)).ToList();


            // Siphon out the ones for the given pax
            foreach (var ssr in ssrs)
            {
                if (pax.PersonBookingFiles.Contains((ssr as SSRRemarkItem).BookingFileRemark.Passengers[0]))
                {
                    list.Add(ssr as SSRRemarkItem);
                }
            }

            return list;
        }

        public static object GetAssocRemarksBySegment(BookingData bookingData, ExtendedAirSegment segment)
        {            
            // The result is empty when no selected associated remark has this segment's Segment.
            return bookingData.AssocRemarkFields.Where(x => (x as AssocRemarkItem).Segment == segment.Segment && x.IsSelected).ToList();
        }
    }
}
