/*
 * Wraps one segment for the segment list, with a selection flag that defaults to true and
 * refreshes the segment view model when set. SegmentData must be an ExtendedSegment, and an
 * ExtendedAirSegment for air segments.
 */
using System.Windows.Controls;
using MelraTec.Controls;
using MelraTec.TravelData;
using MelraTec.ViewModels;

namespace MelraTec.Entities.Models
{
    public class SegmentItem
    {
        private MainWindowViewModel ViewModel { get; set; }

        private bool isSelected = true;
        public override string ToString() => SegmentData.ToString();

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                ViewModel.SegmentViewModel.UpdateItems();
            }
        }

        public object Content
        {
            get
            {
                // Builds a new control on every read. A non-air segment shows its text with the
                // SegmentType appended directly after it.
                if ((SegmentData as ExtendedSegment).Segment.SegmentType == Travelport.TravelData.SegmentType.Air)
                {
                    return new AirSegmentControl(SegmentData as ExtendedAirSegment);    
                }
                else
                {
                    return new TextBlock {Text = SegmentData.ToString() + (SegmentData as ExtendedSegment).SegmentType};
                }
            }
        }

        public object SegmentData { get; set; }

        public SegmentItem(MainWindowViewModel vm)
        {
            ViewModel = vm;
        }
    }
}
