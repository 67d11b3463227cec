/*
 * Holds the letter's editable fields for the view and turns them into a one-page PDF. Each field
 * property reads and writes one string in the session dictionary. FillData fills those properties
 * from the selected passenger, the segments and the booking. CreatePdf either draws into a
 * document supplied by the host or, on the clipboard path, makes its own file through
 * CreateFileName and CreateNewDocument. It then places text at positions read from the template's
 * XML and overlays the template's first page.
 */
using Travelport.MvvmHelper;
using Travelport.MvvmHelper.ViewModels;
using System.Collections.Generic;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using System.Reflection;
using Travelport.Smartpoint.Helpers.UI;
using MelraTec.Entities.Models;
using MelraTec.Helpers;
using System.Windows;
using System.Linq;
using System;
using System.Xml;
using System.Collections.ObjectModel;
using MelraTec.TravelData;
using Travelport.TravelData;

namespace MelraTec.MarineLetter.ViewModels
{
    public class ModuleViewModel : ViewModelBase
    {
        private ModuleSession Session { get; set; }
        private FileStream PdfStream { get; set; }
               
        public bool IsMarineLetterEnabled
        {
            get => Session.IsEnabled;
            set
            {
                Session.IsEnabled = value;
                // An empty property name tells WPF bindings that every property changed, so all
                // bound fields refresh.
                this.OnPropertyChanged(string.Empty);
            }
        }

        public bool SeparateAttachment
        {
            get => Session.SeparateAttachment;
            set
            {
                Session.SeparateAttachment = value;
                this.OnPropertyChanged(string.Empty);
            }
        }


        public Dictionary<string,string> Fields
        {
            get
            {
                if (Session.MarineItems == null)
                {
                    Session.MarineItems =  new Dictionary<string, string>();
                }
                return Session.MarineItems;
            }
            set
            {
                if (Session.MarineItems == null)
                {
                    Session.MarineItems = new Dictionary<string, string>();
                }
                Session.MarineItems = value;
            }
        }        

        public string PaxName
        {
            get
            {
                // Each field getter adds its key with an empty value on first read, so reading a
                // property also prepares the entry CreatePdf later looks up.
                if (!Fields.ContainsKey("paxName"))
                    Fields["paxName"] = string.Empty;

                // A null stored through the setter reads back as an empty string here; the other
                // field getters return null as stored.
                return Fields["paxName"] ?? (Fields["paxName"] = string.Empty);
            }
            set
            {
                Fields["paxName"] = value;
                OnPropertyChanged("PaxName");
            }
        }

        public string JobTitle
        {
            get
            {
                if (!Fields.ContainsKey("jobTitle"))
                    Fields["jobTitle"] = string.Empty;

                return Fields["jobTitle"];
            }
            set
            {
                Fields["jobTitle"] = value;
                OnPropertyChanged("JobTitle");
            }
        }

        public string Vessel
        {
            get
            {
                if (!Fields.ContainsKey("vessel"))
                    Fields["vessel"] = string.Empty;

                return Fields["vessel"];
            }
            set
            {
                Fields["vessel"] = value;
                OnPropertyChanged("Vessel");
            }
        }

        public string DateOfTravel
        {
            get
            {
                if (!Fields.ContainsKey("dateOfTravel"))
                    Fields["dateOfTravel"] = string.Empty;

                return Fields["dateOfTravel"];
            }
            set
            {
                Fields["dateOfTravel"] = value;
                OnPropertyChanged("DateOfTravel");
            }
        }

        public string Route
        {
            get
            {
                if (!Fields.ContainsKey("route"))
                    Fields["route"] = string.Empty;

                return Fields["route"];
            }
            set
            {
                Fields["route"] = value;
                OnPropertyChanged("Route");
            }
        }

        public string Destination
        {
            get
            {
                if (!Fields.ContainsKey("destination"))
                    Fields["destination"] = string.Empty;

                return Fields["destination"];
            }
            set
            {
                Fields["destination"] = value;
                OnPropertyChanged("Destination");
            }
        }

