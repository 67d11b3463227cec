using System.Text;
using System.Windows;

namespace MelraTec.Helpers
{
	public static class ClipboardHelper
	{
		private const string Header = "Version:0.9\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}\r\n";
		private const string FragmentStart = "<html><body><!--StartFragment-->";
		private const string FragmentEnd = "<!--EndFragment--></body></html>";

		/// <summary>
		/// Puts the HTML on the clipboard in the clipboard's HTML format, whose header gives the
		/// byte offsets of the document and of the fragment, with the text as its plain alternative.
		/// </summary>
		public static void CopyToClipboard(string html, string text)
		{
			int startHtml = string.Format(Header, 0, 0, 0, 0).Length;
			int startFragment = startHtml + FragmentStart.Length;
			int endFragment = startFragment + Encoding.UTF8.GetByteCount(html);
			int endHtml = endFragment + FragmentEnd.Length;

			var data = new DataObject();
			data.SetData(DataFormats.Html, string.Format(Header, startHtml, endHtml, startFragment, endFragment) + FragmentStart + html + FragmentEnd);
			data.SetData(DataFormats.UnicodeText, text);
			Clipboard.SetDataObject(data, true);
		}
	}
}
