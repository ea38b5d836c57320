using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Functions.Utilities
{
	public static class Utilities_Directory
	{
		#region Properties
		///<summary>
		/// This method will test whether the application was started from the root
		/// directory or drive.
		/// 
		/// Returns true if the application was started up in the root directory.
		///</summary>
		public static bool isStartupPathARootDirectory()
		{
			try
			{
				if (Application.StartupPath.Equals(Directory.GetDirectoryRoot(Application.StartupPath)))
				{
					return true;
				}
			}
			catch(Exception notRoot)
			{
				Console.WriteLine(notRoot.Message);
			}

			return false;
		}

		///<summary>
		/// This method will test whether the passed directory is a root directory.
		/// 
		/// Returns true if the path is the root directory of its drive.
		///</summary>
		public static bool isPathARootDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				if (directoryPath.Equals(Directory.GetDirectoryRoot(directoryPath)))
				{
					return true;
				}
			}
			catch(Exception notRoot)
			{
				Console.WriteLine(notRoot.Message);
			}

			return false;				
		}
	
		///<summary>
		/// This method will test whether the application was started from the system
		/// directory.
		/// 
		/// Returns true if the application was started up from the system directory.
		///</summary>
		public static bool isStartupPathASystemDirectory()
		{
		
			try
			{
				if (Application.StartupPath.Equals(Environment.SystemDirectory))
				{
					return true;
				}
			}
			catch(Exception notSystemDirectory)
			{
				Console.WriteLine(notSystemDirectory.Message);
			}

			return false;
		}
	
		///<summary>
		/// Method allows the user to pass a directory to test whether it is the system 
		/// directory.
		///
		/// Returns true if the directory passed is the system directory.
		///</summary>
		public static bool isPathASystemDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				if(directoryPath.Equals(Environment.SystemDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSystemDirectory)
			{
				Console.WriteLine(notSystemDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the application
		/// data directory
		/// 
		/// Returns true if the startup path is the application data directory
		///</summary>
		public static bool isStartupPathApplicationDataDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the application
		/// data directory.
		/// 
		/// Returns true if the path is the application data directory
		///</summary>
		public static bool isPathApplicationDataDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the common application
		/// data directory
		/// 
		/// Returns true if the startup path is the common application data directory
		///</summary>
		public static bool isStartupPathCommonApplicationDataDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the common application
		/// data directory.
		/// 
		/// Returns true if the path is the common application data directory
		///</summary>
		public static bool isPathCommonApplicationDataDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the common program
		/// files directory
		/// 
		/// Returns true if the startup path is the common program files directory
		///</summary>
		public static bool isStartupPathCommonProgramFilesDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the common program files directory.
		/// 
		/// Returns true if the path is the common program files directory
		///</summary>
		public static bool isPathCommonProgramFilesDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the cookies
		/// directory
		/// 
		/// Returns true if the startup path is the cookies directory
		///</summary>
		public static bool isStartupPathCookiesDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Cookies);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the cookies
		/// directory.
		/// 
		/// Returns true if the path is the cookies directory
		///</summary>
		public static bool isPathCookiesDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Cookies);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the desktop
		/// directory
		/// 
		/// Returns true if the startup path is the desktop directory
		///</summary>
		public static bool isStartupPathDesktopDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the desktop
		/// directory.
		/// 
		/// Returns true if the path is the desktop directory
		///</summary>
		public static bool isPathDesktopDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the desktop main
		/// directory
		/// 
		/// Returns true if the startup path is the desktop main directory
		///</summary>
		public static bool isStartupPathDesktopMainDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the desktop main
		/// directory.
		/// 
		/// Returns true if the path is the desktop main directory
		///</summary>
		public static bool isPathDesktopMainDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the favourites
		/// directory
		/// 
		/// Returns true if the startup path is the favourites directory
		///</summary>
		public static bool isStartupPathFavoritesDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Favorites);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the favourites directory.
		/// 
		/// Returns true if the path is the favourites directory
		///</summary>
		public static bool isPathFavoritesDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Favorites);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the history directory
		/// 
		/// Returns true if the startup path is the history directory
		///</summary>
		public static bool isStartupPathHistoryDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.History);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the history directory
		/// 
		/// Returns true if the path is the history directory
		///</summary>
		public static bool isPathHistoryDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.History);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the internet cache
		/// directory
		/// 
		/// Returns true if the startup path is the internet cache directory
		///</summary>
		public static bool isStartupPathInternetCacheDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the internet cache directory
		/// 
		/// Returns true if the path is the internet cache directory
		///</summary>
		public static bool isPathInternetCacheDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the local application
		/// data directory
		/// 
		/// Returns true if the startup path is the local application data directory
		///</summary>
		public static bool isStartupPathLocalApplicationDataDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the local
		/// application data directory
		/// 
		/// Returns true if the path is the local application data directory
		///</summary>
		public static bool isPathLocalApplicationDataDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the my computer
		/// directory
		/// 
		/// Returns true if the startup path is the my computer directory
		///</summary>
		public static bool isStartupPathMyComputerDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyComputer);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the my computer
		/// directory
		/// 
		/// Returns true if the path is the my computer directory
		///</summary>
		public static bool isPathMyComputerDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyComputer);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the my music
		/// directory
		/// 
		/// Returns true if the startup path is the my music directory
		///</summary>
		public static bool isStartupPathMyMusicDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the my music
		/// directory
		/// 
		/// Returns true if the path is the my music directory
		///</summary>
		public static bool isPathMyMusicDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the my pictures
		/// directory
		/// 
		/// Returns true if the startup path is the my pictures directory
		///</summary>
		public static bool isStartupPathMyPicturesDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the my pictures
		/// directory
		/// 
		/// Returns true if the path is the my pictures directory
		///</summary>
		public static bool isPathMyPicturesDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the personal
		/// directory
		/// 
		/// Returns true if the startup path is the personal directory
		///</summary>
		public static bool isStartupPathPersonalDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the personal
		/// directory
		/// 
		/// Returns true if the path is the personal directory
		///</summary>
		public static bool isPathPersonalDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the program files
		/// directory
		/// 
		/// Returns true if the startup path is the program files directory
		///</summary>
		public static bool isStartupPathProgramFilesDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the program files
		/// directory
		/// 
		/// Returns true if the path is the program files directory
		///</summary>
		public static bool isPathProgramFilesDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the programs
		/// directory
		/// 
		/// Returns true if the startup path is the programs directory
		///</summary>
		public static bool isStartupPathProgramsDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the programs
		/// directory
		/// 
		/// Returns true if the path is the programs directory
		///</summary>
		public static bool isPathProgramsDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the recent
		/// directory
		/// 
		/// Returns true if the startup path is the recent directory
		///</summary>
		public static bool isStartupPathRecentDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Recent);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the recent
		/// directory
		/// 
		/// Returns true if the path is the recent directory
		///</summary>
		public static bool isPathRecentDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Recent);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the send to
		/// directory
		/// 
		/// Returns true if the startup path is the send to directory
		///</summary>
		public static bool isStartupPathSendToDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.SendTo);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the send to
		/// directory
		/// 
		/// Returns true if the path is the send to directory
		///</summary>
		public static bool isPathSendToDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.SendTo);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method allows the user to test whether the startup path is the start menu
		/// directory
		/// 
		/// Returns true if the startup path is the start menu directory
		///</summary>
		public static bool isStartupPathStartMenuDirectory()
		{
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);
				if (Application.StartupPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;
		}

		///<summary>
		/// Method allows the user to test whether the directory path is the start menu
		/// directory
		/// 
		/// Returns true if the path is the start menu directory
		///</summary>
		public static bool isPathStartMenuDirectory(string directoryPath)
		{
			if(directoryPath == null)
				return false;
			
			try
			{
				String specialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);
				if (directoryPath.Equals(specialDirectory))
				{
					return true;
				}				
			}
			catch(Exception notSpecialDirectory)
			{
				Console.WriteLine(notSpecialDirectory.Message);
			}

			return false;		
		}

		///<summary>
		/// Method returns the 'my documents' folder path for the operating system.
		///</summary>
		public static string MyDocumentFolderPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}
		}

		///<summary>
		/// Method returns the 'application data' folder path for the operating system.
		///</summary>
		public static string MyApplicationDirectoryDataPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			}
		}
		
		///<summary>
		/// Method returns the 'common application data' folder path for the operating system.
		///</summary>
		public static string MyCommonApplicationDirectoryPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			}
		}

		///<summary>
		/// Method returns the 'common program files' folder path for the operating system.
		///</summary>
		public static string MyCommonProgramFilesPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
			}
		}

		///<summary>
		/// Method returns the 'cookies' folder path for the operating system.
		///</summary>
		public static string MyCookiesDirectoryPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.Cookies);
			}
		}

		///<summary>
		/// Method returns the 'desktop' folder path for the operating system.
		///</summary>
		public static string MyDesktopDirectoryPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
			}
		}

		///<summary>
		/// Method returns the 'favorites' folder path for the operating system.
		///</summary>
		public static string MyFavoritesDirectoryPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.Favorites);
			}
		}

		///<summary>
		/// Method returns the 'history' folder path for the operating system.
		///</summary>
		public static string MyHistoryDirectoryPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.History);
			}
		}

		///<summary>
		/// Method returns the 'my computer' folder path for the operating system.
		///</summary>
		public static string MyComputerDirectoryPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.MyComputer);
			}
		}

		///<summary>
		/// Method returns the 'my music' folder path for the operating system.
		///</summary>
		public static string MyMusicDirectoryPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
			}
		}

		///<summary>
		/// Method returns the 'my pictures' folder path for the operating system.
		///</summary>
		public static string MyPicturesDirectoryPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
			}
		}

		///<summary>
		/// Method returns the 'my documents' folder path for the operating system.
		///</summary>
		public static string MyPersonalDocumentsDirectoryPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}
		}

		///<summary>
		/// Method returns the 'program files' folder path for the operating system.
		///</summary>
		public static string MyProgramFilesDirectoryPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			}
		}

		///<summary>
		/// Method returns the 'my programs' folder path for the operating system.
		///</summary>
		public static string MyProgramsDirectoryPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.Programs);
			}
		}

		///<summary>
		/// Method returns the 'recent documents' folder path for the operating system.
		///</summary>
		public static string MyRecentlyUsedDocumentsDirectoryPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.Recent);
			}
		}

		///<summary>
		/// Method returns the 'send to' folder path for the operating system.
		///</summary>
		public static string MySendToDirectoryPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.SendTo);
			}
		}

		///<summary>
		/// Method returns the 'start menu' folder path for the operating system.
		///</summary>
		public static string MyStartMenuDirectoryPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);
			}
		}

		///<summary>
		/// Method returns the 'startup' folder path for the operating system.
		///</summary>
		public static string MyStartupProgramDirectoryPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.Startup);
			}
		}

		///<summary>
		/// Method returns the 'system' folder path for the operating system.
		///</summary>
		public static string MySystemDirectoryPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.System);
			}
		}

		///<summary>
		/// Method returns the 'my templates' folder path for the operating system.
		///</summary>
		public static string MyDocumentsTemplatesDirectoryPath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.Templates);
			}
		}

		///<summary>
		/// Method returns the startup path for the application
		///</summary>
		public static string StartupDirectory
		{
			get
			{
				if (string.IsNullOrEmpty(m_StartupDirectory))
				{
					m_StartupDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
				}
				return m_StartupDirectory;
			}
		}

		/// <summary>
		/// Method returns the Documentation Help file directory path, where the help validator
		/// unpacks the .chm files.
		/// </summary>
		public static string HelpDirectory
		{
			get
			{
				if (string.IsNullOrEmpty(m_HelpDirectory))
				{
					m_HelpDirectory = string.Format("{0}\\Tracer TU\\Documentation\\Help\\", MyDocumentFolderPath);
				}
				return m_HelpDirectory;
			}
		}

		/// <summary>
		/// Method returns the PDF file directory path.
		/// </summary>
		public static string PdfDirectory
		{
			get
			{
				if (string.IsNullOrEmpty(m_PdfDirectory))
				{
					m_PdfDirectory = string.Format("{0}\\Tracer TU\\Documentation\\pdf\\", MyDocumentFolderPath);
				}
				return m_PdfDirectory;
			}
		}

		/// <summary>
		/// Method returns the SkinControl dll file path.
		/// </summary>
		public static string SkinControlsDllPath
		{
			get
			{
				if (string.IsNullOrEmpty(m_SkinControlsDllPath))
				{
					StringBuilder builder = new StringBuilder();
					builder.AppendFormat("{0}{1}", StartupDirectory,"\\Plugins\\lib\\SkinControls.dll");
					m_SkinControlsDllPath = builder.ToString();
					builder.Remove(0, builder.Length);
					builder = null;					
				}

				return m_SkinControlsDllPath;

			}
		}


		private static string m_StartupDirectory;
		private static string m_HelpDirectory;
		private static string m_PdfDirectory;
		private static string m_SkinControlsDllPath;
		#endregion 
	}
}
