using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using MelraTec.Interfaces;
using Travelport.TravelData;

namespace MelraTec.Models.Pdf
{
	public class PdfContentEngine
	{
		public string FileName { get; set; }

		public PdfContentEngine()
		{
			// Locators are joined with "-" to form the file name stem; if no modules are loaded,
			// this bare stem stays the FileName and no file is written.
			FileName = string.Join("-", Instance.BookingData.BookingFiles.Select(p => p.RecordLocator));

			if (Instance.Modules == null)
				return;
			FileStream fs = null;
			try
			{
				Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Pdf"));

				// The minute-level timestamp means two runs within the same minute overwrite the
				// same file, because FileMode.Create truncates it.
				FileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Path.Combine("Pdf", FileName + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm") + ".pdf"));

				Document document = new Document(PageSize.A4);

				fs = new FileStream(FileName, FileMode.Create);

				PdfWriter writer = PdfWriter.GetInstance(document, fs);

				// Only modules implementing IMelraTecPdfModule contribute, all writing to the same
				// document in load order.
				foreach (IMelraTecPdfModule module in Instance.Modules.Where(x => x is IMelraTecPdfModule))
				{
                    module.GeneratePDF(writer, document);
                    // The page event is cleared after each module so one module's header or footer
                    // handler does not run on the next module's pages.
                    writer.PageEvent = null;
                }

				document.Close();
			}
			catch
			{
				throw;
			}
			finally
			{
				// Closing the document leaves its file open, and a module that fails leaves the
				// document open, so the file is released here.
				fs?.Dispose();
			}
		}
	}
}
