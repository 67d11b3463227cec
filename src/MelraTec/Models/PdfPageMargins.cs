/*
 * Holds the four page margins used for PDF output.
 */
namespace MelraTec.Models
{
    public class PdfPageMargins
	{
		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }
	}
}
