namespace OPSupport.App
{
	/// <summary>
	/// The class used to create an AppRegistry
	/// </summary>
	public class AppFactory
	{
		/// <summary>
		/// Creates the app registry.
		/// </summary>
		/// <returns></returns>
		public static IAppRegistry CreateAppRegistry()
		{
			// With no address, the registry uses whatever ServerAddress AppBase provides by
			// default.
			return new AppRegistry();
		}

		/// <summary>
		/// Creates the app registry.
		/// </summary>
		/// <param name="a_ServerAddress">The a_ server address.</param>
		/// <returns></returns>
		public static IAppRegistry CreateAppRegistry(string a_ServerAddress)
		{
			return new AppRegistry(a_ServerAddress);
		}
	}
}
