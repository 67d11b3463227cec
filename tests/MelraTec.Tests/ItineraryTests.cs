/*
 * Renders the itinerary templates from the Templates folder beside the assembly against the
 * imported booking and checks that only selected passengers and segments appear. The tests also
 * build the PDF itinerary through PdfContentEngine into the Pdf folder and check that the PDF page
 * event stamps one shared template object on every page. The last test checks how templates are
 * listed per format, including a shared folder, and which one is picked as the default.
 */
using System.IO;
using System.Linq;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using MelraTec.Entities.Models;
using MelraTec.Helpers;
using MelraTec.Models;
using MelraTec.Models.Pdf;
using MelraTec.Modules;
using Xunit;

namespace MelraTec.Tests
{
    public class ItineraryTests
    {
        /// <summary>
        /// Templates ship next to the assembly, so this path resolves the same way under any test
        /// runner.
        /// </summary>
        private static string TemplatesDir => Path.Combine(TestBooking.BinDir, "Templates");

        // GenerateHTML and GenerateTEXT put the result on the WPF clipboard; this renders as they do.
        [Theory]
        [InlineData("Itinerary.html")]
        [InlineData("Itinerary.text")]
        public void ItineraryShowsTheSelectedPassengersAndSegments(string template)
        {
            TestBooking.Import();
            // Index 1 is the onward segment, the only one that reaches LAX, so "LAX" must be
            // absent from the output.
            Instance.BookingData.PassengerItems.Single(p => p.LastName == "JONES").IsSelected = false;
            Instance.BookingData.SegmentItems[1].IsSelected = false;

            // The template text goes straight to the engine, skipping the clipboard step.
            string itinerary = new TemplateEngine().ProcessTemplate(File.ReadAllText(Path.Combine(TemplatesDir, template)));

            // The heading's case differs between the HTML and text templates, so it is compared in
            // upper case.
            Assert.Contains("ITINERARY ABC123", itinerary.ToUpper());
            Assert.Contains("SMITH/JOHN MR", itinerary);
            Assert.DoesNotContain("JONES", itinerary);
            // Carrier code and flight number are followed by the flown carrier name and the flown
            // class.
            Assert.Contains("BA 117 British Airways - Business", itinerary);
            Assert.Contains("Airline reference: XYZ789", itinerary);
            // JONES's seat 2B and her ticket are left out because she is deselected; SMITH's
            // onward ticket goes with the deselected segment.
            Assert.Contains("Seat 2A SMITH/JOHN MR", itinerary);
            Assert.Contains("Ticket: Electronic ticket number - 1252345678901C1 (SMITH/JOHN MR)", itinerary);
            Assert.Contains("MEET AT GATE", itinerary);
            Assert.DoesNotContain("LAX", itinerary);
            Assert.Contains("HOTEL HARBOUR HOTEL", itinerary.ToUpper());
            Assert.Contains("Room: DELUXE KING ROOM", itinerary);
            Assert.Contains("CANCEL BY 6PM DAY OF ARRIVAL", itinerary);
            Assert.Contains("PLEASE RECONFIRM", itinerary);
            Assert.Contains("CORPORATE RATE APPLIED", itinerary);
        }

