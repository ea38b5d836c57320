using System;

namespace Melremex.TracerTU.Enums
{
	/// <summary>
	/// Enum modeling the left nav panel categories.
	/// </summary>
	public enum Category
	{
		[TEnumInfo(ToolTipTextID = "Hover_Status")]
        Status,
		[TEnumInfo(ToolTipTextID = "Hover_Graphing")]
        Graphing,
		[TEnumInfo(ToolTipTextID = "Hover_Controller")]
        Settings,
        Controller = Settings,
        SETTINGS = Settings,
        [TEnumInfo(ToolTipTextID = "Hover_Equipment")]
        Equipment,
        /// <summary>
        /// None carries no attribute, so it has an empty tooltip and displays as its name.
        /// </summary>
        None,
        Undefined = None,
        /// <summary>
        /// A category no panel lists.
        /// </summary>
        Archive
    };
}
