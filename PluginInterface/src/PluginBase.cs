using System;
using System.Globalization;
using System.Windows.Forms;
using OPSupport.App;
using TObjectModel;
using TObjectMgr = TObjectModel.TObjectMgr;
using Melremex.TracerTU.Enums;

namespace PluginInterface
{
	[CLSCompliant(false)]
	public abstract class PluginBase
	{
		private IPluginHost m_Host;
		private PluginIdentityAttribute m_PluginIdentity;
		private PluginCategorizationAttribute m_PluginCategorization;
		private PluginHWControllerTypeAttribute m_PluginHWControllerType;
		private PluginUIAttribute m_PluginUIAttribute;

		// "Singleton/factory" method.
		/// <summary>
		/// This methods will be called only if IsActive is true.
		/// If true is returned, TTUShell assumes the correct
		/// hardware configuration is present, and will proceed
		/// with calling DoAction and MyWorkingControl properties for this Plugin.
		/// </summary>
		/// <remarks>
		/// Expectations:
		/// Make sure to init all other classes you'll need.
		/// Should only return a control if the IsActive criteria is met.
		/// </remarks>
		public abstract Control CreateMainControl();

		/// <summary>
		/// Called by a plugin to query if Does something and or displays a dialog
		/// </summary>
		/// <param name="actionType"></param>
		/// <param name="mainControl"></param>
		/// <param name="objInfo">Contains new object or selected object to perform some action</param>
		/// <returns></returns>
		public abstract bool DoAction(Control mainControl, ActionTypes actionType, object objInfo);

		/// <summary>
		/// Closes the plugin and releases its resources
		/// </summary>
		public abstract void Dispose();


		#region Default Methods

		/// <summary>
		/// Create a new PluginBase, with a reference to its host application.
		/// </summary>
		/// <param name="host">A reference to the starting host application (i.e. the TTU Shell).</param>
		public PluginBase(IPluginHost Host)
		{
			m_Host = Host;
			// Attributes are read once at construction; for each attribute type the last one found
			// is kept. A missing attribute makes the getters below fall back to empty text,
			// Undefined, false or 1.
			object[] attributes = this.GetType().GetCustomAttributes(false);
			foreach (object attribute in attributes)
			{
				if (attribute is PluginIdentityAttribute) m_PluginIdentity = attribute as PluginIdentityAttribute;
				if (attribute is PluginCategorizationAttribute) m_PluginCategorization = attribute as PluginCategorizationAttribute;
				if (attribute is PluginHWControllerTypeAttribute) m_PluginHWControllerType = attribute as PluginHWControllerTypeAttribute;
				if (attribute is PluginUIAttribute) m_PluginUIAttribute = attribute as PluginUIAttribute;
			}
		}


		// Provide access to our Host (i.e. the Hosting application)
		public IPluginHost Host { get { return m_Host; } }

		//
		// Name given to a plugin.
		//
		public string Name { get { return (m_PluginIdentity != null) ? m_PluginIdentity.Name: String.Empty; } }

		//
		// Description of what the plugin does.
		//
		public string Description { get { return (m_PluginIdentity != null) ? m_PluginIdentity.Description : String.Empty; } }

		//
		// Type of the plugin. Used to determine what tool type is being loaded. Always returns a value.
		//
		public string PluginType { get { return (m_PluginIdentity != null) ? m_PluginIdentity.PluginType : String.Empty; } }

		//
		// Category of the plugin.
		public Category PluginCategory { get { return (m_PluginCategorization != null) ? m_PluginCategorization.Category : Category.Undefined; } }

		//
		// SubCategory of the plugin.
		public object PluginSubCategory { get { return (m_PluginCategorization != null) ? m_PluginCategorization.SubCategory : null; } }

		//
		// Application Type of the plugin.
		public string ApplicationType { get { return (m_PluginCategorization != null) ? m_PluginCategorization.ApplicationType : String.Empty; } }

		//
		// Offline availability flag of the plugin.
		public bool AvailableOffline { get { return (m_PluginCategorization != null) ? m_PluginCategorization.AvailableOffline : false; } }

