using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using iTextSharp.text.pdf;
using Xunit;

namespace MelraTec.Tests
{
    public class ModuleTests
    {
        // The module's view is WPF; its view model is what the view binds and the module calls.
        [Fact]
        public void ETicketReceiptsAreOnePdfPerTicketedPassengerWhileSelected()
        {
            TestBooking.Import();
            var module = new ETickets.ViewModels.ModuleViewModel();
            module.UpdateControl();

            Assert.Equal("Receipt.pdf", module.SelectedTemplate.Name);
            var tickets = module.TicketedItems.Single().PassengerTickets;
            Assert.Equal(new[] { "SMITH/JOHN MR", "JONES/MARY MS" }, tickets.Select(t => t.Passenger.ToString()));
            Assert.Equal(2, tickets[0].TicketedSeats.Count);

            Instance.ClipBoardFileList.Clear();
            Assert.Equal(0, module.ProcessPDFRequest());
            Assert.Empty(Instance.ClipBoardFileList);

            module.IsSelected = true;
            var template = module.SelectedTemplate;
            module.SelectedTemplate = null;
            Assert.Equal(0, module.ProcessPDFRequest());
            module.SelectedTemplate = template;
            Assert.Equal(2, module.ProcessPDFRequest());
            var files = Instance.ClipBoardFileList.Cast<string>().ToList();
            Instance.ClipBoardFileList.Clear();
            try
            {
                Assert.Equal(new[] { "ABC123-SMITH-JOHN MR.pdf", "ABC123-JONES-MARY MS.pdf" }, files.Select(Path.GetFileName));
                // A receipt's file is released once made, so it can be made again or sent on.
                File.Open(files[0], FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
                string smith = Encoding.ASCII.GetString(new PdfReader(files[0]).GetPageContent(1));
                Assert.Contains("Ticket 1252345678901C1", smith);
                Assert.Contains("Ticket 0012345678903C2", smith);
                Assert.DoesNotContain("1252345678902C1", smith);

                // A template whose instruction file is missing is reported, and no receipt is opened.
                new ETickets.Models.ETicketFactory().GeneratePDF(Path.Combine(TestBooking.BinDir, "Missing.pdf"), tickets[0]);
            }
            finally
            {
                files.ForEach(File.Delete);
            }
        }

        // The marine letter's PDF goes to the WPF clipboard; Fill Data is the logic beneath the view.
        [Fact]
        public void MarineLetterIsFilledFromTheBookingAndTheViewIsTold()
        {
            TestBooking.Import();
            var letter = new MarineLetter.ViewModels.ModuleViewModel(new MarineLetter.ModuleSession());
            var changed = new List<string>();
            letter.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            letter.FillDataButton.Execute(null);

            Assert.Equal("Letter.pdf", letter.Template.Name);
            Assert.Equal("SMITH/JOHN MR", letter.PaxName);
            Assert.Equal("CHIEF ENGINEER", letter.JobTitle);
            Assert.Equal("SEA STAR", letter.Vessel);
            Assert.Equal("Fri 5 Mar 2027", letter.DateOfTravel);
            Assert.Equal("LHR,JFK,LAX", letter.Route);
            Assert.Equal("LAX", letter.Destination);
            Assert.Equal(new[] { "PaxName", "DateOfTravel", "JobTitle", "Vessel", "Route", "Destination" }, changed);
        }
    }
}
