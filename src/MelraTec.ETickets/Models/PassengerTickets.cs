/*
 * Holds one passenger's ticketed segments within one booking file. AreTicketsSelected is true when
 * any seat detail is selected and false for an empty list. It decides whether the passenger is
 * kept and printed.
 */
using System.Collections.Generic;
using System.Linq;
using Travelport.TravelData;

namespace MelraTec.ETickets.Models
{
    public class PassengerTickets
    {
        public BookingFile BookingFile { get; set; }
        public Person Passenger { get; set; }
        public List<TicketedSeatDetail> TicketedSeats { get; set; }

        public bool AreTicketsSelected
        {
            get { return TicketedSeats.Any(x => x.IsSelected); }
        }
        public PassengerTickets()
        {
            TicketedSeats = new List<TicketedSeatDetail>();
        }
    }
}
