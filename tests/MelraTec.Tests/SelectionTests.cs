/*
 * Checks that a remark list's select-all box is true, false or null (mixed) as its items are
 * selected, and that its labels show how many items are selected out of how many in all. Changes
 * are observed through PropertyChanged, as a bound view would see them. Passenger and segment
 * labels are checked the same way.
 */
using System.Linq;
using MelraTec.ViewModels;
using Xunit;

namespace MelraTec.Tests
{
    public class SelectionTests
    {
        [Fact]
        public void RemarkListSelectionIsTriStateAndTheLabelCountsTheSelected()
        {
            var remarks = TestBooking.Import().AssocRemarkViewModel;
            // All three associated remarks start selected, so the box is true and the label reads
            // 3/3.
            Assert.True(remarks.Selection);
            Assert.Equal("Associated Remarks (3/3)", remarks.Label);

            // What a bound view reads when the list view model says its count and select-all box changed.
            string label = null;
            bool? selection = true;
            remarks.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "Label") label = remarks.Label;
                if (e.PropertyName == "Selection") selection = remarks.Selection;
            };
            // Deselecting one item makes the selection mixed, so the box goes null and the label
            // reads 2/3.
            remarks.List[0].IsSelected = false;
            Assert.Null(selection);
            Assert.Equal("Associated Remarks (2/3)", label);

            // Setting null is not kept; it deselects every item and reads back false.
            remarks.Selection = null;
            Assert.False(remarks.Selection);
            Assert.Equal("Associated Remarks (0/3)", remarks.Label);

            remarks.Selection = true;
            Assert.True(remarks.List.All(r => r.IsSelected));

            // An empty list reads false. A view model with no InstanceData at all still labels 0/0
            // without throwing.
            var empty = new BookingFileItemViewModel { LabelType = "SSR Remarks", InstanceData = new System.Collections.ObjectModel.ObservableCollection<TravelData.BookingFileItem>() };
            Assert.False(empty.Selection);
            Assert.Equal("SSR Remarks (0/0)", new BookingFileItemViewModel { LabelType = "SSR Remarks" }.Label);
        }

        [Fact]
        public void PassengerAndSegmentLabelsCountTheSelected()
        {
            var vm = TestBooking.Import();
            // Labels read the name, then selected/total: 1 of 2 passengers and 2 of 3 segments.
            Instance.BookingData.PassengerItems[1].IsSelected = false;
            Instance.BookingData.SegmentItems[2].IsSelected = false;

            Assert.Equal("Passengers (1/2)", vm.PassengersViewModel.PassengerLabel);
            Assert.Equal("Segments (2/3)", vm.SegmentViewModel.SegmentLabel);
        }
    }
}
