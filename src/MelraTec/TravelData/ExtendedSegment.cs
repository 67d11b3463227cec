/*
 * Pairs a segment with the booking file it belongs to and gives text forms for display and type
 * checks. ToString reads as "segment - record locator".
 */
using MelraTec.Entities.Models;
using Travelport.TravelData;

namespace MelraTec.TravelData
{
    public class ExtendedSegment
    {
        public Segment Segment { get; set; }

        public BookingFile BookingFile { get; set; }

        public override string ToString()
        {
            return string.Format("{0} - {1}", this.Segment.ToString(), this.BookingFile.RecordLocator);
        }

        public string ExtendedType
        {
            get
            {
                // Gives the full runtime type name, so subclasses report their own type.
                return this.GetType().ToString();
            }
        }

        public string SegmentType
        {
            get
            {
                // Gives the name of the wrapped segment's type value.
                return this.Segment.SegmentType.ToString();
            }
        }
    }
}
