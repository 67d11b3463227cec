/*
 * An observable list of booking files whose text form is their record locators joined by commas,
 * for example "AAA111,BBB222".
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using Travelport.TravelData;

namespace MelraTec.Models
{
    public class RecordLocatorCollection : ObservableCollection<BookingFile>
    {
		public override string ToString()
		{
			return string.Join(",", this.Select(p => p.RecordLocator));
		}
	}
}
