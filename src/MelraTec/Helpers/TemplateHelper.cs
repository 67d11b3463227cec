/*
 * Finds itinerary template files by extension and picks a default among them. It looks in the
 * Templates folder beside the assembly and in a shared folder named in configuration.
 * LoadItineraryTemplates merges both lists and sorts them by file name. SelectDefaultTemplate
 * matches a configured name without its extension, ignoring case, and falls back to the first
 * template.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Travelport.Smartpoint.Helpers.UI;
using MelraTec.Services;

namespace MelraTec.Helpers
{
	public static class TemplateHelper
	{

		public static ObservableCollection<FileInfo> LoadItineraryTemplates(ConfigFileService config, string format)
		{

			List<FileInfo> templatefiles = new List<FileInfo>();
			string assemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			try
			{
				// The local folder is the Templates directory beside the running assembly.
				templatefiles = GetTemplates(Path.Combine(assemblyLocation + @"\Templates"), format);

				// A blank or missing SharedTemplateDir adds nothing, because GetTemplates returns
				// an empty list for it.
				templatefiles.AddRange(GetTemplates(
					config.GetConfigItem("Options", "SharedTemplateDir", string.Empty),format));
				
				return new ObservableCollection<FileInfo>(

					from a in templatefiles orderby a.Name select a);

			}
			catch (Exception exp)
			{
				// On failure the method falls through and returns whatever was gathered so far,
				// unsorted.
				Trace.WriteLine(exp.Message);
			}
			return new ObservableCollection<FileInfo>(templatefiles);
		}
		// Added for Trip 2.0
		/// <summary>
		/// Get the Templates present in Templates folder
		/// </summary>
		/// <returns>A list of the files present in the Template folder</returns>
		public static List<FileInfo> GetTemplates(string path, string fileExtension)
		{
			try
			{
				List<FileInfo> templatefiles = new List<FileInfo>();

				// A blank path or a folder that does not exist yields an empty list, not an error.
				if (string.IsNullOrEmpty(path) || (!Directory.Exists(path)))
					return templatefiles;

				// The pattern is a star followed by the lower-cased extension, so ".HTML" becomes
				// "*.html".
				string[] fileList = Directory.GetFiles(path, "*" + fileExtension.ToLower());

				foreach (string fl in fileList)
				{
					FileInfo fi = new FileInfo(fl);
					templatefiles.Add(fi);
				}

				return templatefiles;
			}
			catch (Exception exp)
			{
				// Errors are shown to the user in a dialog, and the caller then receives an empty
				// list.
				UIHelper.Instance.ShowExceptionDialog(exp);
			}
			return new List<FileInfo>();
		}

		public static FileInfo SelectDefaultTemplate(ObservableCollection<FileInfo> templates,  string configOption, string ConfigField)
		{
			// Get String of default file from Init.txt
			FileInfo TemplateFile = null;
			// The default is read from configuration and compared against each file name with its
			// extension removed, ignoring case.
			string defaultFile = Instance.ConfigFileService.GetConfigItem(configOption, ConfigField, string.Empty);

			// return the first one if no default is set
			if (string.IsNullOrEmpty(defaultFile))
				return templates.FirstOrDefault();

			else
				TemplateFile = templates.FirstOrDefault(x => Path.GetFileNameWithoutExtension(x.FullName).ToLower() == defaultFile.ToLower());

			// A configured name that matches no template also falls back to the first one, or to
			// null when the list is empty.
			if (TemplateFile == null)
				TemplateFile = templates.FirstOrDefault();

			return TemplateFile;
		}
	}
}