        public ObservableCollection<FileInfo> TemplateItems { get; set; }

        public FileInfo Template
        {
            get => Session.SelectedTemplate;
            set => Session.SelectedTemplate = value;
        }

        private RelayCommand fillDataButton;
        public RelayCommand FillDataButton
        {
            get
            {
                if (fillDataButton == null)
                {
                    fillDataButton = new RelayCommand(x =>
                    {
                        FillData();
                    });
                }
                return fillDataButton;
            }
        }

        private RelayCommand generateButton;
        public RelayCommand GenerateButton
        {
            get
            {
                if (generateButton == null)
                {
                    generateButton = new RelayCommand(x => { Generate(); });
                }
                return generateButton;
            }
        }

        #region METHODS
        #region GENERATE_ACTION
        void Generate()
        {
            // Clearing first means a failed run leaves the clipboard empty rather than holding an
            // earlier letter.
            Clipboard.Clear();
            Document pdfExportDoc = null;
            try
            {
                // A null document with copy2Clipboard true makes CreatePdf create the document,
                // its writer and a new file.
                CreatePdf(null, ref pdfExportDoc, true);
                UIHelper.Instance.ShowMessageBox("PDF copied to clipboard!!");

                // Emptying the list after each success leaves the next letter as the only file put
                // on the clipboard.
                Instance.ClipBoardFileList.Clear();
            }
            catch (Exception ex)
            {
                UIHelper.Instance.ShowMessageBox(ex.Message);
            }
            finally
            {
                // pdfExportDoc may be null or already closed by CreatePdf; any error from Close is
                // ignored, and the file is released.
                try { pdfExportDoc.Close(); } catch { }
                PdfStream?.Dispose();
            }
        }

