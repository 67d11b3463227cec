/*
 * Loads one booking file into the shared Instance.BookingData. Passengers are merged by name into
 * PassengerItems. Itinerary remarks, general remarks and programmatic SSRs become selectable
 * remark items. Segments are wrapped and passed to the segment view model. A file whose record
 * locator is already loaded is ignored. The current file is kept in a field so that
 * ProcessAirSegment can resolve vendor locators against it.
 */
using System.Linq;
using Travelport.Smartpoint.Common;
using Travelport.TravelData;
using Travelport.TravelData.Factory;
using Travelport.Smartpoint.Helpers.UI;
using MelraTec.Entities.Models;
using MelraTec.Helpers;
using MelraTec.Models;
using MelraTec.TravelData;
using MelraTec.ViewModels;

namespace MelraTec.Services
{
    public class BookingFileReader
    {
        private VendorLocatorResolverService ResolverService { get; set; }

        private BookingFile BookingFile { get; set; }

        public BookingFileReader()
        {
            ResolverService = new VendorLocatorResolverService();
       }

        public void Process(BookingFile bf)
        {
            // This is set before the duplicate check, so it holds bf even when bf is skipped.
            BookingFile = bf;

            if (Instance.BookingData.BookingFiles.Any(x => x.RecordLocator == bf.RecordLocator))
            {
                return;
            }

            var vm = Instance.MainWindow.DataContext as MainWindowViewModel;

            Instance.BookingData.BookingFiles.Add(bf);

            // Populate the Passenger Items
            foreach (Person p in bf.Passengers)
            {
                // Names must match exactly and case-sensitively. A match only gains this Person
                // and booking file, so one passenger item can span several files.
                var dupPerson = IsDuplicatePerson(p);
                if (dupPerson != null)
                {
                    dupPerson.PersonBookingFiles.Add(p);
                    dupPerson.BookingFiles.Add(bf);
                    continue;
                }
                
                // Setting IsSelected here runs its setter, which refreshes the passengers view
                // model.
                var newPerson = new PassengerItem(vm) { FirstName = p.FirstName, LastName = p.LastName, IsSelected = true };

                newPerson.PersonBookingFiles.Add(p);
                newPerson.BookingFiles.Add(bf);
                Instance.BookingData.PassengerItems.Add(newPerson);                
            }

            // Set Remark Data
            foreach (var remark in bf.ItineraryRemarks)
            {
                // Remarks without a segment number are unassociated. The others are tied to the
                // segment with that number, or to null if no segment in this file has it. The
                // initial selection comes from the Options section and is true when unset.
                if (remark.SegmentNumber== null)
                {
                    Instance.BookingData.UnAssocRemarkFields.Add(new UnAssocRemarkItem { BookingFileRemark = remark, BookingFile = bf, InstanceVM = vm.UnAssocRemarkViewModel , IsSelected = Instance.ConfigFileService.GetConfigItem("Options", "UnassocRemarkDefault", true   )});
                    continue;
                }

                Segment segment = bf.Segments.FirstOrDefault(x => x.SegmentNumber == remark.SegmentNumber);
                Instance.BookingData.AssocRemarkFields.Add(new AssocRemarkItem { BookingFileRemark = remark, BookingFile = bf, Segment = segment, InstanceVM = vm.AssocRemarkViewModel, IsSelected = Instance.ConfigFileService.GetConfigItem("Options", "AssocRemarkDefault", true) });
            }

            foreach (var remark in bf.Remarks)
            {
                Instance.BookingData.GeneralRemarkFields.Add(new GeneralRemarkItem { BookingFileRemark = remark, BookingFile = bf, InstanceVM = vm.GeneralRemarkViewModel, IsSelected = Instance.ConfigFileService.GetConfigItem("Options", "GeneralRemarkDefault", true) });

            }

            var ssrService = new BookingFileProgrammaticSsrService();
            foreach (var ssr in bf.ProgrammaticSsrs)
            {
                var item = new SSRRemarkItem { BookingFileRemark = ssr, BookingFile = bf, InstanceVM = vm.SSRRemarkViewModel, IsSelected = Instance.ConfigFileService.GetConfigItem("Options", "SSRRemarkDefault", true) };
                // GetData fills the item from its SSR before it joins the shared list.
                ssrService.GetData(item);
                Instance.BookingData.SSRRemarkFields.Add(item);
            }

            // These refresh once, after all remarks are in, and before any segment is added.
            vm.AssocRemarkViewModel.UpdateItems();
            vm.UnAssocRemarkViewModel.UpdateItems();
            vm.GeneralRemarkViewModel.UpdateItems();
            vm.SSRRemarkViewModel.UpdateItems();

            

            // Process the Segments
            foreach (Segment segment in bf.Segments)
            {
                // Open segments are skipped and appear in no segment list.
                if (segment.SegmentType == SegmentType.OpenSegment ||
                    segment.SegmentType == SegmentType.OpenSegment2)
                {
                    continue;
                }

                if (segment.SegmentType == SegmentType.Air)
                {
                    ProcessAirSegment(segment);
                    continue;
                }

                if (segment.SegmentType == SegmentType.Hotel)
                {
                    var hotelSeg = new ExtendedHotelSegment { Segment = segment, BookingFile = bf };
                    // Hotel segments are enriched by HotelHelper. Any other non-air type is listed
                    // as a plain ExtendedSegment.
                    HotelHelper.GetHotelData(hotelSeg);
                    vm.SegmentViewModel.AddSegmentItem(hotelSeg);
                    continue;
                }
                vm.SegmentViewModel.AddSegmentItem(new ExtendedSegment { Segment = segment, BookingFile = bf });
            }
        }

        private PassengerItem IsDuplicatePerson(Person person)
        {
            // Returns the first item with the same first and last name, or null.
            return Instance.BookingData.PassengerItems.FirstOrDefault(p => p.LastName == person.LastName && p.FirstName == person.FirstName);
        }

        private void ProcessAirSegment(Segment segment)
        {
            ((CommunicationFactory)UIHelper.Instance.CurrentTEControl.Connection.CommunicationFactory).SetSegmentDetails((AirSegment)segment);
            
            var exSegment = new ExtendedAirSegment(segment, BookingFile);

            // Relies on the BookingFile field set by Process.
            exSegment.VendorLocator = ResolverService.GetLocator(BookingFile, (exSegment.Segment as AirSegment).Carrier);

            var legs = ((AirSegment)segment).Legs;

            // Links each leg to the next one. With three legs, leg 0 points to leg 1, leg 1 to leg
            // 2, and leg 2 gets no NextLeg.
            for (int i = 0; i < legs.Count; i++)             
            {
                var newLeg = new ExtendedAirSegmentLeg { Leg = legs[i]};
                if (i < legs.Count-1)
                {
                    newLeg.NextLeg = legs[i + 1];
                }
                exSegment.Legs.Add(newLeg);
            }            
            (Instance.MainWindow.DataContext as MainWindowViewModel).SegmentViewModel.AddSegmentItem(exSegment);
        }       
    }
}
