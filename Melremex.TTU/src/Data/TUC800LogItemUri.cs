/*
 * Pairs a data-log item's display name and href with its owning TUC800DataLog, which only the
 * constructor can set.
 */
using System;


namespace Melremex.TTU.Data
{
	[CLSCompliant(false)]
	internal class TUC800LogItemUri
	{
		internal TUC800LogItemUri (TUC800DataLog a_dataLog, string a_displayName, string a_href)
		{
			this.ParentLog = a_dataLog;
			this.DisplayName = a_displayName;
			this.Href = a_href;
		}

		public string DisplayName { get; set; } 
		public string Href { get; set; }
		public TUC800DataLog ParentLog { get; private set; }
	}
}
