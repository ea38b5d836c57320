namespace Melremex.TracerTU.Help
{
	/// <summary>
	/// Enumeration of Help Types available
	/// </summary>
	public enum HelpType
	{
    	/// <summary>
    	/// The order has no meaning to HelpManager, which switches on names.
    	/// </summary>
    	Chiller,
		Controls,
		Connect,
		/// <summary>
		/// The plug-ins' and the application's help topics live in the controls help.
		/// </summary>
		Contents = Controls,
		Content = Controls,
		Instructional = Controls
	}
}