		// Hardware Device Type - This is different than "Software Variant Type".
		// Several types may be given, separated by '~'.
		public string HWControllerType { get { return (m_PluginHWControllerType != null) ? m_PluginHWControllerType.HWControllerType : String.Empty; } }

		// Provides access to screen role configuration documentation file
		public string ScreenRoleDocFile { get { return (m_PluginUIAttribute != null) ? m_PluginUIAttribute.ScreenRoleDocFile : String.Empty; } }

		//
		// Text to be shown to the User when the mouse hovers over the button.
		public string ToolTipText { get { return (m_PluginUIAttribute != null) ? m_PluginUIAttribute.ToolTipText : String.Empty; } }

		//
		// Text to be shown to the User within the button.
		public string TopTabText { get { return (m_PluginUIAttribute != null) ? m_PluginUIAttribute.TopTabText : String.Empty; } }

		//
		// Index of the main menu item.
		public double TopTabIndex { get { return (m_PluginUIAttribute != null) ? m_PluginUIAttribute.TopTabIndex : 1; } }

		// virtual so setting overrides possibility is there for class inheritors
		// Derived classes can redefine this method if they have their own 'help facilities' set up.
		public virtual string HelpTopic { get { return HelpTopicDefault; } }

		// Help Default Behavior The 'default' tool's help
		protected string HelpTopicDefault { get { return (m_PluginUIAttribute != null) ? m_PluginUIAttribute.HelpTopicDefault : String.Empty; } }
		// Alternate Help To allow for multiple help context frames/topics from a single tool.
		protected string HelpTopicAlternate { get { return (m_PluginUIAttribute != null) ? m_PluginUIAttribute.HelpTopicAlternate : String.Empty; } }

		/// <summary>
		/// Subscribers receive the sender as this plugin and an InvokeEventArgs that carries the
		/// type and the parameter object.
		/// </summary>
		public event EventHandler<InvokeEventArgs> InvokeMainRaised;
		public void InvokeMain(InvokeType invokeType, object paramObj)
		{
			InvokeEventArgs e = new InvokeEventArgs(invokeType, paramObj);
			if (InvokeMainRaised != null) InvokeMainRaised(this, e);
		}

		//
		// Implies this plugin supports the active device
		//
		public bool IsActive
		{
			get
			{
				bool SupportsFlag = false;
				// An empty HWControllerType yields no entries, so IsActive is false and the
				// offline check is never reached.
				string [] hwControllerType = HWControllerType.Split(new char[] { '~' }, StringSplitOptions.RemoveEmptyEntries);
				UnitControllerVariantType activeControllerType = Host.ActiveDevice.unitControllerVariantType;
				for (int i = 0; i < hwControllerType.Length; i++)
				{
					// SupportsDeviceOffline depends only on the device and AvailableOffline, so
					// any non-empty entry lets an offline plugin match an Unknown device.
					SupportsFlag = SupportsDeviceUC800(activeControllerType, hwControllerType[i]) || SupportsDeviceUC400(activeControllerType, hwControllerType[i]) || SupportsDeviceUC600(activeControllerType, hwControllerType[i]) || SupportsDeviceSC(activeControllerType, hwControllerType[i]) || SupportsDeviceOffline(activeControllerType);
					if (SupportsFlag)
					{
						break;
					}
				}
				return SupportsFlag;
			}
		}

