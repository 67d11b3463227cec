/*
 * Groups one booking file with those of its passengers who hold selected tickets. The list starts
 * empty, so callers can add without checking for null.
 */
using System.Collections.Generic;
using Travelport.TravelData;

namespace MelraTec.ETickets.Models
{
    public class BookingFileSegments
    {
        public BookingFile BookingFile { get; set; }
        public List<PassengerTickets> PassengerTickets { get; set; }

        public BookingFileSegments()
        {
            PassengerTickets = new List<PassengerTickets>();
        }
    }
}
