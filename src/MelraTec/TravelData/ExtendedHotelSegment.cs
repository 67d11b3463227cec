using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Travelport.TravelData;
using MelraTec.Models;

namespace MelraTec.TravelData
{
    /// <summary>
    /// Hotel segment with name, address, phone, room type and cancellation lines, filled by
    /// HotelHelper.
    /// </summary>
    public class ExtendedHotelSegment : ExtendedSegment
	{

		public string HotelName { get; set; }

		public string HotelAddressHtml
		{
			get
			{
				// Address lines joined for HTML output, for example "1 Main St<br />Paris".
				return string.Join("<br />", this.HotelAddressLines);
			}
		}
		public string HotelAddressTxt
		{
			get
			{
				return string.Join(Environment.NewLine, this.HotelAddressLines);
			}
		}

		public List<string> HotelAddressLines { get; set; }

        public string HotelPhoneNumber { get; set; }

		public override string ToString()
        {
            return string.Format("{0} - {1}", this.HotelName, this.BookingFile.RecordLocator);
        }

		RoomType roomType;

        // use RI assoc line to build room type
        public RoomType RoomType
		{
            get
            {
				// Matching remark group 1 is added to Details once, however often this is read; a
				// null roomType is swallowed by the catch.
				try
				{
					// The regex comes from the Options section; group 1 must capture the text to
					// keep.
					string riRegex = Instance.ConfigFileService.GetConfigItem("Options", "RoomRIDescRegex", string.Empty);

					//'32ILI/, ',  PERFORM REGEX TO REMOVE FIRST PORTION OF MESSAGE SO THAT RI REMARK CAN BE MATCHED TO APPROPRIATE ROOM CODE. ADD NEW REGEX TO INIT.TXT
					if (!string.IsNullOrEmpty(riRegex))
					{
						var remark = BookingFile.ItineraryRemarks.Where(x => x.SegmentNumber == Segment.SegmentNumber);

						if (remark != null)
						{
                            foreach (var r in remark)
                            {
								Match m = Regex.Match(r.Text, riRegex);
                                if (m.Success && !this.roomType.Details.Contains(m.Groups[1].Value))
                                {
									this.roomType.Details.Add(m.Groups[1].Value);
                                }
                            }
                        }

                    }
				
				}
				catch
				{ }

				return roomType;
            }
            set
			{
				this.roomType = value;
			}
		}

		public List<string> CancellationPolicy { get; set; }
	}
}
