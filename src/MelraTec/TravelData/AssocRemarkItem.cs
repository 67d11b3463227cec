/*
 * A remark tied to an itinerary segment, shown as a selectable item that reads and writes the
 * underlying remark directly.
 */
using System;
using MelraTec.Models;
using Travelport.TravelData;

namespace MelraTec.TravelData
{
    public class AssocRemarkItem : BookingFileItem
    {
		public BookingFileRemark BookingFileRemark { get; set; }

		// Trip Service enhancment
		public Segment Segment { get; set; }

		public string SegmentNbr
		{
			get
			{
				return this.BookingFileRemark.SegmentNumber.ToString();
			}
		}

		public string RecordLocator
		{
			get
			{
				return this.BookingFile.RecordLocator;
			}
		}

		public override string Text
		{
			get { return this.BookingFileRemark.Text; }
			// Setting the text writes it upper-cased onto the remark itself, so the item keeps no
			// copy of its own.
			set { this.BookingFileRemark.Text = value.ToUpper(); }
		}
	}
}
