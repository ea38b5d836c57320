/*
 * Reads and writes device configuration objects under /evox/config/ through AppObjectRead and
 * AppObjectWrite, and caches what it reads in the public properties BacnetGlobal, BacnetMstp,
 * Dimensions and Time. The save methods write those cached values back, so ReadConfig must fill
 * BacnetGlobal, BacnetMstp and Dimensions before SaveConfig, SaveDimensions or SetDimensionUnit is
 * called. Likewise, ReadCurrentTime must fill Time before SaveCurrentTime or SaveUCTimeConfig.
 * Reset and ResetDb invoke device operations with Nil input and output, and the TTU settings file
 * moves through AppFileTransfer. Methods return the transport status when it is not OK, and FAILED
 * when a single object reports an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPBase;


namespace OPSupport.App
{
	/// <summary>
	/// AppConfiguration contains tools for time configuration, TTU configuration, bacnet 
	/// configuration and the dimensionality configuration
	/// </summary>
	public class AppConfiguration : AppBase
	{
        /// <summary>
        /// File type and name that GetSettings and SetSettings both pass to AppFileTransfer.
        /// </summary>
        private const string TTU_SETTING_FILE_TYPE = "cfg";
		private const string TTU_SETTING_FILE_NAME = "TTU.xml";
		/// <summary>
		/// Backing value for MaxInfoFramesValue; UpdateMaxInfoFrames writes it to the device only
		/// when it is above zero, so the default of 0 leaves the device setting untouched.
		/// </summary>
		private int m_MaxInfoFrames;

		/// <summary>
		/// Gets or sets the dimensions.
		/// </summary>
		/// <value>The dimensions.</value>
		public IList<TSmartValue> Dimensions { get; set; }
		/// <summary>
		/// Gets or sets the general settings.
		/// </summary>
		/// <value>The general settings.</value>
		public TSmartValue BacnetGlobal { get; set; }
		/// <summary>
		/// Gets or sets the mstp protocol settings.
		/// </summary>
		/// <value>The mstp protocol settings.</value>
		public TSmartValue BacnetMstp { get; set; }
		/// <summary>
		/// Gets or sets the time settings.
		/// </summary>
		/// <value>The time settings.</value>
		public TSmartValue Time { get; set; }
		/// <summary>
		/// Gets or sets the TTU setting.
		/// </summary>
		/// <value>The settings.</value>
		public XmlDocument Settings { get; set; }

		/// <summary>
		/// Max Info Frames
		/// </summary>
		public int MaxInfoFramesValue
		{
			get
			{
                return this.m_MaxInfoFrames;
			}
			set
			{
                this.m_MaxInfoFrames = value;
			}
		}
		/// <summary>
		/// Reads the config.
		/// </summary>
		/// <returns></returns>
		public TStatus ReadConfig()
		{
			// All three objects are read in one request. A non-OK transport status is returned as
			// is. An error on one URI sets the result to FAILED but the other objects are still
			// processed. A property is only assigned when its value is valid, so an invalid read
			// keeps the previous value.
			TStatus ret;
			var appObj = new AppObjectRead { ServerAddress = ServerAddress};
			appObj.AddObject("/evox/config/bacnet_global/");
			appObj.AddObject("/evox/config/bacnet_mstp/link0/");
			appObj.AddObject("/evox/config/dimensionality/");

			if ((ret = appObj.Read(null, null)).Equals(TStatus.OK))
			{
				//bacnet global
				if (!appObj.HasError("/evox/config/bacnet_global/"))
				{
					TSmartValue smartValueBacnetGlobal = appObj.GetObjectSmartValue("/evox/config/bacnet_global/");
					if (AppUtility.IsValidSmartValue(smartValueBacnetGlobal))
					{
						BacnetGlobal = smartValueBacnetGlobal;
					}
				}
				else
				{
					ret = TStatus.FAILED;
				}

				//bacnet mstp
				if (!appObj.HasError("/evox/config/bacnet_mstp/link0/"))
				{
					TSmartValue smartValueBacnetMstp = appObj.GetObjectSmartValue("/evox/config/bacnet_mstp/link0/");
					if (AppUtility.IsValidSmartValue(smartValueBacnetMstp))
					{
						BacnetMstp = smartValueBacnetMstp;
						// Called only after BacnetMstp is assigned, because UpdateMaxInfoFrames
						// reads maxInfoFrames from it.
						UpdateMaxInfoFrames();
					}
				}
				else
				{
					ret = TStatus.FAILED;
				}

				//demensionalities
				if (!appObj.HasError("/evox/config/dimensionality/"))
				{
					TSmartValue smartValueDemensionalities = appObj.GetObjectSmartValue("/evox/config/dimensionality/");
					// The dimensionality object only lists its children, so each child's Href is
					// appended to the base path and read in a second request.
					var demensionReadAppObj = new AppObjectRead { ServerAddress = ServerAddress};

					foreach (TSmartValue childSv in smartValueDemensionalities.ConstituantSmartValues.Values)
					{
						demensionReadAppObj.AddObject("/evox/config/dimensionality/" + childSv.InstanceMetadata.Href);
					}

					// If this second read is not OK, Dimensions is left as it was and the returned
					// status is not changed.
					if (demensionReadAppObj.Read(null, null).Equals(TStatus.OK))
					{
						// Dimensions is replaced, and children with errors or invalid values are
						// dropped, so the list can be shorter than the number of children.
						Dimensions = new List<TSmartValue>();
						foreach (var tempURI in demensionReadAppObj.AddedURIList)
						{
							if (!demensionReadAppObj.HasError(tempURI))
							{
								var demensionality = demensionReadAppObj.GetObjectSmartValue(tempURI);
								if (AppUtility.IsValidSmartValue(demensionality))
								{
									Dimensions.Add(demensionality);
								}
							}
						}
					}
				}
				else
				{
					ret = TStatus.FAILED;
				}
			}
			return ret;
		}

        /// <summary>
        /// Reads the current time.
        /// </summary>
        /// <returns></returns>
        public TStatus ReadCurrentTime()
        {
            TStatus ret;
            var appObj = new AppObjectRead { ServerAddress = ServerAddress };
        
            appObj.AddObject("/evox/config/time/1/");

            if ((ret = appObj.Read(null, null)).Equals(TStatus.OK))
            {
                //time
                if (!appObj.HasError("/evox/config/time/1/"))
                {
                    TSmartValue smartValueTime = appObj.GetObjectSmartValue("/evox/config/time/1/");
                    if (AppUtility.IsValidSmartValue(smartValueTime))
                    {
                        Time = smartValueTime;
                    }
                }
                else
                {
                    ret = TStatus.FAILED;
                }
            }
            return ret;
        }

        /// <summary>
        /// Saves the readed current time.
        /// </summary>
        /// <returns></returns>
        public TStatus SaveCurrentTime()
        {
            TStatus ret;
            //ntpServer
            var smartValue = TSmartValueFactory.CreateSmartValue("melremex:timeConfig_v1");
            smartValue.ConstituantSmartValues["ntpServer"].State = TSmartValue.TPropertyStatus.NOT_INITIALIZED;
            smartValue.ConstituantSmartValues["timeZone"].State = TSmartValue.TPropertyStatus.NOT_INITIALIZED;
            smartValue.ConstituantSmartValues["currentTime"] = Time.ConstituantSmartValues["currentTime"];
         
            var write = new AppObjectWrite { ServerAddress = ServerAddress };
            write.AddObject("/evox/config/time/1/", smartValue);

            if ((ret = write.Write(null, null)).Equals(TStatus.OK))
            {
                if (write.HasError("/evox/config/time/1/"))
                {
                    ret = TStatus.FAILED;
                }
                else
                {
                    // On success, Time is replaced with the smart value held by the write object
                    // rather than kept as the local copy.
                    Time = write.GetObjectSmartValue("/evox/config/time/1/");
                }
            }

            return ret;
        }

        /// <summary>
        /// Saves UCTimeConfig. 
        /// Notes: ntpserver must be 0.
        /// </summary>
        /// <returns></returns>
        public TStatus SaveUCTimeConfig()
        {
            TStatus ret;
            //ntpServer
            var smartValue = TSmartValueFactory.CreateSmartValue("melremex:UC/timeConfig_v1");
            // Unlike SaveCurrentTime, this copies timeZone, currentTime, tzOffset, dstStart and
            // dstEnd from Time; only ntpServer stays uninitialized.
            smartValue.ConstituantSmartValues["ntpServer"].State = TSmartValue.TPropertyStatus.NOT_INITIALIZED;
            smartValue.ConstituantSmartValues["timeZone"] = Time.ConstituantSmartValues["timeZone"];
            smartValue.ConstituantSmartValues["currentTime"] = Time.ConstituantSmartValues["currentTime"];
            smartValue.ConstituantSmartValues["tzOffset"] = Time.ConstituantSmartValues["tzOffset"];
            smartValue.ConstituantSmartValues["dstStart"] = Time.ConstituantSmartValues["dstStart"];
            smartValue.ConstituantSmartValues["dstEnd"] = Time.ConstituantSmartValues["dstEnd"];

            var write = new AppObjectWrite { ServerAddress = ServerAddress };
            write.AddObject("/evox/config/time/1/", smartValue);

            if ((ret = write.Write(null, null)).Equals(TStatus.OK))
            {
                if (write.HasError("/evox/config/time/1/"))
                {
                    ret = TStatus.FAILED;
                }
                else
                {
                    // After the whole object is written without error, currentTime is written
                    // again on its own URI. Time is then refreshed from the first write object,
                    // not from write1.
                    string currentTimeObjectUri = "/evox/config/time/1/currentTime/";
                    var write1 = new AppObjectWrite { ServerAddress = ServerAddress };
                    write1.AddObject(currentTimeObjectUri, Time.ConstituantSmartValues["currentTime"]);
                    if ((ret = write1.Write(null, null)).Equals(TStatus.OK))
                    {
                        if (write1.HasError(currentTimeObjectUri))
                        {
                            ret = TStatus.FAILED;
                        }
                        else
                        {
                            Time = write.GetObjectSmartValue("/evox/config/time/1/");
                        }
                    }
                }
            }
            return ret;
        }

		/// <summary>
		/// Saves the config.
		/// </summary>
		/// <returns></returns>
		public TStatus SaveConfig()
		{
			TStatus ret;
			// All changes go out in one write: the whole BacnetGlobal value, only baudRate from
			// BacnetMstp, and the units of the dimensions.
			var write = new AppObjectWrite { ServerAddress = ServerAddress};

			//bacnet global
			write.AddObject("/evox/config/bacnet_global/", BacnetGlobal);

			//bacnet mstp
			write.AddObject("/evox/config/bacnet_mstp/link0/baudRate/", BacnetMstp.ConstituantSmartValues["baudRate"]);

			//dimensionality
			foreach (TSmartValue tempSv in Dimensions)
			{
				var type = (int)tempSv.ConstituantSmartValues["dimensionality"].GetValue();
				// Entries whose dimensionality is 0 or 20 are skipped, and a unit is only sent
				// when its state is VALID. It is sent as an obix:uri string to the entry's Href
				// plus "unit/"; for example, Href "temp/" gives "temp/unit/".
				if (!type.Equals(0) && !type.Equals(20))
				{
					var svUnit = tempSv.ConstituantSmartValues["unit"];
					if (svUnit.State.Equals(TSmartValue.TPropertyStatus.VALID))
					{
						var sv = TSmartValueFactory.CreateSmartValue("obix:uri");
						sv.SetValue(svUnit.GetValue().ToString());
						var loc = string.Format("{0}{1}", tempSv.InstanceMetadata.Href, "unit/");
						write.AddObject(loc, sv);
					}
				}
			}

			// The write is sent for every added URI; the first URI reporting an error turns the
			// result into FAILED and ends the check.
			if ((ret = write.Write(null, null)).Equals(TStatus.OK))
			{
				foreach (var tempUri in write.AddedURIList)
				{
					if (write.HasError(tempUri))
					{
						ret = TStatus.FAILED;
						break;
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Save dimensions
		/// </summary>
		/// <returns></returns>
		public TStatus SaveDimensions()
		{
			// Same dimension unit logic as SaveConfig, without the BACnet objects.
			TStatus ret;
			var write = new AppObjectWrite { ServerAddress = ServerAddress };

			//dimensionality
			foreach (TSmartValue tempSv in Dimensions)
			{
				var type = (int)tempSv.ConstituantSmartValues["dimensionality"].GetValue();
				if (!type.Equals(0) && !type.Equals(20))
				{
					var svUnit = tempSv.ConstituantSmartValues["unit"];
					if (svUnit.State.Equals(TSmartValue.TPropertyStatus.VALID))
					{
						var sv = TSmartValueFactory.CreateSmartValue("obix:uri");
						sv.SetValue(svUnit.GetValue().ToString());
						var loc = string.Format("{0}{1}", tempSv.InstanceMetadata.Href, "unit/");
						write.AddObject(loc, sv);
					}
				}
			}

			if ((ret = write.Write(null, null)).Equals(TStatus.OK))
			{
				foreach (var tempUri in write.AddedURIList)
				{
					if (write.HasError(tempUri))
					{
						ret = TStatus.FAILED;
						break;
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Resets the device ID.
		/// </summary>
		/// <returns></returns>
		public TStatus ResetDeviceID()
		{
			TStatus ret;
			var write = new AppObjectWrite { ServerAddress = ServerAddress};

			//default device id is 0
			var sv = TSmartValueFactory.CreateSmartValue("obix:int");
			// The int value is sent in the NOT_INITIALIZED state rather than with a number set.
			sv.State = TSmartValue.TPropertyStatus.NOT_INITIALIZED;
			write.AddObject("/evox/config/bacnet_global/deviceId/", sv);

			if ((ret = write.Write(null, null)).Equals(TStatus.OK))
			{
				if (write.HasError("/evox/config/bacnet_global/deviceId/"))
				{
					ret = TStatus.FAILED;
				}
			}

			return ret;
		}
		
		/// <summary>
		/// Invokes reset operation.
		/// </summary>
		/// <returns></returns>
		public TStatus Reset()
		{
			return this.ExecuteOperation("/evox/config/reset/");
		}

		/// <summary>
		/// Resets the DB.
		/// </summary>
		/// <returns></returns>
		public TStatus ResetDb()
		{
			return this.ExecuteOperation("/evox/config/resetDb/");
		}

		/// <summary>
		/// Executes the operation.
		/// </summary>
		/// <param name="a_RelativeLocation">The a_ relative location.</param>
		/// <returns></returns>
		private TStatus ExecuteOperation(string a_RelativeLocation)
		{
			TStatus ret;
			// These operations take no arguments, so input and output are Nil values. An OK call
			// still becomes FAILED when the output reports an error.
			var appOperation = new AppOperation
			{
				ServerAddress = ServerAddress,
				RelativeLocation = a_RelativeLocation,
				InputValue = TSmartValueFactory.CreateSmartValue("obix:Nil"),
				OutputValue = TSmartValueFactory.CreateSmartValue("obix:Nil")
			};

			if ((ret = appOperation.PerformOperation(null, null)).Equals(TStatus.OK))
			{
				ret = !appOperation.HasOutputError() ? TStatus.OK : TStatus.FAILED;
			}
			return ret;
		}

		/// <summary>
		/// Gets the current settings of TTU.
		/// </summary>
		/// <param name="a_Stream">The a_ stream.</param>
		/// <returns>
		/// 0 - success , else - failure
		/// </returns>
		public TStatus GetSettings(MemoryStream a_Stream)
		{
			try
			{
				var transfer = new AppFileTransfer { ServerAddress = ServerAddress };
				// The file contents are written into a_Stream; any exception from the transfer is
				// turned into FAILED.
				return transfer.GetFileFromDevice(TTU_SETTING_FILE_NAME, TTU_SETTING_FILE_TYPE, a_Stream);
			}
			catch (Exception)
			{
			    return TStatus.FAILED;
			}
		}// end of "GetSettings"

		/// <summary>
		/// Sets the TTU setting.
		/// </summary>
		/// <param name="a_Stream">The a_ stream.</param>
		/// <returns>
		///  0 - success , else - failure
		/// </returns>
		public TStatus SetSettings(Stream a_Stream)
		{
			var transfer = new AppFileTransfer {ServerAddress = ServerAddress};
			// Rewinding first sends the whole stream even if the caller has already read or
			// written it. The stream is closed after the transfer whatever the status, so the
			// caller cannot reuse it.
			a_Stream.Position = 0;
			var ret = transfer.SendFileToDevice(TTU_SETTING_FILE_NAME, TTU_SETTING_FILE_TYPE, a_Stream);
			a_Stream.Close();
			return ret;
		}//end of "SetSettings"

		/// <summary>
		/// Sets the dimension unit.
		/// </summary>
		/// <param name="a_DimesionSV">The a_ demesion SV.</param>
		public void SetDimensionUnit(TSmartValue a_DimesionSV)
		{
			// The first cached dimension with the same dimensionality number gets the unit copied
			// in. With no match nothing changes. This only edits the cache; SaveDimensions or
			// SaveConfig sends it.
			var type = (int)a_DimesionSV.ConstituantSmartValues["dimensionality"].GetValue();
			foreach (TSmartValue tempSv in Dimensions)
			{
				var tempType = (int)tempSv.ConstituantSmartValues["dimensionality"].GetValue();
				if (tempType.Equals(type))
				{
					tempSv.ConstituantSmartValues["unit"].SetSmartValue("unit",
																									a_DimesionSV.ConstituantSmartValues["unit"]);
					return;
				}
			}
		}

		/// <summary>
		/// Retrieves the communication status.
		/// </summary>
		/// <returns></returns>
		public TSmartValue GetCommStatus()
		{
			// Returns null when the read is not OK or the status URI reports an error.
			TSmartValue ret = null;
			var appObj = new AppObjectRead();
			appObj.ServerAddress = ServerAddress;
			appObj.AddObject("/evox/config/commLoss/status/");
			if (appObj.Read(null, null).Equals(TStatus.OK))
			{
				if (!appObj.HasError("/evox/config/commLoss/status/"))
				{
					ret = appObj.GetObjectSmartValue("/evox/config/commLoss/status/");
				}
			}
			return ret;
		}

		/// <summary>
		/// Does nothing when MaxInfoFramesValue is 0 or less. When BacnetGlobal is set and
		/// BacnetMstp holds maxInfoFrames, that cached integer is used; otherwise a fresh obix:int
		/// is created. Exceptions are swallowed and the write status is ignored.
		/// </summary>
		public void UpdateMaxInfoFrames()
		{
		    try
		    {
		        if (MaxInfoFramesValue > 0)
		        {
		            TSmartInteger si;
		            if (BacnetGlobal != null && BacnetMstp.Contains("maxInfoFrames"))
		            {
		                si =
		                    BacnetMstp.ConstituantSmartValues["maxInfoFrames"] as TSmartInteger;
		            }
		            else
		            {
		                si = TSmartValueFactory.CreateSmartValue("obix:int") as TSmartInteger;
		            }

		            // For example, with a device value of 1 and MaxInfoFramesValue 1, nothing is
		            // written; with MaxInfoFramesValue 5, the value is set to 5 and written.
		            if ((int) si.GetValue() == MaxInfoFramesValue)
		            {
		                return; // no change to settings so don't update
		            }

		            // When si came from BacnetMstp, this changes the cached object itself, because
		            // TSmartInteger is a reference type, so BacnetMstp shows the new value as
		            // well.
		            si.SetValue(MaxInfoFramesValue);

		            var appObjectWrite = new AppObjectWrite {ServerAddress = ServerAddress};
		            appObjectWrite.AddObject("/evox/config/bacnet_mstp/link0/maxInfoFrames/", si);
		            appObjectWrite.Write(null, null);
		        }
		    }
		    catch (Exception)
		    {
		        //error
		    }
		}
	}
}
