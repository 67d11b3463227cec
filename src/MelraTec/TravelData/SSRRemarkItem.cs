/*
 * A programmatic special service request shown as a selectable item. Its display text combines the
 * item's own text with the request's free text, and it lists the segment number, passenger numbers
 * and passenger names taken from the request.
 */
using System;
using System.Linq;
using Travelport.TravelData;

namespace MelraTec.TravelData
{
    public class SSRRemarkItem : BookingFileItem
    {
		public BookingFileProgrammaticSsr BookingFileRemark { get; set; }
		public string Type { get; set; }
		public string Request
		{
			get
			{
				if(!string.IsNullOrEmpty(BookingFileRemark.Text))
                {
					// For example, item text "WCHR" and request text "NEEDS HELP" give "WCHR -
					// NEEDS HELP".
					return Text + " - " + BookingFileRemark.Text;
				}
                else
                {
					return Text;
                }
			}
		}
		public string Description
		{
			get
			{
                if (!string.IsNullOrEmpty(BookingFileRemark.Text))
                {
                    return BookingFileRemark.Text;
                }

                else
                {
                    // An empty request text is reported as null rather than as an empty string.
                    return null;
                }
            }
            set
            {

				// Unlike the remark items, this stores the value as given, without changing its
				// case.
				BookingFileRemark.Text = value;
				OnPropertyChanged("Description");
                
            }
		}

		public int SegmentNumber
		{
			get
			{
				return BookingFileRemark.Segment.SegmentNumber;
			}
		}
		public string PassengerNbrs
		{
			get
			{
				// Lists the request's passenger numbers separated by commas, for example "1,2".
				return string.Join(",", BookingFileRemark.Passengers.Select(x => x.PassengerNumber.ToString()).ToList());
			}
		}

		public string PassengerNames
		{
			get
			{
				// Uses each person's own text form, separated by commas.
				return string.Join<Person>(",", BookingFileRemark.Passengers.ToList());
			}
		}

		public string RecordLocator
		{
			get
			{
				return this.BookingFile.RecordLocator;
			}
		}
	}
}
