/*
 * Exposes the shared booking's passenger list and a count label for binding, keeping the list in
 * Instance.BookingData so every reader sees the same collection.
 */
namespace MelraTec.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Travelport.MvvmHelper.ViewModels;

    using MelraTec.Entities.Models;

    public class PassengersViewModel : ViewModelBase
    {
        public ObservableCollection<PassengerItem> PassengerList
        {
            get
            {
                return Instance.BookingData.PassengerItems;
            }

            set
            {
                Instance.BookingData.PassengerItems = value;
                OnPropertyChanged("PassengerLabel");
            }
        }

        public string PassengerLabel
        {
            get
            {
                if ((Instance.BookingData != null)
                    && (Instance.BookingData.PassengerItems != null))
                {
                    // Shows selected over total: 2 selected of 5 passengers gives "Passengers
                    // (2/5)". The label is empty when the booking data or the passenger list is
                    // missing.
                    int passengerCount = Instance.BookingData.PassengerItems.Count;
                    return string.Format(
                        "Passengers ({0}/{1})",
                        Instance.BookingData.SelectedPassengers.Count,
                        passengerCount);
                }

                return string.Empty;
            }
        }

        public void UpdateItems()
        {
            OnPropertyChanged("PassengerList");
            OnPropertyChanged("PassengerLabel");
        }

        public void AddItem(PassengerItem item)
        {
            // The collection reports its own add, but the label needs its own change notice.
            this.PassengerList.Add(item);
            OnPropertyChanged("PassengerLabel");
        }
    }
}
