/*
 * A remark not tied to a segment, shown as a selectable item, whose text is stored upper-cased on
 * the remark itself.
 */
using System;
using MelraTec.Models;
using Travelport.TravelData;

namespace MelraTec.TravelData
{
    public class UnAssocRemarkItem : BookingFileItem
    {
		public BookingFileRemark BookingFileRemark { get; set; }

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
			// Writes through to the remark, so the item and the remark always hold the same text.
			set { this.BookingFileRemark.Text = value.ToUpper(); }
		}
	}
}
