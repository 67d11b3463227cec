/*
 * Represents one passenger in the passenger list, merging the Person records with the same name
 * across booking files. Selection defaults to true. Changing the selection or replacing
 * BookingFiles notifies the bound UI and asks the passengers view model to refresh.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Travelport.MvvmHelper.ViewModels;
using Travelport.TravelData;
using MelraTec.ViewModels;

namespace MelraTec.Entities.Models
{
    public class PassengerItem : ViewModelBase
    {
        private MainWindowViewModel ViewModel { get; set; }

        public bool IsSelected
        {
            get => _IsSelected;
            set
            {
                _IsSelected = value;                
                // An empty property name signals that every property changed. The refresh below
                // needs ViewModel, which the constructor sets before any object initializer runs.
                OnPropertyChanged(string.Empty);
                ViewModel.PassengersViewModel.UpdateItems();
                
            }
        }

        public ObservableCollection<Person> PersonBookingFiles { get; set; } = new ObservableCollection<Person>();

        private ObservableCollection<BookingFile> _BookingFiles { get; set; } = new ObservableCollection<BookingFile>();
        
        public string FirstName
        {
            get;
            set;
        }
        public string LastName
        {
            get;
            set;
        }

        public ObservableCollection<BookingFile> BookingFiles
        {
            get => _BookingFiles;

            set
            {
                _BookingFiles = value;
                // Only replacing the collection raises this; adding to the existing collection
                // does not.
                OnPropertyChanged(nameof(Content));
                ViewModel.PassengersViewModel.UpdateItems();
            }
        }
        public string BookingFileLocators => string.Join(",", BookingFiles.Select(p => p.RecordLocator));        
        /// <summary>
        /// Produces, for example, "Smith/Ann - AAA111,BBB222".
        /// </summary>
        public string Content => $"{LastName}/{FirstName} - {BookingFileLocators}";
        private bool _IsSelected { get; set; } = true;


        public PassengerItem(MainWindowViewModel vm)
        {
            ViewModel = vm;
        }
    }
}
