namespace Melremex.TracerTU.Enums
{
	/// <summary>
	/// Enumerated type that specifies the type of 
	/// Setting within the Settings panel the user has selected.
	/// </summary>
	public enum Settings
	{
		/// <summary>
		/// The display IDs are keys in the string table and are used as they stand.
		/// </summary>
		[TEnumInfo(DisplayTextID = "s100605", ToolTipTextID = "Hover_AnalogSettings")]
        Override,
        [TEnumInfo(DisplayTextID = "s100382", ToolTipTextID = "Hover_ControllerSettings")]
        Controller,
        CONTROLLER = Controller,
        None
	}
}
