/*
 * Exposes the shared booking's segment list and a count label for binding, keeping the list in
 * Instance.BookingData.
 */
namespace MelraTec.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Travelport.MvvmHelper.ViewModels;
    using Travelport.Smartpoint.Common;

    using MelraTec.Entities.Models;

    public class SegmentViewModel : ViewModelBase
    {
        public string SegmentLabel
        {
            get
            {
                if ((Instance.BookingData != null) &&
                    (Instance.BookingData.SegmentItems != null))
                {
                    // Shows selected over total: 1 selected of 3 segments gives "Segments (1/3)".
                    int sgmtCount = Instance.BookingData.SegmentItems.Count;
                    return string.Format(
                        "Segments ({0}/{1})",
                        Instance.BookingData.SelectedSegments.Count,
                        sgmtCount);
                }

                return string.Empty;
            }
        }

        public ObservableCollection<SegmentItem> SegmentList
        {
            get
            {
                // Creates and stores an empty list on the first read, so AddSegmentItem never adds
                // to null.
                return Instance.BookingData.SegmentItems
                       ?? (Instance.BookingData.SegmentItems =
                               new ObservableCollection<SegmentItem>());
            }

            set
            {
                Instance.BookingData.SegmentItems = value;
                OnPropertyChanged("SegmentLabel");
            }
        }

        public void UpdateItems()
        {
            OnPropertyChanged("SegmentList");
            OnPropertyChanged("SegmentLabel");
        }

        public void AddSegmentItem(object item)
        {
            // Wraps the raw segment data in a SegmentItem tied to the main window's view model;
            // the as cast gives null if the window's DataContext is some other type.
            this.SegmentList.Add(
                new SegmentItem(Instance.MainWindow.DataContext as MainWindowViewModel)
                    { SegmentData = item });
        }
    }
}
