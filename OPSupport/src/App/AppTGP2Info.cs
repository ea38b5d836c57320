/*
 * Queries and controls a controller's TGP programs and reports its resource figures. All of it
 * goes through TControllerInfo reads and AppObjectRead/AppObjectWrite requests against URIs under
 * /evox/. The static helpers take a server address and turn failures into default values, mostly 0
 * or false, while the instance methods use ServerAddress from AppBase. Pausing a single program or
 * the whole runtime writes a paused flag and raises the static ProgramStateChanged event.
 * GetTGPProgramList replaces the smart data exposed by TGP2ProgramData with one batched read of
 * every program.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using TOPBase;
using TMetadata;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace OPSupport.App
{
	/// <summary>
	/// Filled by GetDeviceResources; a member stays 0 when the controller does not report it.
	/// </summary>
	public class DeviceResources
	{
		public double CpuUsage { get; set; }
		public int MemorySize { get; set; }
		public double MemoryUsage { get; set; }
	}

	public class AppTGP2Info : AppBase
	{
		/////////////////////////////////////////////
		#region Private members

		private TSmartData m_tgp2ProgData;
		private const string EVOX_URL_STR = "/evox/";

		/// <summary>
		/// Set and returned by CheckControllerSupportforTGP, which resets it to false before each
		/// check.
		/// </summary>
		private bool m_IsControllerSupportTGP;
		private bool m_IsControllerSupportIMC;
		private const string m_DeviceResourcesUri = "/evox/about/resources/";

		//resources
		private const string m_strCpuUsage = "cpuUsage";
		private const string m_strMemorySize = "memorySize";
		private const string m_strMemoryUsed = "memoryUsed";
		private const string m_strStorageUsed = "storageUsed";

		#endregion

		/// <summary>
		/// Static, so handlers hear pause changes from every instance. PauseProgram passes the new
		/// paused value as sender, and PauseRuntime passes null.
		/// </summary>
		public static event EventHandler ProgramStateChanged;
		//////////////////////////////////////////////
		public AppTGP2Info()
		{
			// Starts with empty smart data so that TGP2ProgramData is not null before
			// GetTGPProgramList. That method may later set it to null if its read fails.
			m_tgp2ProgData = TSmartDataFactory.CreateSmartData();
		}
		
		/// <summary>
		/// Get the smart data.
		/// </summary>
		public TSmartData TGP2ProgramData
		{
			get
			{
				return m_tgp2ProgData;
			}
		}

		/// <summary>
		/// TGP 2 status
		/// </summary>
		public static bool GetTGP2Status(string a_ServerAddress)
		{
			// Defaults to true, meaning paused, when the read returns null. Otherwise the paused
			// value must be a boxed bool for the cast to succeed.
			bool retVal = true;
			TSmartValue tgpSVData = null;

			tgpSVData = TControllerInfo.ReadController(a_ServerAddress, @"/evox/tgp/paused/");
			if (tgpSVData != null)
			{
				retVal = (bool)tgpSVData.GetValue();
			}

			return retVal;
		}

		/// <summary>
		/// Check if this program already exist in controller 
		/// </summary>
		/// <param name="a_programName"></param>
		/// <returns></returns>
		public bool Tgp2ProgramExists(string a_programName)
		{
			// ArrayList.Contains compares with Equals, so the name must match exactly, including
			// case.
			return TControllerInfo.GetTGPProgramNamesList(ServerAddress).Contains(a_programName);
		}

		/// <summary>
		/// Check result href.
		/// </summary>
		/// <returns></returns>
		public bool IsTgp2ProgResultHref()
		{
			bool retVal = false;
			// One read fetches the program list, then one read is made per program until a match.
			// With three programs and a match on the second, three reads are made.
			TSmartValue tsvAllProgs = TControllerInfo.ReadController(ServerAddress, @"/evox/tgp/progs/");

			foreach (string progName in tsvAllProgs.ConstituantSmartValues.Keys)
			{
				// Each child of progs holds a program name, which is used to address that
				// program's node.
				string tsvProgName = tsvAllProgs.ConstituantSmartValues[progName].GetValue().ToString();
				TSmartValue ProgResultHref = TControllerInfo.ReadController(ServerAddress, @"/evox/tgp/progs/" + tsvProgName);
				TSmartValue programResult = ProgResultHref.ConstituantSmartValues["result"];
				// A match needs a result child carrying metadata whose href contains result/; the
				// first match ends the loop.
				if (programResult.InstanceMetadata != null && programResult.InstanceMetadata.Href.Contains("result/")) 
				{
					retVal = true;
					break;
				}
			}

			return retVal;
		}

		public static double GetTGP2ResourceUsed(string a_ServerAddress)
		{
			double usePercent = 0.0;
			try
			{
				TSmartValue tgpSVData = TControllerInfo.ReadController(a_ServerAddress, @"/evox/tgp/");
				if (tgpSVData != null)
				{
					// numVars over maxVars as a percentage: 250 of 1000 gives 25.0. The double
					// casts avoid integer division, which would give 0 here. With maxVars of 0 the
					// division gives infinity or NaN rather than throwing.
					int currntVar = (int)tgpSVData.ConstituantSmartValues["numVars"].GetValue();
					int totalVar = (int)tgpSVData.ConstituantSmartValues["maxVars"].GetValue();
					double percentAvailable = (double)currntVar / (double)totalVar;
					usePercent = 100.0 * percentAvailable;
				}
			}
			catch (Exception exc)
			{
				// Any exception while reading or casting gives 0.
				usePercent = 0.0;
			}

			return usePercent;
		}

		public static double GetTGP2ROMResourceUsed(string a_ServerAddress)
		{
			double useStorage = 0.0;
			try
			{
				TSmartValue smartVal = TControllerInfo.ReadController(a_ServerAddress, m_DeviceResourcesUri);
				// storageUsed is checked before it is read, so an absent figure returns 0 without
				// an exception; the value must be a double.
				if (smartVal != null && smartVal.ConstituantSmartValues.Contains(m_strStorageUsed))
				{
					useStorage = (double)smartVal.ConstituantSmartValues[m_strStorageUsed].GetValue();
				}
			}
			catch (Exception exc)
			{
				useStorage = 0.0;
			}

			return useStorage;
		}

		public bool CheckControllerSupportforTGP(string a_ServerAddress)
		{
			TSmartValue tgpSmartVal = null;
			m_IsControllerSupportTGP = false;
			// Support is judged only by whether the /evox/ root lists a tgp child, and a null read
			// leaves the flag false.
			tgpSmartVal = TControllerInfo.ReadController(a_ServerAddress, EVOX_URL_STR);
			if (tgpSmartVal != null && tgpSmartVal.ConstituantSmartValues.Contains("tgp"))
			{
				m_IsControllerSupportTGP = true;
			}

			return m_IsControllerSupportTGP;
		}

		public bool CheckControllerSupportForIMC(string a_ServerAddress)
		{
			TSmartValue imcSmartVal = null;
			m_IsControllerSupportIMC = false;
			// Same test as the TGP check, but for an imc child.
			imcSmartVal = TControllerInfo.ReadController(a_ServerAddress, EVOX_URL_STR);
			if (imcSmartVal != null && imcSmartVal.ConstituantSmartValues.Contains("imc"))
			{
				m_IsControllerSupportIMC = true;
			}

			return m_IsControllerSupportIMC;
		}

		/// <summary>
		/// To get list of TGP programs.
		/// </summary>
		public TStatus GetTGPProgramList()
		{
			TStatus status = TStatus.Fail;
			// All program URIs go into one read, so TGP2ProgramData is replaced as a whole. The
			// status is OK whenever the read returned data, even when there are no programs.
			ArrayList programList = TControllerInfo.GetTGPProgramNamesList(ServerAddress);
			ArrayList uriList = new ArrayList();

			foreach (string progName in programList)
			{
				uriList.Add(URI.Add(@"/evox/tgp/progs/", progName));
			}

			m_tgp2ProgData = TControllerInfo.ReadController(ServerAddress, uriList);
			if (m_tgp2ProgData != null)
			{
				status = TStatus.OK;
			}

			return status;
		}

		/// <summary>
		/// To Stop/Run the application
		/// </summary>
		/// <param name="programName"></param>
		/// <param name="val"></param>
		/// <returns></returns>
		public bool PauseProgram(string programName, bool val)
		{
			// The .bc extension becomes a trailing slash so the file name addresses the program's
			// node: p.bc leads to /evox/tgp/progs/p/ and then its paused child. Replace changes
			// every .bc in the name, not just the one at the end.
			string progPauseURI = TOPBase.URI.Add(@"/evox/tgp/progs/", programName.Replace(".bc","/"));
			progPauseURI = TOPBase.URI.Add(progPauseURI, "paused");
			// The event fires before the write is attempted and regardless of its result.
			if (ProgramStateChanged != null)
			  ProgramStateChanged(val, new TGP2ProgramStateEventArgs(programName, val));
			return SetProgOrRuntimePause(progPauseURI, val);
		}

		/// <summary>
		/// To Query the Running/Stopping status of an application
		/// </summary>
		/// <param name="programName"></param>
		/// <returns></returns>
		public bool IsProgramPaused(string programName)
		{
			string progPauseURI = TOPBase.URI.Add(@"/evox/tgp/progs/", programName.Replace(".bc", "/"));
			progPauseURI = TOPBase.URI.Add(progPauseURI, "paused");
			return GetProgOrRuntimePause(progPauseURI);
		}
		/// <summary>
		/// Sets the application pause uri is a generic method that can be used in both
		/// Set runtime pause and set program pause.
		/// </summary>
		/// <param name="uri"></param>
		/// <param name="val"></param>
		/// <returns></returns>
		private bool SetProgOrRuntimePause(string uri, bool val)
		{
			AppObjectWrite writeObj = new AppObjectWrite();
			writeObj.ServerAddress = ServerAddress;
			writeObj.AddObject(uri,val);
			// Returns true only when the write call returns OK.
			if (writeObj.Write() == TStatus.OK)
				return true;
			return false;
		}

		/// <summary>
		/// To Query the Running/Stopping status of an application
		/// </summary>
		/// <param name="uri"></param>
		/// <returns></returns>
		private bool GetProgOrRuntimePause(string uri)
		{
			bool isPaused = false;
			AppObjectRead readObj = new AppObjectRead();
			readObj.ServerAddress = ServerAddress;
			readObj.AddObject(uri);
			// Returns false when the read fails or the object reports an error, so a failed query
			// looks the same as a running program.
			if (readObj.Read() == TStatus.OK && readObj != null && readObj.HasError(uri) == false)
			{
				isPaused = (bool)readObj.GetObjectSmartValue(uri).GetValue();
			}
			return isPaused;
		}
		/// <summary>
		/// Property to query and set the device pause
		/// </summary>
		public bool PauseRuntime
		{
			get
			{
				// Addresses the runtime-wide paused flag rather than a single program.
				string uri = "/evox/tgp/paused";
				return GetProgOrRuntimePause(uri);
			}
			set
			{
				string uri = "/evox/tgp/paused";
				// The write result is discarded; the event fires afterwards regardless, with null
				// as sender.
				SetProgOrRuntimePause(uri, value);
				if (ProgramStateChanged != null)
					ProgramStateChanged(null, new TGP2ProgramStateEventArgs(value));
			}
		}

		/// <summary>
		/// Get Cpu Usage in percentage.
		/// </summary>
		/// <param name="a_ServerAddress"></param>
		/// <returns></returns>
		public static double GetCpuUsage(string a_ServerAddress)
		{
			double cpuUsage = 0.0;
			try
			{
				TSmartValue tsvDeviceResources = TControllerInfo.ReadController(a_ServerAddress,
					m_DeviceResourcesUri);

				// The key is read without a Contains check, so an absent cpuUsage ends in the
				// catch and gives 0.
				if (tsvDeviceResources != null)
				{
					cpuUsage = (double)tsvDeviceResources.ConstituantSmartValues[m_strCpuUsage].GetValue();
				}
			}
			catch (Exception exc)
			{
				cpuUsage = 0.0;
			}

			return cpuUsage;
		}

		/// <summary>
		/// Get Memory Usage in percentage.Here this function is return Memory Usage 
		/// Value only else we need to do little mathematic here
		/// </summary>
		/// <param name="a_ServerAddress"></param>
		/// <returns></returns>
		public static double GetMemoryUsage(string a_ServerAddress)
		{
			double memoryUsed = 0.0;
			try
			{
				TSmartValue tsvDeviceResources = TControllerInfo.ReadController(a_ServerAddress,
					m_DeviceResourcesUri);

				if (tsvDeviceResources != null)
				{
					memoryUsed = (double)tsvDeviceResources.ConstituantSmartValues[m_strMemoryUsed].GetValue();
				}
			}
			catch (Exception exc)
			{
				memoryUsed = 0.0;
			}

			return memoryUsed;
		}

		/// <summary>
		/// Get Memory Size
		/// </summary>
		/// <param name="a_ServerAddress"></param>
		/// <returns></returns>
		public static int GetMemorySize(string a_ServerAddress)
		{
			int memorySize = 0;
			try
			{
				TSmartValue tsvDeviceResources = TControllerInfo.ReadController(a_ServerAddress,
					m_DeviceResourcesUri);

				if (tsvDeviceResources != null)
				{
					// The memory size must be a boxed int, unlike the usage figures, which are
					// doubles.
					memorySize = (int)tsvDeviceResources.ConstituantSmartValues[m_strMemorySize].GetValue();
				}
			}
			catch (Exception exc)
			{
				memorySize = 0;
			}

			return memorySize;
		}

		/// <summary>
		/// Get all device resources
		/// </summary>
		/// <param name="a_ServerAddress"></param>
		/// <returns></returns>
		public static DeviceResources GetDeviceResources(string a_ServerAddress)
		{
			// Always returns an object, never null. Each figure is set only when present, and an
			// exception part way through keeps the figures already set.
			DeviceResources deviceResources = new DeviceResources();
			try
			{
				TSmartValue tsvDeviceResources = TControllerInfo.ReadController(a_ServerAddress,
					m_DeviceResourcesUri);

				if (tsvDeviceResources != null)
				{
					if (tsvDeviceResources.ConstituantSmartValues.Contains(m_strCpuUsage))
					{
						deviceResources.CpuUsage = (double)tsvDeviceResources.ConstituantSmartValues[m_strCpuUsage].GetValue();
					}
					if (tsvDeviceResources.ConstituantSmartValues.Contains(m_strMemorySize))
					{
						deviceResources.MemorySize = (int)tsvDeviceResources.ConstituantSmartValues[m_strMemorySize].GetValue(); ;
					}
					if (tsvDeviceResources.ConstituantSmartValues.Contains(m_strMemoryUsed))
					{
						deviceResources.MemoryUsage = (double)tsvDeviceResources.ConstituantSmartValues[m_strMemoryUsed].GetValue();
					}
				}
			}
			catch (Exception exc)
			{
			}

			return deviceResources;
		}
	}
}