        public void CreatePdf(PdfWriter writer, ref Document document, bool copy2Clipboard)
        {
            string filename = string.Empty;
            // On the clipboard path the writer and document are created here and filename becomes
            // the new file's full path; otherwise the caller's document and writer are used.
            if (copy2Clipboard)
            {
                filename = CreateFileName();
                writer = CreateNewDocument(ref filename, ref document);
            }

            XmlDocument doc = new XmlDocument();
            try { doc.Load(Session.SelectedTemplate.FullName + ".xml"); }
            catch { throw; }

            // iTextSharp takes margins in points as left, right, top, bottom: 75 at the sides, 125
            // at top and bottom.
            var margins = new int[] { 75, 75, 125, 125 };
            document.SetMargins(margins[0], margins[1], margins[2], margins[3]);
            // A host document that is already open gets a new page before the letter is drawn.
            if (!document.IsOpen()) document.Open();
            else document.NewPage();

            try
            {
                var fields = Session.MarineItems;

                var templateReader = new PdfReader(Session.SelectedTemplate.FullName);
                var xmlConfig = new Models.XmlConfig(Session.SelectedTemplate.FullName);


                PdfContentByte cont = writer.DirectContent;
                // The font named in the XML is fetched at the XML's size and its base font is
                // taken, because direct-content text needs a font set before drawing.
                var baseFont = FontFactory.GetFont(xmlConfig.GetStrTemplateAttr("font-name"), xmlConfig.GetIntTemplateAttr("font-size"), iTextSharp.text.BaseColor.Black).GetCalculatedBaseFont(false);
                cont.SetFontAndSize(baseFont, xmlConfig.GetIntTemplateAttr("font-size"));

                cont.BeginText();
                // The stamp is the current time in the format stored on the DateStamp field.
                string text = DateTime.Now.ToString(xmlConfig.GetStrField("DateStamp", "format"));

                // Alignment is iTextSharp's element code (0 left, 1 center, 2 right), and xpos and
                // ypos are points from the page's lower-left corner; the final 0 is the rotation.
                cont.ShowTextAligned(xmlConfig.GetIntField("DateStamp", "align"), text, xmlConfig.GetIntField("DateStamp", "xpos"), xmlConfig.GetIntField("DateStamp", "ypos"), 0);
                cont.EndText();

                cont.BeginText();
                // A field key the getters never seeded throws KeyNotFoundException here, which the
                // caller shows as a message.
                text = $"Name: {fields["paxName"]}";

                cont.ShowTextAligned(xmlConfig.GetIntField("PaxName", "align"), text, xmlConfig.GetIntField("PaxName", "xpos"), xmlConfig.GetIntField("PaxName", "ypos"), 0);
                cont.EndText();

                cont.BeginText();
                // Label and value are drawn as one string, so an empty field still prints its
                // label.
                text = $"Job Title: {fields["jobTitle"]}";

                cont.ShowTextAligned(xmlConfig.GetIntField("JobTitle", "align"), text, xmlConfig.GetIntField("JobTitle", "xpos"), xmlConfig.GetIntField("JobTitle", "ypos"), 0);
                cont.EndText();

                cont.BeginText();
                text = $"Vessel: {fields["vessel"]}";

                cont.ShowTextAligned(xmlConfig.GetIntField("Vessel", "align"), text, xmlConfig.GetIntField("Vessel", "xpos"), xmlConfig.GetIntField("Vessel", "ypos"), 0);
                cont.EndText();

                cont.BeginText();
                text = $"Date of Travel: {fields["dateOfTravel"]}";

                // The date of travel is placed by the XML field named DOT.
                cont.ShowTextAligned(xmlConfig.GetIntField("DOT", "align"), text, xmlConfig.GetIntField("DOT", "xpos"), xmlConfig.GetIntField("DOT", "ypos"), 0);
                cont.EndText();

                cont.BeginText();
                text = $"Route:  {fields["route"]}";

                cont.ShowTextAligned(xmlConfig.GetIntField("Route", "align"), text, xmlConfig.GetIntField("Route", "xpos"), xmlConfig.GetIntField("Route", "ypos"), 0);
                cont.EndText();

                cont.BeginText();
                text = $"Destination: {fields["destination"]}";

                cont.ShowTextAligned(xmlConfig.GetIntField("Destination", "align"), text, xmlConfig.GetIntField("Destination", "xpos"), xmlConfig.GetIntField("Destination", "ypos"), 0);
                cont.EndText();

                // Only the template's first page is used, drawn unscaled at the origin onto the
                // same page as the text.
                PdfImportedPage page = writer.GetImportedPage(templateReader, 1);
                cont.AddTemplate(page, 0, 0);

                if (copy2Clipboard)
                {
                    // Closing writes the file out; the path is then added to the list, and the
                    // whole list becomes the clipboard's file drop.
                    document.Close();
                    PdfStream.Dispose();
                    Instance.ClipBoardFileList.Add(filename);
                    Clipboard.SetFileDropList(Instance.ClipBoardFileList);
                }
            }
            catch
            {
                // Errors after the document is opened go to the caller, which shows them.
                throw;
            }
        }

        public string CreateFileName()
        {
            // The name is "Letter-" plus the current time to the second, so two letters made in
            // the same second share a name, and FileMode.Create makes the later one replace the
            // earlier.
            string filename = string.Join("-", new string[] { "Letter", DateTime.Now.ToString("yyyy-MM-dd_HH_mm_ss") });

            var invalids = Path.GetInvalidFileNameChars();
            // Every character the platform forbids in file names becomes a hyphen.
            foreach (var c in invalids)
            {
                filename = filename.Replace(c, '-');
            }

            return filename;

        }

        public PdfWriter CreateNewDocument(ref string fileName, ref Document document)
        {
            try
            {
                // Files go to a Pdf folder beside the running assembly; CreateDirectory does
                // nothing when it already exists.
                Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Pdf"));

                // fileName arrives as a bare name and leaves as the full path with ".pdf" added.
                fileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Pdf", fileName + ".pdf");
                document = new Document(PageSize.A4);
                // Closing the document leaves the stream open, so it is kept to be released after.
                PdfStream = new FileStream(fileName, FileMode.Create);
                return PdfWriter.GetInstance(document, PdfStream);
            }
            catch { throw; }
        }
        #endregion
        #endregion

