/*
 * An expander that shows one air segment and serves as its own data context, so its XAML can bind
 * to the segment and to a header built from it.
 */
using System.Windows.Controls;
using MelraTec.TravelData;

namespace MelraTec.Controls
{
    /// <summary>
    /// Interaction logic for AirSegmentControl.xaml
    /// </summary>
    public partial class AirSegmentControl : Expander
    {
        public ExtendedAirSegment ESegment { get; set; }
        public AirSegmentControl(ExtendedAirSegment segment)
        {
            this.ESegment = segment;
            InitializeComponent();
            // Runs after InitializeComponent, so the bindings defined in the XAML resolve against
            // this control and its ESegment.
            this.DataContext = this;
        }


        public string HeaderContent
        {
            get
            {
                return this.ESegment.ToString();
            }
        }
    }
}
