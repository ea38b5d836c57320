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
		Connect
	}
}
