using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Travelport.Smartpoint.Helpers.UI;
using Travelport.TravelData;
using Travelport.TravelData.Factory;
using MelraTec.Entities.Models;
using MelraTec.Models;
using MelraTec.TravelData;

namespace MelraTec.Helpers
{
	public static class HotelHelper
	{

		/// <summary>
		/// Fills the name, address, phone, cancellation policy and room type from host hotel
		/// descriptions; the segment must be a HotelSegment.
		/// </summary>
		public static void GetHotelData(ExtendedHotelSegment esegment)
		{
			// The connection factory must be a GalileoDesktopFactory, or gdf is null and the calls
			// below throw.
			GalileoDesktopFactory gdf = UIHelper.Instance.CurrentTEControl.Connection.CommunicationFactory as GalileoDesktopFactory;

			HotelSegment hs = esegment.Segment as HotelSegment;

			HotelProperty prop = new HotelProperty(hs.PropertyNumber, hs.StartDateTime, hs.EndDateTime);

			// Gets information that we will need later on
			gdf.GetHotelDescriptionCategories(prop);

			try	
			{
				esegment.HotelName = prop.LongName;
				esegment.HotelPhoneNumber = prop.PhoneNumber;

				// chg 1/3/18 if address not in HDA then dig it out of HDG

				if (string.IsNullOrEmpty(prop.Address))
				{
                    List<string> tempList = new List<string>();
                    // chg 31/3/18 addresslines not always delimited
                    foreach (string s in prop.AddressLines)
                    {
                        // Lines may hold several parts split by '@'; empty parts are dropped.
                        string[] alines = s.Split('@');
                        foreach (string temp in alines)
                        {
                            if (!string.IsNullOrEmpty(temp))
                                tempList.Add(temp);
                        }
                    }
                    esegment.HotelAddressLines = tempList;

                }
                else
				{
                    esegment.HotelAddressLines = prop.Address.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList();
                }
            }
            catch
			{
				//chg 4/5/18 prop.AddressLines is sometimes empty
				esegment.HotelAddressLines = prop.Address?.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList() ?? new List<string>();
			}




			// RC is cancellation, HDG is description. Both are needed since they are 
			// what is used when they call for a facility reservation
			ReadOnlyCollection<Travelport.TravelData.Description> cancellationDescription = gdf.GetHotelDescription(hs.PropertyNumber, hs.StartDateTime, "CANC");

			ReadOnlyCollection<Travelport.TravelData.Description> roomDescription = gdf.GetHotelDescription(hs.PropertyNumber, hs.StartDateTime, "ROOM");

			List<RoomType> roomTypeList = new List<RoomType>();

			List<string> roomFullDescription = new List<string>();

			// combine cancellation description with rooms
			esegment.CancellationPolicy = new List<string>();
			if (cancellationDescription != null)
			{
				foreach (Travelport.TravelData.Description item in cancellationDescription)
				{
					esegment.CancellationPolicy.AddRange(item.Lines);
				}
			}


			if (roomDescription != null)
			{
				foreach (Travelport.TravelData.Description item in roomDescription)
				{
					roomFullDescription.AddRange(item.Lines);
				}
			}


			bool newRoom = false;

			RoomType currRoomType = null;

			try
			{
				// Room lines come in blocks: a header "<description> <3-letter code>", then detail
				// lines, then a "." line before the next header.
				foreach (string item in roomFullDescription)
				{
					string currLine = item.TrimEnd();

					if (!newRoom)
					{
						// A line too short to hold a description and a code, such as a blank one, is no header.
						if (currLine.Length < 4)
							continue;

						// Add a new room type and start capturing detail
						if (currRoomType != null)
						{
							roomTypeList.Add(currRoomType);
						}

						// search has format <room description> <room code>
						// Room Code is delimited by space
						currRoomType = new RoomType()
						{
							Code = currLine.Substring(currLine.Length - 3, 3),
							Description = currLine.Substring(0, currLine.Length - 4),
							Details = new List<string>()
						};


						newRoom = true;
					}

					//empty line in Description signals start of new room type
					else if (currLine.Equals("."))
					{
						newRoom = false;
					}
					else
					{
						currRoomType.Details.Add(currLine);
					}
				}
			}
			catch { }

			// Add last room
			if (currRoomType != null)
			{
				roomTypeList.Add(currRoomType);
			}

			// Hotel description with room type attached to property HC segment
			RoomType roomType = new RoomType() { Code	= (esegment.Segment as HotelSegment).OptionalData.Where(x => x.Code == "BT").FirstOrDefault()?.Description };

			try
			{

				if (roomTypeList.Any(x => x.Code == roomType.Code))
				{
					// RI Remark will be added when booking file is built
					roomType = roomTypeList.Where(x => x.Code == roomType.Code).FirstOrDefault();
				}
				else
				{
					// With no matching block, the code itself stands in as the description.
					roomType.Description = roomType.Code;
				}
			}
			catch
			{
                // Add room code as Descriptions if Description lookup failed
                roomType.Description = roomType.Code;
            }

            esegment.RoomType = roomType;
        }
	}
}
