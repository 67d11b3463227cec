/*
 * Wraps one air segment of a booking file with flown-carrier details, legs, seats and special
 * service requests. The constructor applies per-segment remarks to the carrier fields. A remark
 * starting "FCC/" overrides the carrier code, and one starting "FCN/" overrides the carrier name.
 * Seats and SSRs are computed anew on each read from the booking file, filtered to this segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Travelport.TravelData;
using MelraTec.Entities.Models;
using MelraTec.Services;

namespace MelraTec.TravelData
{
    public class ExtendedAirSegment : ExtendedSegment
	{
		public string VendorLocator { get; set; }

		public TimeSpan FlightDuration
		{
			get
			{
				// Sums the flight time of every leg; if the segment is not an air segment or has
				// no legs, the exception is swallowed and the sum so far, possibly zero, is
				// returned.
				TimeSpan flightDuration = new TimeSpan();
				try
				{
					foreach (AirSegmentLeg leg in (Segment as AirSegment).Legs)
					{
						flightDuration = flightDuration.Add(leg.FlightDuration);
					}
				}
				catch
				{ }
				return flightDuration;
			}
		}

		public string Baggage { get; set; }

		public AirSegmentLeg FirstLeg
		{
			get
			{
				// Null legs give an empty leg object, while an empty leg list gives null.
				if ((Segment as AirSegment).Legs == null)
					return new AirSegmentLeg();

				return (Segment as AirSegment).Legs.FirstOrDefault();
			}
		}
		public AirSegmentLeg LastLeg
		{
			get
			{
				if ((Segment as AirSegment).Legs == null)
					return new AirSegmentLeg();
				return (Segment as AirSegment).Legs.LastOrDefault();
			}
		}

		public bool CarrierCodeOverride { get; set; }

		public string FlownCarrierCode { get; set; }

		public string FlownCarrierName { get; set; }

		public string FlownFlightNumber { get; set; }

		public List<SeatAllocation> Seats //Chg 4/2/2022
		{
			get
			{
				List<SeatAllocation> seatAllocations = new List<SeatAllocation>();

                List<SeatAllocation> bfSeatAllocations = new List<SeatAllocation>();

                // Only seat allocations on this exact segment are kept before passengers are
                // checked.
                bfSeatAllocations.AddRange(BookingFile.SeatAllocations.Where(x => x.Segment == (Segment as AirSegment)).ToList());

                foreach (SeatAllocation seatAllocation in bfSeatAllocations)
                {
                    // A seat is added once for each selected passenger whose booking-file persons
                    // include the seat's passenger.
                    foreach (object passenger in Instance.BookingData.SelectedPassengers)
                    {
                        if ((passenger as PassengerItem).PersonBookingFiles.Contains(seatAllocation.Passenger))
                        {
                            seatAllocations.Add(seatAllocation);
                        }
                    }
                }
                return seatAllocations;
			}
		}

		public List<BookingFileProgrammaticSsr> SSRs
		{
			get
			{
				// Filters the booking file's programmatic SSRs to those on this segment.
				return BookingFile.ProgrammaticSsrs.Where(x => x.Segment == (Segment as AirSegment)).ToList();
			}
		}

		public List<BookingFileProgrammaticSsr> TicketingSSRs
		{
			get	{ return BookingFile.ProgrammaticSsrs.Where(x => x.Segment == (Segment as AirSegment)).ToList(); }
		}


		public string FlownClass { get; set; }

		/// <summary>
		/// Starts empty; the constructor does not fill it.
		/// </summary>
		public List<ExtendedAirSegmentLeg> Legs { get; set; } = new List<ExtendedAirSegmentLeg>();

		public ExtendedAirSegment(Segment segment, BookingFile bookingFile)
		{
			// BookingFile and Segment are set first because every override step below reads them.
			BookingFile = bookingFile;
			Segment = segment;

			FlownFlightNumber = (segment as AirSegment).FlightNumber.ToString();

			ClassResolverService crs = new ClassResolverService();

			FlownClass = crs.GetClass(segment as AirSegment);

			// Check for flown carrier code overrides
			AirVendor flownVendorCodeOverride = null;

			try
			{

				// Remarks of the form FCC/<code> on this segment override the carrier code; the
				// last match wins.
				foreach (BookingFileRemark bfr in BookingFile.ItineraryRemarks)
				{
					// For example, "FCC/XY" gives code XY; a remark with nothing after the slash
					// throws, and the catch then stops the scan, keeping any earlier match.
					if (bfr.SegmentNumber == Segment.SegmentNumber && bfr.Text.StartsWith("FCC/"))
					{
						flownVendorCodeOverride = new AirVendor(bfr.Text.Split(new char[] { '/' })[1]);

						CarrierCodeOverride = true;
					}

				}
			}
			catch
			{ }

			// Without an override, the flown code is the booked carrier's code.
			if (flownVendorCodeOverride != null)
				FlownCarrierCode = flownVendorCodeOverride.Code;
			else
				FlownCarrierCode = (Segment as AirSegment).Carrier.Code;

			// The name found here is replaced by the assignment below it, and both by an FCN remark.
			if (CarrierCodeOverride)
			{
				AirVendor carrierVendor = new AirVendor(FlownCarrierCode);
				FlownCarrierName = carrierVendor.Name;
			}

			// The flown carrier name comes from the override vendor or the booked carrier, unless
			// an FCN remark below names it.
			if (flownVendorCodeOverride != null)
				FlownCarrierName = flownVendorCodeOverride.Name;
			else

				FlownCarrierName = (Segment as AirSegment).Carrier.Name;

			// Check for flown carrier name overrides
			try
			{

				foreach (BookingFileRemark bfr in BookingFile.ItineraryRemarks)
				{
					if (bfr.SegmentNumber == Segment.SegmentNumber && bfr.Text.StartsWith("FCN/"))
					{
						string[] text = bfr.Text.Split(new char[] { '/' });
						// Only the text between the first and second slash is used, so "FCN/A/B"
						// gives "A"; the last matching remark wins.
						FlownCarrierName = text[1];// remove front of '/`character
					}
				}
			}
			catch
			{ }

		}
	}
}