		/// <summary>
		/// Evaluates every hardware entry in turn without stopping, so a later entry that matches
		/// deviceType or "All" overwrites the result of an earlier one.
		/// </summary>
		public bool IsLoadable(string applicationType, string deviceType)
		{
			bool returnValue = false;
			string[] hwControllerTypes = HWControllerType.Split(new char[] { '~' }, StringSplitOptions.RemoveEmptyEntries);
			foreach(string hwControllerType in hwControllerTypes)
			{
				if (hwControllerType.Equals(deviceType) || hwControllerType.Equals("All"))
				{
					// The switch is on deviceType, not on the entry, so an "All" entry is judged
					// by the rules of the connected device type.
					switch (deviceType)
					{
						case "UC800":
							// A UC800 plugin loads only in live mode and when its application type
							// matches or is "All"; the session template never loads here, and Data
							// Log Setup loads only if the device has a /evox/dataLogs/ URI.
							if ((Host.ModeChoice.Equals(Host.ModeLive)) && (ApplicationType.Equals(applicationType) || ApplicationType.Equals("All")) && !Name.Equals("DataLog Session Template"))
							{
								returnValue = !Name.Equals("Data Log Setup") || TControllerInfo.isURIExists(Host.ActiveDevice.objectAddress, "/evox/dataLogs/");
							}
							else
							{
								returnValue = false;
							}
							break;
						case "UC400":
							{
								// For UC400 the application type may list several values joined by
								// '~'; the last one that matches decides the result.
								string[] devicesApplicationType = ApplicationType.Split(new char[] { '~' }, StringSplitOptions.RemoveEmptyEntries);
								for (int i = 0; i < devicesApplicationType.Length; i++)
								{
									string applicationTypeString = devicesApplicationType[i];
									if (applicationTypeString.Equals(applicationType) || applicationTypeString.Equals("All"))
									{
										if (Host.ModeChoice.Equals(Host.ModeLive))
										{
											// If the device reports no About data, or its product
											// name is neither UC400 nor BCI-R, the plugin loads
											// only when the application entry is "All".
											if( null != ( Host.Device.About ) )
											{
												if ( Host.Device.About.ProductName.Value.ToString().Equals( "UC400" ))
												{
													returnValue = true;
												}
												else if ( Host.Device.About.ProductName.Value.ToString().Equals( "BCI-R" ))
												{
													returnValue = true;
												}
												else
												{
													returnValue = (!Name.Equals("Data Log Setup") || TControllerInfo.isURIExists(Host.ActiveDevice.objectAddress, "/evox/dataLogs/")) && applicationTypeString.Equals("All");
												}
											}
											else
											{
												returnValue = (!Name.Equals("Data Log Setup") || TControllerInfo.isURIExists(Host.ActiveDevice.objectAddress, "/evox/dataLogs/")) && applicationTypeString.Equals("All");
											}
										}
										else
										{
											// When offline, the plugin must be flagged
											// AvailableOffline.
											returnValue = AvailableOffline && (!Name.Equals("Data Log Setup") || TControllerInfo.isURIExists(Host.ActiveDevice.objectAddress, "/evox/dataLogs/"));
										}
									}
								}
							}
							break;
						case "Offline":
							returnValue = AvailableOffline;
							break;
						case "SiteSC":
						case "SiteController":
						case "SiteApplication":
							// Site types need an exact application type match; "All" is not
							// accepted here, and AvailableOffline is also required.
							returnValue = ApplicationType.Equals(applicationType) && AvailableOffline;
							break;

						case "All":
						case "UC600":
							returnValue = Host.ModeChoice.Equals(Host.ModeLive);
							if (!returnValue)
							{
								returnValue = AvailableOffline && (!Name.Equals("Data Log Setup") || TControllerInfo.isURIExists(Host.ActiveDevice.objectAddress, "/evox/dataLogs/"));
							}
							// These two tools also need /index.html on the device and a product
							// version of 2.0 or higher; a version that cannot be parsed reads as
							// 0.0 and fails. For example "1.9" fails and "2.0" passes.
							if ((Host.ModeChoice.Equals(Host.ModeLive)) && (returnValue) && ((Name.Equals("Custom Reports") || Name.Equals("Settings Medium Display"))))
							{
								double swVersion = 0.0;
								if (null != Host.Device.About)
								{
									Double.TryParse(Host.Device.About.ProductVersion.Value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out swVersion);
								}
								returnValue = OPSupport.App.TControllerInfo.isFileExists(Host.ActiveDevice.objectAddress, "/index.html") && swVersion >= 2.0;
							}
							break;

						case "SC":
							returnValue = Host.ModeChoice.Equals(Host.ModeLive);
							if (!returnValue)
							{
								returnValue = AvailableOffline && (!Name.Equals("Data Log Setup") || TControllerInfo.isURIExists(Host.ActiveDevice.objectAddress, "/evox/dataLogs/"));
							}
							break;
					}
				}
			}	
			return returnValue;
		}

