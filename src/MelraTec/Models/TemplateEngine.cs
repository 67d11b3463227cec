using System;
using System.Linq;
using Scriban;
using Scriban.Functions;
using Scriban.Runtime;
using MelraTec.Entities.Models;
using System.Dynamic;

namespace MelraTec.Models
{
    public class TemplateEngine
	{
		public string TemplateFileName { get; set; }

		/// <summary>
		/// Parses with Liquid syntax and renders against the shared booking data; any parse error
		/// is thrown with all messages joined.
		/// </summary>
		public string ProcessTemplate(string templateStr)
		{
			try
			{
				var template = Template.ParseLiquid(templateStr);

				TemplateContext context;

				ScriptObject scriptObject;

				if (template.HasErrors)// Check template if any syntax error
				{
					var sb = new System.Text.StringBuilder();
					foreach (var item in template.Messages)
					{
						sb.Append(item.ToString());
					}
					throw new Exception(sb.ToString());
				}

				// Create a context to evaluate the template.
				// This context provide global functions for the script evaluation
				context = new TemplateContext();

				scriptObject = new ScriptObject();

				// Imports BookingData's members as global script functions before the instance is
				// added under "booking_data".
				scriptObject.Import(typeof(BookingData));

				context.PushGlobal(scriptObject);

				//chg 8/1/22 context will throw exeption for badly formed query
				// this change suppress that error
				context.StrictVariables = false;
				// With strict variables off, unknown names render as empty instead of failing the
				// whole render.
				context.EnableRelaxedMemberAccess = true;

				scriptObject.Add("booking_data", Instance.BookingData);

				return template.Render(context);
			}
			catch
			{
				throw;
			}
		}
	}
}
