/*
 * Holds one hotel room type: its code, description and detail lines.
 */
using System.Collections.Generic;

namespace MelraTec.Models
{
    public class RoomType
	{
		public string Code { get; set; }
		public string Description { get; set; }
		public List<string> Details {get;set;}
	}
}
