//----------------------------------------------------------------------
// Class: Utilities_DiskSpace

//----------------------------------------------------------------------

using System;
using System.Runtime.InteropServices;

namespace Functions.Utilities
{
	#region Explanation for the DiskSpace methods
	/*
	This class enables the calling process to query the amount of free space available on a 
	disk volume: the total amount of space, the total amount of free space, and the total 
	amount of free space available to the user associated with the calling thread.
	
	A process can repeatedly check the amount of disk space available during an operation. 
	If the amount of free space starts to run out, the process can simplify the operation 
	such that it uses less disk space, or halt. 

	
	On disk volumes that are compressed, the total amount of free space returned through the 
	lpTotalNumberOfBytes and lpTotalNumberOfFreeBytes parameters reflects the compression type 
	and corresponds to the amount of transparently available (compressed) storage the hardware 
	reports is available for the user.
		

	When quotas are used, the operating system allocates, tracks, and limits the use of 
	hard disk space on a per-user, per-volume basis. With quotas, administrators regulate 
	the distribution and consumption of hard disk space using file space usage relative to 
	a file space threshold. Quotas are enabled on a per-volume basis, are turned on by default, 
	and can be valid within an Active Directory service domain.

	
	By default, the quota system will report the total size of the disk and the total 
	amount of free space available on the disk volume. Since this information can be 
	limited by quotas, use the following guidelines: 
	
	To determine the total amount of free space for the user, check the lpFreeBytesAvailable 
	parameter. 
	
	To determine the total size of the disk, use IOCTL_DISK_GET_LENGTH_INFO.

	An administrator can override these defaults and use the quota system to report the space 
	available within the user quota. 
		
	
	To report the size and free space to the user's quota, granting the user a disk space 
	allowance instead of using the size of the volume, perform the following tasks:

	1. Ensure that quota control 'on' policy value is set, and also that the 'Deny disk space 
	to users exceeding quota limit' policy value setting are specified. Both can be found in 
	the computer configuration 'Administrative Templates\\System\\Disk Quotas' policies object.

	The 'on' policy instructs the quota system to use the values set by the administrator instead 
	of the conventional defaults. 
	The 'Deny disk space' policy value instructs conventional file-related calls (CreateFile, 
	WriteFile, GetDiskFreeSpaceEx, etc) to treat allocations that would cause the quota to be 
	exceeded as if the disk were out of free space.
			
	2. Ensure that the hard quota appears in the report of fsutil quota query /o drive for this 
	volume, and the quota control 'on' policy value is set.

	To change the user's space allowance, use the hard quota setting, as displayed by 
	the fsutil quota query command on the volume.

	The following describes the behaviour of the GetDiskFreeSpaceEx function: 
	
		* Quotas ignored:
		
			The quota system does not track disk space usage. Report lists the total 
			amount of free space available on a disk volume.
		
		* Quotas are not ignored:
			
			The quota system tracks disk space usage, with the following results:

			* If the quota is not assigned, report lists lower quota limit amount as 
			  the total size of disk and averaged free space (lpFreeBytesAvailable).
			 
			* If the quota is assigned, significantly higher than perceived free space, 
			  obtain account information by using the fsutil quota /q /u flag option. 
			  Report lists higher quota limit amount as the total size of disk and lower 
			  amount the quota limit is set to as the free space (lpFreeBytesAvailable).
	*/
	#endregion
	public class Utilities_DiskSpace
	{
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		static extern bool GetDiskFreeSpaceEx(string lpDirectoryName,
		   out ulong lpFreeBytesAvailable,
		   out ulong lpTotalNumberOfBytes,
		   out ulong lpTotalNumberOfFreeBytes);

		private readonly string mDrive = "C:\\";
		private ulong freeBytesAvail = 0;
		private ulong totalNumOfBytes = 0;
		private ulong totalNumOfFreeBytes = 0;
		private ulong totalSpaceUsed = 0;
		private int usedSpacePercent = 0;
		private int freeSpacePercentage = 0;

		/// <summary>
		/// Primary constructor - uses C: drive by default
		/// </summary>
		public Utilities_DiskSpace()
		{
			int result = ReadDisk();
			if (result == 0) throw new Exception("Failed to read the disk");
		}

		/// <summary>
		/// Constructor for the class - creates an instance of the class and populates the relevant attributes using
		/// the passed drive to perform the query against.
		/// </summary>
		/// <param name="aDrive">The drive to query.</param>
		public Utilities_DiskSpace(string aDrive)
		{
			if (string.IsNullOrEmpty(aDrive)) throw new ArgumentNullException("aDrive", "Invalid/Null drive." );
			mDrive = aDrive;
			int result = ReadDisk();
			if (result == 0) throw new Exception("Failed to read the disk");
		}

		/// <summary>
		/// Method attempts to read the disk data for the passed drive and populate the relevant 
		/// attributes of the class.
		/// </summary>
		/// <returns>0 for fail or 1 if success.</returns>
		public int ReadDisk()
		{
			// Ensure a valid drive as been passed.
			if (string.IsNullOrEmpty(mDrive)) return 0;

			if(!GetDiskFreeSpaceEx(mDrive, out freeBytesAvail, out totalNumOfBytes, out totalNumOfFreeBytes))
			{
				string msg = Marshal.GetExceptionForHR(Marshal.GetHRForLastWin32Error()).Message;
				Console.Error.WriteLine("Error occurred: {0}", msg);

				return 0;
			}
			freeSpacePercentage = Convert.ToInt32((totalNumOfFreeBytes * 100) / totalNumOfBytes);
			totalSpaceUsed = totalNumOfBytes - totalNumOfFreeBytes;
			usedSpacePercent = Convert.ToInt32((totalSpaceUsed * 100) / totalNumOfBytes);

			return 1; // success
		} 

		/// <summary>
		/// Property that returns the drive used by this class.
		/// </summary>
		public string Drive
		{
			get { return mDrive; }
		}

		/// <summary>
		/// Property that returns the free bytes available.
		/// </summary>
		public ulong FreeBytesAvailable
		{
			get { return freeBytesAvail; }
		}

		/// <summary>
		/// Property that returns the number of bytes within the drive.
		/// </summary>
		public ulong TotalNoOfBytes
		{
			get { return totalNumOfBytes; }
		}

		/// <summary>
		/// Property that returns the number of free bytes in the drive.
		/// </summary>
		public ulong NumberOFFreeBytes
		{
			get { return totalNumOfFreeBytes; }
		}

		/// <summary>
		/// Property that returns the amount of total space used for the drive.
		/// </summary>
		public ulong TotalSpaceUsed
		{
			get { return totalSpaceUsed; }
		}

		/// <summary>
		/// Property that returns the percentage of space used in the drive.
		/// </summary>
		public int UsedSpacePercent
		{
			get { return usedSpacePercent; }
		}

		/// <summary>
		/// Property that returns the percentage of free space in the drive.
		/// </summary>
		public int FreeSpacePercentage
		{
			get { return freeSpacePercentage; }
		}

	}
}
