using System;
using Travelport.TravelData;

namespace MelraTec.TravelData
{
    public class ExtendedAirSegmentLeg
	{
		public AirSegmentLeg Leg { get; set; }
		public TimeSpan LegDuration { get { return this.Leg.FlightDuration; } }

		public AirSegmentLeg NextLeg { get; set; }  // Needed by PDF content
		/// <summary>
		/// Time from this leg's arrival (departure plus flight time) to the next leg's departure,
		/// zero on the last leg; for example, 09:00 plus 2:00 flying to 13:30 gives 2:30.
		/// </summary>
		public TimeSpan GroundDuration
		{
			get
			{
				if (NextLeg == null)
					return TimeSpan.Zero;
				return this.NextLeg.DepartureDate - this.Leg.DepartureDate - this.Leg.FlightDuration;
			}
		}

	}
}