		private bool SupportsDeviceUC800(UnitControllerVariantType activeControllerType, string hwControllerType)
		{
			bool returnValue;

			if (activeControllerType == UnitControllerVariantType.UC800)
			{
				if (hwControllerType.Equals("UC800") || hwControllerType.Equals("All"))
				{
					// A UC800 plugin is supported only when its application type fits the chiller
					// kind reported by the device (simplex, duplex or CVR), or is "All".
					returnValue = (m_Host.ActiveDevice.isSimplexChiller() && (ApplicationType.Equals("Simplex") || ApplicationType.Equals("All")))
								  || (m_Host.ActiveDevice.isDuplexChiller() && (ApplicationType.Equals("Duplex") || ApplicationType.Equals("All")))
								  || (m_Host.ActiveDevice.isCVRChiller() && (ApplicationType.Equals("CVR") || ApplicationType.Equals("All")));
				}
				else
				{
					returnValue = false;
				}
			}
			else
			{
				returnValue = false;
			}
			return returnValue;
		}
		private bool SupportsDeviceUC400(UnitControllerVariantType activeControllerType, string hwControllerType)
		{
			return (activeControllerType == UnitControllerVariantType.UC400) &&
				   (hwControllerType.Equals("UC400") || hwControllerType.Equals("All"));
		}
		private bool SupportsDeviceUC600(UnitControllerVariantType activeControllerType, string hwControllerType)
		{
			return (activeControllerType == UnitControllerVariantType.UC600) &&
				   (hwControllerType.Equals("UC600") || hwControllerType.Equals("All"));
		}
		private bool SupportsDeviceSC(UnitControllerVariantType activeControllerType, string hwControllerType)
		{
			return (activeControllerType == UnitControllerVariantType.SC) &&
				   (hwControllerType.Equals("SC") || hwControllerType.Equals("All"));
		}

		private bool SupportsDeviceOffline(UnitControllerVariantType activeControllerType)
		{
			return (activeControllerType == UnitControllerVariantType.Unknown) && AvailableOffline;
		}
		
		//Provides access to page details dynamically, such as offline device information
		public bool HasChanges { get; set; }

		//Provides access to whether the page has been reloaded after changes were made.
		public bool IsReloaded { get; set; }
		
		//Provides access to the mode in which this plugin is working.
		public PluginMode Mode { get; set; }

		//Provides access to this Plug-In's Data from the Host.
		public object PluginDataObject { get; set; }

		/// <summary>
		/// Called by a plugin to retrieve main control.
		/// </summary>
		public Control MyWorkingControl { get; set; }
		#endregion

		#region Default Virtual Methods

		/// <summary>
		/// Called after the main plugin control has been loaded. Default behavior is to do nothing. Override to change behavior.
		/// </summary>
		public virtual void Load()
		{}

		public void NotifyDeviceNameChange()
		{
			string deviceName = string.Empty; 
			// Only in live mode; offline this does nothing.
			if (Host.ModeChoice == Host.ModeLive)
			{
				string pIpAddress = Host.FacilityInfo.connectAddress;

				if ( Host.Device.DeviceType == OPSupport.DeviceType.UC )
				{
					TObjectMgr.TSmartValue deviceNameSmartValue = Host.Device.ReadSingleURI("/evox/about/unitName");
					if ((null != deviceNameSmartValue) && (null == deviceNameSmartValue.Error))
					{
						// The name is taken only from a read that returns a value with no error;
						// otherwise it stays empty and no event is raised.
						deviceName = (string)deviceNameSmartValue.GetValue();
					}
				}
				else
				{
					// Any device that is not a UC is cast to IUCDevice; if the cast fails, device
					// is null and the next line throws.
					Melremex.TTU.Data.IUCDevice device = Host.Device as Melremex.TTU.Data.IUCDevice;
					deviceName = device.Config.BacnetGlobal.Name;
				}

				if (false == string.IsNullOrEmpty(deviceName))
				{
					// Subscribers get a two-element string array: the connect address first and
					// the device name second.
					string[] info = { pIpAddress, deviceName };
					this.InvokeMain(InvokeType.DeviceNameChanged, info);
				}
			}
		}
		#endregion

	}

}
