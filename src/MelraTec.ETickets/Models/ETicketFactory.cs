/*
 * Builds one A4 PDF file per passenger from a template. A companion XML instruction file gives the
 * page margins and a Liquid template, which Scriban renders against the passenger's tickets. The
 * rendered HTML is parsed into the document, while PdfPageEvent draws page one of the template PDF
 * beneath each page. Errors while building are shown in a message box instead of being thrown, and
 * the output path is still returned.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.xml;
using iTextSharp.text.html.simpleparser;
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Travelport.Smartpoint.Helpers.UI;

using System.Text;

using Scriban;
using Scriban.Runtime;

using MelraTec.Models;

namespace MelraTec.ETickets.Models
{
    public class ETicketFactory
    {
        public string GeneratePDF(string template, PassengerTickets paxTicket)
        {
            // Joins the values' string forms with '-'. Any character not allowed in a file name is
            // then replaced by '-', so a '/' in the passenger text becomes '-'.
            string output = String.Join("-", paxTicket.BookingFile.RecordLocator, paxTicket.Passenger);

            foreach (char c in Path.GetInvalidFileNameChars())
                output = output.Replace(c, '-');

            Document doc = null;
            FileStream fs = null;
            try
            {
                // Creates a Pdf folder beside the executing assembly. CreateDirectory does nothing
                // when the folder already exists.
                Directory.CreateDirectory(
                    Path.Combine(Path.GetDirectoryName(
                         Assembly.GetExecutingAssembly().Location), "Pdf"));

                output = Path.Combine(Path.GetDirectoryName(
                    Assembly.GetExecutingAssembly().Location), "Pdf", output + ".pdf");

                doc = new Document(PageSize.A4);
                
                // FileMode.Create replaces any earlier file, so generating the same passenger
                // again overwrites it.
                fs = new FileStream(output, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, fs);

                XmlDocument doc_instructions = new XmlDocument();
                // With no resolver, the loader does not fetch external DTDs or entities named in
                // the instruction file.
                doc_instructions.XmlResolver = null;
                try
                {
                    // The instruction file is the template path plus ".xml". A load failure is
                    // rethrown to the outer catch, so nothing is rendered.
                    doc_instructions.Load(template + ".xml");
                }
                catch
                {
                    throw;
                }

                PdfPageMargins margins = null;
                try
                {
                    // The node after the document's first node, for example after an XML
                    // declaration, carries the Margins attribute. That same node's text is used as
                    // the template at 201.
                    margins = GetMargins(doc_instructions.FirstChild.NextSibling);
                }
                catch
                {
                    UIHelper.Instance.ShowMessageBox("Template Error: margins attribute not formatted correctly or is missing!!");
                }
                // If reading the margins failed, the document keeps its default margins.
                if (margins != null)
                    doc.SetMargins(margins.Left, margins.Right, margins.Top, margins.Bottom);

                if (!doc.IsOpen())
                    doc.Open();
                else
                    doc.NewPage();

                // The event is attached after Open, so the first page has already started without
                // it. It is therefore invoked by hand here, and later pages get it from the
                // writer.
                var e = new PdfPageEvent(template);
                writer.PageEvent = e;
                writer.PageEvent.OnStartPage(writer, doc);

                XmlNode content = doc_instructions.FirstChild.NextSibling;

                // Must come after Open, because AddHtml adds content to an open document.
                string templateStr = ProcessTemplate(content.InnerText, paxTicket);

                AddHtml(templateStr, doc);
            }
            catch (Exception ex) 
            {
                UIHelper.Instance.ShowMessageBox("Eticket Template Error: " + ex.Message);
            }

            // Closing the document ends the PDF, but leaves its file open, so the file is released
            // after it, as it is for a document never opened. The path is returned even when
            // building failed.
            if (doc != null && doc.IsOpen())
                doc.Close();
            fs?.Dispose();

            return output;
        }

        public void AddHtml(string html, Document document)
        {
            var htmlWorker = new HtmlWorker(document);

            var reader = new StringReader(html);
            htmlWorker.Parse(reader);
        }

        /// <summary>
        /// Reads "Margins" as comma-separated values in Left, Top, Right, Bottom order. For
        /// example, "36,40,36,50" gives Left 36, Top 40, Right 36, Bottom 50, and the caller
        /// reorders them for SetMargins. A missing attribute, fewer than four parts or a non-number
        /// throws to the caller. float.Parse follows the current culture.
        /// </summary>
        private PdfPageMargins GetMargins(XmlNode node)
        {
            try
            {
                PdfPageMargins returnValue = new PdfPageMargins();
                var margins = node.Attributes["Margins"].Value.Split(',');

                returnValue.Left = float.Parse(margins[0]);
                returnValue.Top = float.Parse(margins[1]);
                returnValue.Right = float.Parse(margins[2]);
                returnValue.Bottom = float.Parse(margins[3]);

                return returnValue;
            }
            catch
            {
                throw;
            }
        }

        public void GenerateHTML()
        {
            return;
        }

        public void GenerateTEXT()
        {
            return;
        }

        #region Templates

        /// <summary>
        /// Parses the text as Liquid, and any parse messages are joined into one exception. The
        /// passenger's tickets are exposed as the global pax_ticket. Scriban's default renaming
        /// makes members snake_case, as in pax_ticket.booking_file.record_locator. Unknown
        /// variables are not treated as errors, and member access on null is relaxed.
        /// </summary>
        private string ProcessTemplate(string templateStr, PassengerTickets pax_tickets)
        {
            try
            {
                var template = Template.ParseLiquid(templateStr);

                if (template.HasErrors)
                {
                    StringBuilder strBld = new StringBuilder();
                    foreach (var msg in template.Messages)
                        strBld.Append(msg);

                    throw new Exception(strBld.ToString());
                }

                TemplateContext context = new TemplateContext();

                var pax_ticketModel = new ScriptObject();
                pax_ticketModel.Import(typeof(PassengerTickets));
                context.PushGlobal(pax_ticketModel);

                context.StrictVariables = false;
                context.EnableRelaxedMemberAccess = true;

                // Added after PushGlobal, but it is the same object, so the value is visible when
                // rendering.
                pax_ticketModel.Add("pax_ticket", pax_tickets);

                return template.Render(context);
            }
            catch {
                throw; 
            }
        }
        #endregion
    }

    /// <summary>
    /// Draws page one of the template PDF beneath each new page's content at the origin, as a
    /// background. The reader is opened on the first page and reused for later ones.
    /// </summary>
    public class PdfPageEvent : PdfPageEventHelper
    {
        private string Template { get; set; }
        private PdfReader Reader { get; set; }

        public PdfPageEvent(string template)
        {
            this.Template = template;
        }
        public override void OnStartPage(PdfWriter writer, Document document)
        {
            // The template is read and imported once, on the first page.
            Reader = Reader ?? new PdfReader(Template);
            PdfContentByte contentByte = writer.DirectContentUnder;
            PdfImportedPage page = writer.GetImportedPage(Reader, 1);
            contentByte.AddTemplate(page, 0, 0);
        }
    }
}