        // GeneratePDF puts the file on the WPF clipboard; this makes the file as it does.
        [Fact]
        public void PdfItineraryIsWrittenOnTheTemplateUnderPdf()
        {
            var vm = TestBooking.Import();
            Instance.Modules.Add(new ItineraryModule());
            // The engine is run with the itinerary module registered and the PDF template chosen,
            // as the toolbar's flow has them.
            vm.SelectedTemplate = new FileInfo(Path.Combine(TemplatesDir, "Itinerary.pdf"));

            // Reading FileName produces the file, which is expected in the Pdf folder beside the
            // assembly.
            string file = new PdfContentEngine().FileName;
            string plain = Path.Combine(Path.GetTempPath(), "Plain.pdf");
            try
            {
                Assert.Equal(Path.Combine(TestBooking.BinDir, "Pdf"), Path.GetDirectoryName(file));
                var reader = new PdfReader(file);
                // Page 1's raw content stream is decoded as ASCII so the names and ticket text can
                // be searched.
                string page = Encoding.ASCII.GetString(reader.GetPageContent(1));
                Assert.Contains("SMITH/JOHN MR", page);
                Assert.Contains("1252345678901C1", page);

                // A template without margins is reported and the PDF is still made.
                File.Copy(Path.Combine(TemplatesDir, "Itinerary.pdf"), plain, true);
                // The template's instructions are read from the .xml file beside the PDF; the copy
                // drops only the Margins attribute and leaves the shipped pair untouched.
                File.WriteAllText(plain + ".xml", File.ReadAllText(Path.Combine(TemplatesDir, "Itinerary.pdf.xml")).Replace(" Margins=\"36,36,36,36\"", ""));
                vm.SelectedTemplate = new FileInfo(plain);
                file = new PdfContentEngine().FileName;
                Assert.Contains("SMITH/JOHN MR", Encoding.ASCII.GetString(new PdfReader(file).GetPageContent(1)));
            }
            finally
            {
                File.Delete(file);
                File.Delete(plain);
                File.Delete(plain + ".xml");
            }
        }

        [Fact]
        public void EveryPageHasTheTemplateUnderneathImportedOnce()
        {
            // A two-page document is written to memory with PdfPageEvent attached after Open, and
            // the start of page 1 is raised by hand.
            var output = new MemoryStream();
            var document = new Document(PageSize.A4);
            var writer = PdfWriter.GetInstance(document, output);
            document.Open();
            writer.PageEvent = new PdfPageEvent(Path.Combine(TemplatesDir, "Itinerary.pdf"));
            writer.PageEvent.OnStartPage(writer, document);
            document.Add(new Paragraph("one"));
            document.NewPage();
            document.Add(new Paragraph("two"));
            document.Close();

            var reader = new PdfReader(output.ToArray());
            // Collects every XObject reference from each page's resources; two references that are
            // the same object mean the template was imported once and reused on both pages.
            var templates = Enumerable.Range(1, reader.NumberOfPages)
                .Select(n => reader.GetPageN(n).GetAsDict(PdfName.Resources).GetAsDict(PdfName.Xobject))
                .SelectMany(x => x.Keys.Cast<PdfName>().Select(k => x.Get(k).ToString())).ToList();
            Assert.Equal(2, templates.Count);
            Assert.Single(templates.Distinct());
        }

        [Fact]
        public void TemplatesAreListedPerFormatWithTheSharedFolderAndTheDefaultIsPicked()
        {
            TestBooking.Import();
            // Cruise.html sits only in the shared folder, so it appears in the HTML list only if
            // SharedTemplateDir is read.
            string shared = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "MelraTecShared")).FullName;
            File.WriteAllText(Path.Combine(shared, "Cruise.html"), "{{ booking_data.locators }}");
            try
            {
                Instance.ConfigFileService.SetConfigItem("Options", "SharedTemplateDir", shared);

                var html = TemplateHelper.LoadItineraryTemplates(Instance.ConfigFileService, "HTML");
                // Each format lists only files of its own extension; the shared HTML file is
                // listed with the local one.
                Assert.Equal(new[] { "Cruise.html", "Itinerary.html" }, html.Select(f => f.Name));
                Assert.Equal(new[] { "Itinerary.pdf" }, TemplateHelper.LoadItineraryTemplates(Instance.ConfigFileService, "PDF").Select(f => f.Name));
                Assert.Equal(new[] { "Itinerary.text" }, TemplateHelper.LoadItineraryTemplates(Instance.ConfigFileService, "TEXT").Select(f => f.Name));

                // The configured default name picks Itinerary.html. An unknown name falls back to
                // the first listed template, Cruise.html.
                Assert.Equal("Itinerary.html", TemplateHelper.SelectDefaultTemplate(html, "Options", "DefaultTemplateName").Name);
                Instance.ConfigFileService.SetConfigItem("Options", "DefaultTemplateName", "Missing");
                Assert.Equal("Cruise.html", TemplateHelper.SelectDefaultTemplate(html, "Options", "DefaultTemplateName").Name);
            }
            finally
            {
                // Recursive, so the folder is removed along with the template written into it.
                Directory.Delete(shared, true);
            }
        }
    }
}
