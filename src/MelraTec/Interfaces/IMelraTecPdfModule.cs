using iTextSharp.text;
using iTextSharp.text.pdf;

namespace MelraTec.Interfaces
{
    /// <summary>
    /// A module that writes into the itinerary PDF, or beside it.
    /// </summary>
    public interface IMelraTecPdfModule
    {
        void GeneratePDF(PdfWriter writer, Document document);
    }
}
