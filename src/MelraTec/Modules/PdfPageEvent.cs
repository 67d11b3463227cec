using iTextSharp.text;
using iTextSharp.text.pdf;

namespace MelraTec.Modules
{
    public class PdfPageEvent : PdfPageEventHelper
    {
        private string Template { get; set; }
        private PdfReader Reader { get; set; }

        public PdfPageEvent(string template)
        {
            Template = template;
        }
        /// <summary>
        /// Draws page 1 of the template PDF beneath the content of every new page; the template is
        /// read and imported once, on the first page.
        /// </summary>
        public override void OnStartPage(PdfWriter writer, Document document)
        {            
            Reader = Reader ?? new PdfReader(Template);
            PdfContentByte cb = writer.DirectContentUnder;
            var page = writer.GetImportedPage(Reader, 1);
            
            cb.AddTemplate(page, 0, 0);            
        }
    }
}