        ///////////////////////////////////////////////////////////////////////////
        // CONSTRUCTOR
        ///////////////////////////////////////////////////////////////////////////
        public ModuleViewModel(ModuleSession session)
        {
            Session = session;
            // Replacing the dictionary drops any values left in the session by an earlier view
            // model.
            session.MarineItems = new Dictionary<string, string>();

            var templates = new List<FileInfo>();
            //Templates from the module
            var executedPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Any failure here leaves TemplateItems null and no template selected, since the
            // collection is only assigned after both lookups succeed.
            try
            {
                // Templates from the module's Templates\Marine folder and from the configured
                // shared folder are merged and sorted by file name, and the first becomes the
                // selection.
                templates = TemplateHelper.GetTemplates(Path.Combine(executedPath, "Templates", "Marine"), "pdf");
                templates.AddRange(TemplateHelper.GetTemplates(Instance.ConfigFileService.GetConfigItem("MarineLetter", "SharedTemplateDir", string.Empty), "pdf"));
                
                TemplateItems = new ObservableCollection<FileInfo>(templates.OrderBy(a => a.Name));

                if (TemplateItems != null)
                    Template = TemplateItems.FirstOrDefault();
            }
            catch { }
        }

        private void FillData()
        {
            // The three parts fail independently, so a missing passenger or air segment does not
            // stop the booking or route lookups.
            try
            {
                var pax = Instance.BookingData.SelectedPassengers.FirstOrDefault() as PassengerItem;
                if (pax != null)
                    PaxName = $"{pax.LastName}/{pax.FirstName}";
                // Takes the first selected segment whose inner segment is exactly an AirSegment;
                // with none, firstAir is null, the date line throws into the empty catch, and
                // PaxName stays set.
                ExtendedAirSegment firstAir = Instance.BookingData.SelectedSegments.Where(x => ((x as ExtendedSegment).Segment).GetType() == typeof(AirSegment)).FirstOrDefault() as ExtendedAirSegment;
                DateOfTravel = firstAir.Segment.StartDateTime.ToString("ddd d MMM yyyy");
            }
            catch { }
            
            try
            {
                BookingFile bf = Instance.BookingData.BookingFiles.FirstOrDefault();
                // Both values come from the first booking file, each pattern's group named value
                // capturing the text after its label.
                JobTitle = Instance.SearchDIEntries(bf, "JOB-TITLE/(?<value>.*)", "FT");
                Vessel = Instance.SearchDIEntries(bf, "VESSEL/(?<value>.*)", "FT");                
            }
            catch { }

            var routepoints = new List<string>();
            string destination = string.Empty;
            foreach (ExtendedSegment s in (Instance.BookingData.SelectedSegments))
            {
                try
                {
                    // Only segments whose type is exactly AirSegment count, and a segment that
                    // throws is skipped by its own catch.
                    if (s.Segment.GetType() == typeof(AirSegment))
                    {
                        AirSegment air = s.Segment as AirSegment;

                        // The destination is the arrival of the first air segment with no onward
                        // connection: for A to B connecting to B to C, the first is passed over
                        // and C is taken.
                        if (destination == string.Empty && air.ConnectingToSegment == null)
                            destination = air.Destination.Code;

                        // An origin is added only when it differs from the last point, so A to B
                        // then B to C gives A,B,C, while A to B then D to E gives A,B,D,E.
                        if (routepoints.Count == 0 )
                            routepoints.Add(air.Origin.Code);
                        else if (air.Origin.Code != routepoints.Last())
                            routepoints.Add(air.Origin.Code);

                        routepoints.Add(air.Destination.Code);
                    }
                }catch { }
            }
            Route = string.Join(",", routepoints.ToArray<string>());
            Destination = destination;
        }
    }
}
