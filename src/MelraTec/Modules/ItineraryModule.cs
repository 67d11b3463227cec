/*
 * Renders the selected template into a PDF. The template's XML file supplies page margins and a
 * body that TemplateEngine turns into HTML, which is parsed into the document. The template path
 * itself is opened by PdfPageEvent as the background PDF drawn under each page.
 */
using System;
using System.IO;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text.pdf;
using Travelport.Smartpoint.Common;
using Travelport.Smartpoint.Helpers.UI;
using MelraTec.Interfaces;
using MelraTec.Models; 
using MelraTec.ViewModels;

namespace MelraTec.Modules
{
    public class ItineraryModule: IMelraTecModule, IMelraTecPdfModule, IMelraTecHtmlModule, IMelraTecTextModule
    {
        public void GeneratePDF(PdfWriter writer,  iTextSharp.text.Document document)
        {
            var template = (Instance.MainWindow.DataContext as MainWindowViewModel).SelectedTemplate.FullName;

            // Read in XML Template
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                // The XML file is the template path plus ".xml", while the background PDF is read
                // from the path as it is.
                xmlDoc.Load(template + ".xml");
            }
            catch 
            {
                throw;
            }

            PdfPageMargins margins = null;
            try
            {
                // Margins and body both come from the node after the document's first child, such
                // as the root element following an XML declaration.
                margins = GetMargins(xmlDoc.FirstChild.NextSibling);
            }
            catch 
            {
                UIHelper.Instance.ShowMessageBox("Template Error: margins attribute not formatted correctly or is missing!!");
            }

            // After that message the document keeps its default margins.
            if (margins != null)
                document.SetMargins(margins.Left, margins.Right, margins.Top, margins.Bottom);

            if (!document.IsOpen())
            {
                document.Open();
            }
            else
            {
                // An already open document gets a fresh page, so several templates can be appended
                // to one PDF.
                document.NewPage();
            }

            // attach the template background to each generated page
            PdfPageEvent pageEvent = new PdfPageEvent(template);
            writer.PageEvent = pageEvent;
            // The handler is attached after the page was opened, so it is called here directly to
            // draw the background on that page.
            writer.PageEvent.OnStartPage(writer, document);                        

            // Create HTML and load document
            var node = xmlDoc.FirstChild.NextSibling;

            var tm = new Models.TemplateEngine();
            // InnerText returns only text, so any HTML in the body must be node text rather than
            // child elements.
            var html = tm.ProcessTemplate(node.InnerText);

            AddHtml(html, document);
        }

        public void AddHtml(string html, Document document)
        {
            var htmlWorker = new HtmlWorker(document);
            TextReader sr = new StringReader(html);
            htmlWorker.Parse(sr);
        }

        private PdfPageMargins GetMargins(XmlNode node)
        {
            try
            {
                PdfPageMargins margins = new PdfPageMargins();
                // The attribute is ordered left,top,right,bottom, unlike SetMargins. "36,72,36,54"
                // gives top 72 and bottom 54. A missing attribute or a bad number throws to the
                // caller.
                var ElementMargins = node.Attributes["Margins"].Value.Split(',');
                margins.Left = float.Parse(ElementMargins[0]);
                margins.Top = float.Parse(ElementMargins[1]);
                margins.Right = float.Parse(ElementMargins[2]);
                margins.Bottom = float.Parse(ElementMargins[3]);

                return margins;
            }catch 
            {
                throw;
            }
        }

        public void GenerateHTML()
        {
        }

        public void GenerateTEXT()
        {
        }
    }
}
