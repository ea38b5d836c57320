namespace OPSupport
{
   using System;
   using System.Collections;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Reflection;
   using System.IO;
   using System.ServiceProcess;
   using System.Text;
   using System.Threading;

   /// <summary>
   /// Singleton class to handle communication with MC through oBIX protocol
   /// </summary>
   public sealed class TConnectionManager
   {
      private static TConnectionManager m_pUniqueInstance;
      private TOPKernel.TCommunicationMgr.ILink m_link;
      private TOPKernel.TCommand m_obixReadCmd;
      private TOPKernel.TOperationCommand m_obixOprCmd;
      private TOPKernel.TCommand m_obixWriteCmd;
      private bool m_LinkInitialized;
      private const string METADATAPATH = "\\OP\\Metadata\\trunk";
      private const string OBIXDLLPATH = "\\OP\\ToBIX.dll";
      private const string GENERAL_PLUGINS_PATH = "\\build_folder\\Tracer TU\\Program\\Plugins";

      private string m_serviceName;
      private ServiceController m_selectedService;
      private TimeSpan m_Timeout = new TimeSpan(0, 0, 10);

      private const string VAR_TOP_LVL_CHILLER_MODE = "/evox/var/MdeCmpnt1ChillerTopLevelMode/";
      private const string MODESYSTEM_TOP_LVL_CHILLER_MODE = "/evox/modeSystem/MdeCmpnt1ChillerTopLevelMode/";
      private const string RELATIVE_URI_FRONTPNL_AUTO_STOP = "/evox/var/Pltm1SrvtoolAutoStopStpt/";
      private const string VAR_CHILLER_RUNNING_INDICATOR = "/evox/var/Pltm1ChillerRunningIndicator/";

      /// <summary>
      /// Get LinkInitialized
      /// </summary>
      public bool LinkInitialized
      {
         get { return this.m_LinkInitialized; }
      }

      /// <summary>
      /// Instance of singleton class
      /// </summary>
      public static TConnectionManager UniqueInstance
      {
         // The inner null check repeats the outer one without a lock, so two threads that arrive
         // at the same time can each build and initialize an instance.
         get
         {
            if (m_pUniqueInstance == null)
            {
               if (m_pUniqueInstance == null)
               {
                  m_pUniqueInstance = new TConnectionManager();
                  // Init reaches the instance through m_pUniqueInstance, so the field must be
                  // assigned before Init runs. If Init throws, the field keeps a half-built
                  // instance whose LinkInitialized flag is false.
                  m_pUniqueInstance.Init();
               }
            }
            return m_pUniqueInstance;
         }
      }
      /// <summary>
      /// Set/Get the name of the service; setting it looks the service up.
      /// </summary>
      public string ServiceName
      {
         get
         {
            return m_serviceName;
         }
         set
         {
            m_serviceName = value;
            Find();
         }
      }
      /// <summary>
      /// Set/Get the selected service
      /// </summary>
      public ServiceController SelectedService
      {
         get
         {
            return m_selectedService;
         }
         set
         {
            m_selectedService = value;
         }
      }
      /// <summary>
      /// Set TimeOut
      /// </summary>
      public TimeSpan TimeOut
      {
         get
         {
            return m_Timeout;
         }
         set
         {
            m_Timeout = value;
         }
      }
      /// <summary>
      /// Initialize
      /// </summary>
      private void Init()
      {
         TOPBase.TLogMgr.TLogManager.UniqueInstance.Initialize();

         // Metadata has to be loaded before the protocol stack, because the link is created for
         // the ETOBIX protocol whose vendor metadata is activated here. The flag is set only after
         // both steps succeed.
         m_pUniqueInstance.InitMeta();
         m_pUniqueInstance.InitProtocolStack(true);
         m_LinkInitialized = true;
      }
      /// <summary>
      /// Initialize Meta
      /// </summary>
      private void InitMeta()
      {
         // The guard keeps a second Init call from Connect from loading metadata again. Protocol
         // stack setup in Init still runs each time.
         if (!m_LinkInitialized)
         {
            string path = GetGeneralPluginsFolderPath() + METADATAPATH;
            Console.WriteLine("Debug: Metadata path: " + path);
            TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog("Stack Loaded from Path: " + path);
            TOPBase.TStatus status = TMetadata.TMetadataManager.Initialize(path, null);
            if (status != TOPBase.TStatus.eOK)
            {
               throw new TConnectionManagerInitializeException("Metadata init failed - 1");
            }
            // Evox is a default metadata set for metadatamanager now
            status = TMetadata.TMetadataManager.SetVendorProductActive(TOPBase.TProtocolType.ETOBIX, -1, "evox");
            if (status != TOPBase.TStatus.eOK)
            {
               throw new TConnectionManagerInitializeException("Metadata init failed - 2");
            }
            status = TMetadata.TMetadataManager.InitVendor(TOPBase.TProtocolType.ETOBIX, -1);
            // eALREADY_EXISTS is accepted, so a vendor that was initialized earlier in the process
            // does not fail startup.
            if ((status != TOPBase.TStatus.eOK) && (status != TOPBase.TStatus.eALREADY_EXISTS))
            {
               throw new TConnectionManagerInitializeException("Metadata init failed - 3");
            }
         }
      }

      /// <summary>
      /// Initialize Protocol Stack
      /// </summary>
      private void InitProtocolStack(bool a_bSerializeRequest)
      {
         BrilaLio.IComponentParameters mgrParams = TOPKernel.TCommunicationMgr.TCommunicationManager.MakeParameters();
         String strOBIXPath = GetGeneralPluginsFolderPath() + OBIXDLLPATH;
         TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog("Stack Path: " + strOBIXPath);

         Dictionary<string, string> protocolPluginsTable = new Dictionary<string, string>();
         
         protocolPluginsTable.Add("TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TObixProtocolControllerAgent", strOBIXPath);
         
         mgrParams.SetParameter("ProtocolPlugins", protocolPluginsTable); 

         TOPBase.TStatus status = TOPKernel.TCommunicationMgr.TCommunicationManager.UniqueInstance.Initialize(mgrParams);

         if (status == TOPBase.TStatus.eOK)
         {
            BrilaLio.IComponentParameters linkParams = TOPKernel.TCommunicationMgr.TCommunicationManager.UniqueInstance.MakeLinkParameters(TOPBase.TProtocolType.ETOBIX);
            // The caller's flag decides whether requests are serialized.
            // ReInitializeCommunicationLink passes its USB flag straight through here.
            linkParams.SetParameter("SerializeRequests", a_bSerializeRequest);
            // TurnOffBinaryEvox is read only when a link is created, so changing it affects only
            // links made afterwards.
            linkParams.SetParameter("TurnOffBinaryEvox", TurnOffBinaryEvox);

            // Replaces the current link. Command objects cached in m_obixReadCmd, m_obixWriteCmd
            // and m_obixOprCmd were created from the previous link and are not rebuilt here.
            this.m_link = TOPKernel.TCommunicationMgr.TCommunicationManager.UniqueInstance.CreateLink(TOPBase.TProtocolType.ETOBIX, null, linkParams);
         }
         else
         {
            throw new TConnectionManagerInitializeException("Failed to initialize link");
         }

         if (this.m_link == null)
            throw new TConnectionManagerInitializeException("Failed to intialize link");

         // Connect the link
         status = m_link.Connect();
      }

      /// <summary>
      /// Reinitialize protocol stack
      /// </summary>
      /// <param name="a_bUsingUSB"></param>
      public void ReInitializeCommunicationLink(bool a_bUsingUSB)
      {
         InitProtocolStack(a_bUsingUSB);
      }
      /// <summary>
      /// Create communication link.
      /// </summary>
      /// <param name="a_bUsingUSB"></param>
      /// <returns></returns>
      public static TOPKernel.TCommunicationMgr.ILink CreateCommunicationLink(bool a_bUsingUSB)
      {
         TOPKernel.TCommunicationMgr.ILink returnLink = null;

         BrilaLio.IComponentParameters mgrParams = TOPKernel.TCommunicationMgr.TCommunicationManager.MakeParameters();
         string strOBIXPath = GetGeneralPluginsFolderPath() + OBIXDLLPATH;
         TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog("Stack Path: " + strOBIXPath);

         IDictionary<string, string> protocolPluginsTable = new Dictionary<string, string>();

         protocolPluginsTable.Add("TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TObixProtocolControllerAgent", strOBIXPath);

         mgrParams.SetParameter("ProtocolPlugins", protocolPluginsTable);

         TOPBase.TStatus status = TOPKernel.TCommunicationMgr.TCommunicationManager.UniqueInstance.Initialize(mgrParams);

         if (status == TOPBase.TStatus.eOK)
         {
            BrilaLio.IComponentParameters linkParams = TOPKernel.TCommunicationMgr.TCommunicationManager.UniqueInstance.MakeLinkParameters(TOPBase.TProtocolType.ETOBIX);
            linkParams.SetParameter("SerializeRequests", a_bUsingUSB);

            returnLink = TOPKernel.TCommunicationMgr.TCommunicationManager.UniqueInstance.CreateLink(TOPBase.TProtocolType.ETOBIX, null, linkParams);

            if (returnLink != null)
            {
               returnLink.Connect();
            }
         }

         return returnLink;
      }

      /// <summary>
      /// Uses the folder of this assembly when that folder ends with "Plugins". Otherwise it uses
      /// the application base directory, with the general plugins path appended when that directory
      /// does not already end with "Plugins". DirectoryInfo.FullName then normalizes the combined
      /// path.
      /// </summary>
      private static string GetGeneralPluginsFolderPath()
      {
         string strOPSupportDllPath = Assembly.GetExecutingAssembly().Location;
         // Strips the file name and keeps its folder.
         strOPSupportDllPath = Path.GetDirectoryName(strOPSupportDllPath);
         if (!strOPSupportDllPath.EndsWith("Plugins"))
         {
            string domainPath = "";
            domainPath = AppDomain.CurrentDomain.BaseDirectory;
            if (!domainPath.EndsWith("Plugins"))
            {
               domainPath = domainPath + GENERAL_PLUGINS_PATH;
            }
            DirectoryInfo err = new DirectoryInfo(domainPath);
            strOPSupportDllPath = err.FullName;
         }
         Console.WriteLine("Plugins Folder Path  : " + strOPSupportDllPath);
         return strOPSupportDllPath;
      }
      /// <summary>
      /// Connects to Tracer MC controller.
      /// </summary>
      /// <returns></returns>
      public bool Connect()
      {
         bool bConnected = false;
         if (!m_LinkInitialized)
         {
            m_pUniqueInstance.Init();
         }

         // Every call tries to connect again, even when the link is already connected.
         TOPBase.TStatus status = m_link.Connect();
         if (status == TOPBase.TStatus.eOK)
         {
            bConnected = true;
         }

         return bConnected;
      }
      /// <summary>
      /// Get Link object
      /// </summary>
      public TOPKernel.TCommunicationMgr.ILink Link
      {
         get { return m_link; }
      }

      /// <summary>
      /// Set/Get whether binary evox is turned off for new links.
      /// </summary>
      public static bool TurnOffBinaryEvox
      {
         get;
         set;
      }

      #region Create Smart Values, Smart Data
      
      /// <summary>
      /// CreateSmartValue
      /// </summary>
      /// <param name="a_SmartValType"></param>
      /// <returns></returns>
      public TObjectModel.TObjectMgr.TSmartValue CreateSmartValue(string a_SmartValType)
      {
         if (LinkInitialized)
         {
            return TObjectModel.TSmartValueFactory.CreateSmartValue(a_SmartValType);
         }
         else
         {
            throw new TConnectionManagerInitializeException("Failed to Initialize link to communicate.");
         }
      }

      /// <summary>
      /// This will create smart value for metadata a_strBaseContract. It will then look up child with name a_strElementToSpecialize
      /// and replace it with smart value created for a_strSpecializedContract. Binary representation of smart value will have 
      /// more number of read/write calls in case of specialization. It will be necessary to specialize obix requests to device
      /// whenever required.
      /// </summary>
      /// <param name="a_strBaseContract">Base smart value Type</param>
      /// <param name="a_strElementToSpecialize">Element to be specialized</param>
      /// <param name="a_strSpecializedContract">Specialized smart value Type</param>
      /// <returns>Final smart value resulting from specialization</returns>
      public TObjectModel.TObjectMgr.TSmartValue CreateSpecializedSmartValue(string a_strBaseContract, string a_strElementToSpecialize, string a_strSpecializedContract)
      {
         if (string.IsNullOrEmpty(a_strBaseContract))
         {
            throw new ArgumentException("a_strBaseContract");
         }
         if (string.IsNullOrEmpty(a_strSpecializedContract))
         {
            throw new ArgumentException( "a_strSpecializedContract");
         }
         TObjectModel.TObjectMgr.TSmartValue baseSmartValue = CreateSmartValue( a_strBaseContract);
         TObjectModel.TObjectMgr.TSmartValue specializedSmartValue = CreateSmartValue( a_strSpecializedContract);
         if(baseSmartValue == null)
         {
            throw new SmartValueCreateException("Can not create smart value for a_strBaseContract");
         }
         if(specializedSmartValue == null)
         {
            throw new SmartValueCreateException("Can not create smart value for a_strSpecializedContract");
         }
         TObjectModel.TObjectMgr.TSmartValue childSV = null;
         bool isSVToBeSpecialized = false;
         // A null element name means the base value itself is specialized. Otherwise the named
         // child is specialized and then put back into the base value under the same name.
         if (a_strElementToSpecialize == null)
         {
            childSV = baseSmartValue;
            isSVToBeSpecialized = true;
         }
         else
         {
            if (!baseSmartValue.Contains(a_strElementToSpecialize))
            {
               throw new SmartValueCreateException("Smart value with name " + a_strElementToSpecialize + "  Not Found");
            }
            childSV = baseSmartValue.GetSmartValue(a_strElementToSpecialize);
         }

         // Only an element whose metadata type is "obj" can be specialized. The cast assumes the
         // metadata implements IEvoxMetadata, and anything else fails here with a
         // NullReferenceException.
         if (string.CompareOrdinal((childSV.Metadata as TMetadata.IEvoxMetadata).ElementTypeName, "obj") != 0)
         {
            throw new SmartValueCreateException("Request specialization is not valid");
         }

         if (isSVToBeSpecialized)
         {
            CreateSpecializedSmartValue(ref baseSmartValue, specializedSmartValue);
         }
         else
         {
            CreateSpecializedSmartValue(ref childSV, specializedSmartValue);
            baseSmartValue.SetSmartValue(a_strElementToSpecialize, childSV);
         }
         return baseSmartValue;
      }


      /// <summary>
      /// Builds merged metadata from both values and copies name, state, relative URI, null flag
      /// and every non-null child from a_SV into a_svToBeReplaced. The ref parameter then points at
      /// that value, so the caller's variable now holds the specialized value and the original is
      /// dropped.
      /// </summary>
      private static void CreateSpecializedSmartValue(ref TObjectModel.TObjectMgr.TSmartValue a_SV, TObjectModel.TObjectMgr.TSmartValue a_svToBeReplaced)
      {
         TMetadata.IEvoxMetadata newMetadata = new TMetadata.TEvoxMetadataObjSpecialized(a_SV.Metadata as TMetadata.IEvoxMetadata, a_svToBeReplaced.Metadata as TMetadata.IEvoxMetadata);
         a_svToBeReplaced.Metadata = newMetadata;
         a_svToBeReplaced.Name = a_SV.Name;
         a_svToBeReplaced.State = a_SV.State;
         a_svToBeReplaced.RelativeURI = a_SV.RelativeURI;
         a_svToBeReplaced.IsNull = a_SV.IsNull;
         foreach (string strName in a_SV.ConstituantSmartValues.Keys)
         {
            TObjectModel.TObjectMgr.TSmartValue sv = a_SV.GetSmartValue(strName);
            if (sv != null)
            {
               a_svToBeReplaced.SetSmartValue(strName, sv);
            }
         }
         a_SV = a_svToBeReplaced;
      }
      /// <summary>
      /// To create Boolean smart value.
      /// </summary>
      /// <returns></returns>
      public TObjectModel.TObjectMgr.TSmartBoolean CreateBoolenSmartValue()
      {
         return CreateSmartValue("obix:bool") as TObjectModel.TObjectMgr.TSmartBoolean;
      }
      /// <summary>
      /// To create Integer smart value.
      /// </summary>
      /// <returns></returns>
      public TObjectModel.TObjectMgr.TSmartInteger CreateIntegerSmartValue()
      {
         return CreateSmartValue("obix:int") as TObjectModel.TObjectMgr.TSmartInteger;
      }
      /// <summary>
      /// To create Real smart value.
      /// </summary>
      /// <returns></returns>
      public TObjectModel.TObjectMgr.TSmartDouble CreateRealSmartValue()
      {
         return CreateSmartValue("obix:real") as TObjectModel.TObjectMgr.TSmartDouble;
      }
      /// <summary>
      /// To create String smart value.
      /// </summary>
      /// <returns></returns>
      public TObjectModel.TObjectMgr.TSmartString CreateStringSmartValue()
      {
         return CreateSmartValue("obix:str") as TObjectModel.TObjectMgr.TSmartString;
      }
      /// <summary>
      /// To create Enum string smart value.
      /// </summary>
      /// <returns></returns>
      public TObjectModel.TObjectMgr.TSmartString CreateEnumSmartValue()
      {
         return CreateSmartValue("obix:enum") as TObjectModel.TObjectMgr.TSmartString;
      }
      /// <summary>
      /// To create DateTime smart value.
      /// </summary>
      /// <returns></returns>
      public TObjectModel.TObjectMgr.TSmartDateTime CreateDateTimeSmartValue()
      {
         return CreateSmartValue("obix:abstime") as TObjectModel.TObjectMgr.TSmartDateTime;
      }
      /// <summary>
      /// To create Duration smart value.
      /// </summary>
      /// <returns></returns>
      public TObjectModel.TObjectMgr.TSmartDuration CreateDurationSmartValue()
      {
         return CreateSmartValue("obix:reltime") as TObjectModel.TObjectMgr.TSmartDuration;
      }
      /// <summary>
      /// To create URI smart value.
      /// </summary>
      /// <returns></returns>
      public TObjectModel.TObjectMgr.TSmartString CreateURISmartValue()
      {
         return CreateSmartValue("obix:uri") as TObjectModel.TObjectMgr.TSmartString;
      }
      /// <summary>
      /// To create List smart value.
      /// </summary>
      /// <returns></returns>
      public TObjectModel.TObjectMgr.TSmartValue CreateListSmartValue()
      {
         return CreateSmartValue("obix:list");
      }
      /// <summary>
      /// To create Reference smart value.
      /// </summary>
      /// <returns></returns>
      public TObjectModel.TObjectMgr.TSmartValue CreateReferenceSmartValue()
      {
         return CreateSmartValue("obix:ref");
      }
      /// <summary>
      /// To create Error smart value.
      /// </summary>
      /// <returns></returns>
      public TObjectModel.TObjectMgr.TSmartValue CreateErrorSmartValue()
      {
         return CreateSmartValue("obix:err");
      }
      
      #endregion

      #region oBIX Call back command - Read/Execute
      /// <summary>
      /// Create a command for operating on Operator Platform.
      /// </summary>
      public void CreateOBIXReadCommand(TObjectModel.TSmartData a_readData)
      {
         // Commands are created once and then reused. Each Create call only adds items, and
         // nothing here clears them, so every Execute sends all the items added so far.
         if (m_obixReadCmd == null)
         {
            m_obixReadCmd = m_link.CreateCommand(TOPKernel.TCommand.CommandType.eTypeRead);
         }
         m_obixReadCmd.AddItem(a_readData);
      }
      public TOPBase.TStatus ExecuteOBIXReadCommand()
      {
         if (!LinkInitialized)
         {
            throw new TConnectionManagerInitializeException("Failed to Initialize link to communicate.");
         }

         TOPBase.TStatus status = TOPBase.TStatus.eSTATUS_BASE;

         // Throws NullReferenceException when CreateOBIXReadCommand has not been called first.
         status = m_obixReadCmd.Execute();

         return status;
      }

      public void CreateOBIXWriteCommand(TObjectModel.TSmartData a_readData)
      {
         if (m_obixWriteCmd == null)
         {
            m_obixWriteCmd = m_link.CreateCommand(TOPKernel.TCommand.CommandType.eTypeWrite);
         }
         m_obixWriteCmd.AddItem(a_readData);
      }
      public TOPBase.TStatus ExecuteOBIXWriteCommand()
      {
         if (!LinkInitialized)
         {
            throw new TConnectionManagerInitializeException("Failed to Initialize link to communicate.");
         }

         TOPBase.TStatus status = TOPBase.TStatus.eSTATUS_BASE;

         status = m_obixWriteCmd.Execute();

         return status;
      }

      public void CreateOBIXOperationCommand(TObjectModel.TSmartData a_readData)
      {
         if (m_obixOprCmd == null)
         {
            m_obixOprCmd = (TOPKernel.TOperationCommand)m_link.CreateCommand(TOPKernel.TCommand.CommandType.eTypeOperation);
         }
         m_obixOprCmd.AddItem(a_readData);
      }
      public TOPBase.TStatus ExecuteOBIXOperationCommand()
      {
         if (!LinkInitialized)
         {
            throw new TConnectionManagerInitializeException("Failed to Initialize link to communicate.");
         }

         TOPBase.TStatus status = TOPBase.TStatus.eSTATUS_BASE;

         status = m_obixOprCmd.Execute();

         return status;
      }

      #endregion

      #region TSmartData

      /// <summary>
      /// To create SmartData.
      /// </summary>
      /// <returns></returns>
      public TObjectModel.TSmartData CreateSmartData()
      {
         if (!m_LinkInitialized)
         {
            throw new TConnectionManagerInitializeException("Failed to Initialize link to communicate.");
         }
         return TObjectModel.TSmartDataFactory.CreateSmartData();
      }

      /// <summary>
      /// To create SmartData with the specified metadata key.
      /// </summary>
      /// <param name="a_metadataKey">Metadata key</param>
      /// <returns>Created SmartData.</returns>
      public TObjectModel.TSmartData CreateSmartData(TMetadata.TMetadataKey a_metadataKey)
      {
         if (!m_LinkInitialized)
         {
            throw new TConnectionManagerInitializeException("Failed to Initialize link to communicate.");
         }

         return TObjectModel.TSmartDataFactory.CreateSmartData(a_metadataKey);
      }
      /// <summary>
      /// To create SmartData with the specified URI and metadata key.
      /// </summary>
      /// <param name="a_instURI"></param>
      /// <param name="a_metadataKey"></param>
      /// <returns>Created SmartData.</returns>
      public TObjectModel.TSmartData CreateSmartData(TOPBase.URI a_instURI, TMetadata.TMetadataKey a_metadataKey)
      {
         if (!LinkInitialized)
         {
            throw new TConnectionManagerInitializeException("Failed to Initialize link to communicate.");
         }
         return TObjectModel.TSmartDataFactory.CreateSmartData(a_instURI, a_metadataKey);
      }
      #endregion

      #region Read/Write oBIX objects

      /// <summary>
      /// Reads SmartValue from Controller.
      /// Creates smart value and smart data, executes the command and creates a suitable smart value using factory.
      /// </summary>
      /// <param name="a_SVType">Smart value Type</param>
      /// <param name="a_InstanceURI">Instance URI of smart data</param>
      /// <param name="a_RelativeURI">Relative URI to tag under smart data object</param>
      /// <returns></returns>
      public TObjectModel.TObjectMgr.TSmartValue ReadSmartValueFromController(string a_SVType, TOPBase.TEvoxURI a_InstanceURI, string a_RelativeURI)
      {
         // Goes through UniqueInstance, so the initialization check is applied even if this
         // instance was built another way.
         TObjectModel.TSmartData sd = UniqueInstance.CreateSmartData();
         TObjectModel.TObjectMgr.TSmartValue sv = UniqueInstance.CreateSmartValue(a_SVType);
         sd.InstanceURI = a_InstanceURI;
         sv.RelativeURI = a_RelativeURI;
         sd.AddSmartValue(a_RelativeURI, sv);
         TOPKernel.TReadCommand readCommand = (TOPKernel.TReadCommand)m_link.CreateCommand(TOPKernel.TCommand.CommandType.eTypeRead);
         readCommand.AddItem(sd);
         TOPBase.TStatus status = readCommand.Execute();
         if (status == TOPBase.TStatus.eOK)
         {
            // The read may replace the smart value stored under the relative URI. That case
            // returns the new object, not the one created above.
            TObjectModel.TObjectMgr.TSmartValue reqSV = sd.GetSmartValue(a_RelativeURI);
            if (reqSV != null)
            {
               if (reqSV != sv)
               {
                  sv = reqSV;
               }
            }
            return sv;
         }
         else
         {
            throw new SmartValueReadException("oBIX Read Command Failed, SmartValue not created.");
         }
      }

      /// <summary>
      /// Executes Read request.
      /// </summary>
      /// <param name="a_smartData"></param>
      /// <returns>Status</returns>
      public TOPBase.TStatus DoRead(TObjectModel.TSmartData a_smartData)
      {
         TOPKernel.TReadCommand readCommand = (TOPKernel.TReadCommand)m_link.CreateCommand(TOPKernel.TCommand.CommandType.eTypeRead);
         readCommand.AddItem(a_smartData);
         TOPBase.TStatus status = readCommand.Execute();
         return status;
      }
      /// <summary>
      /// Create SmartData for a given smart value and URI. Create a command with the SmartData, execute it and then return the status.
      /// </summary>
      /// <param name="a_SmartVal"></param>
      /// <param name="a_InstanceURI"></param>
      /// <param name="a_RelativeURI"></param>
      /// <returns>Status</returns>
      public TOPBase.TStatus WriteSmartValueToController(TObjectModel.TObjectMgr.TSmartValue a_SmartVal, TOPBase.TEvoxURI a_InstanceURI, string a_RelativeURI)
      {
         if (a_SmartVal == null)
         {
            throw new ArgumentNullException("a_SmartVal");
         }
         TObjectModel.TSmartData smartData = UniqueInstance.CreateSmartData();
         smartData.InstanceURI = a_InstanceURI;
         a_SmartVal.RelativeURI = a_RelativeURI;
         smartData.AddSmartValue(a_RelativeURI, a_SmartVal);
         TOPKernel.TWriteCommand writeCommand = (TOPKernel.TWriteCommand)m_link.CreateCommand(TOPKernel.TCommand.CommandType.eTypeWrite);
         writeCommand.AddItem(smartData);
         return writeCommand.Execute();
      }
      /// <summary>
      /// Executes the operation on the operator platform.
      /// </summary>
      /// <param name="a_Input"></param>
      /// <param name="a_Output"></param>
      /// <param name="a_InstanceURI"></param>
      /// <param name="a_RelativeURI"></param>
      /// <returns></returns>
      public TOPBase.TStatus ExecuteOperationOnController(TObjectModel.TObjectMgr.TSmartValue a_Input, TObjectModel.TObjectMgr.TSmartValue a_Output, string a_InstanceURI, string a_RelativeURI)
      {
         TOPKernel.TOperationCommand opCmd = (TOPKernel.TOperationCommand)m_link.CreateCommand(TOPKernel.TCommand.CommandType.eTypeOperation);
         // The URI is plain string concatenation, so the caller must supply the slashes between
         // the instance and relative parts.
         opCmd.URI = new TOPBase.TEvoxURI(a_InstanceURI + a_RelativeURI);
         opCmd.InputValue = a_Input;
         opCmd.OutputValue = a_Output;
         return opCmd.Execute();
      }

      #endregion
      #region Service Controller

      /// <summary>
      /// Finds Operator Platform generic service.
      /// </summary>
      /// <returns>Service Controller object</returns>
      public ServiceController Find()
      {
         if (string.IsNullOrEmpty(ServiceName))
         {
            throw new ArgumentNullException("Service Name", "Invalid/Null service name");
         }
         ServiceController[] services = ServiceController.GetServices();
         ServiceController service = null;
         foreach (ServiceController genericService in services)
         {
            if (string.CompareOrdinal(genericService.ServiceName, ServiceName) == 0)
            {
               service = genericService;
               break;
            }
         }
         m_selectedService = service;
         return service;
      }

      /// <summary>
      /// Stops Operator Platform service.
      /// </summary>
      /// <returns></returns>
      public bool Stop()
      {
         if (string.IsNullOrEmpty(ServiceName))
         {
            throw new ArgumentNullException("Service Name", "Invalid/Null service name");
         }
         // The ServiceName check does not cover SelectedService, which is null when Find found no
         // match. WaitForStatus throws System.ServiceProcess.TimeoutException when the state is
         // not reached within m_Timeout (10 seconds by default). A service that cannot stop still
         // gets that wait.
         if (SelectedService.Status != ServiceControllerStatus.Stopped)
         {
            if (SelectedService.CanStop)
            {
               SelectedService.Stop();
            }
            SelectedService.WaitForStatus(ServiceControllerStatus.Stopped, m_Timeout);
         }
         return true;
      }

      /// <summary>
      /// Start Operator Platform service
      /// </summary>
      /// <returns></returns>
      public bool Start()
      {
         if (string.IsNullOrEmpty(ServiceName))
         {
            throw new ArgumentNullException("Service Name", "Invalid/Null service name");
         }
         // A paused service is left paused, not started, and the method still returns true.
         if ((SelectedService.Status != ServiceControllerStatus.Running) && (SelectedService.Status != ServiceControllerStatus.Paused))
         {
            SelectedService.Start();
            SelectedService.WaitForStatus(ServiceControllerStatus.Running, m_Timeout);
         }
         return true;
      }

      /// <summary>
      /// Pause Operator Platform service.
      /// </summary>
      /// <returns></returns>
      public bool Pause()
      {
         if (string.IsNullOrEmpty(ServiceName))
         {
            throw new ArgumentNullException("Service Name", "Invalid/Null service name");
         }
         if (SelectedService.Status != ServiceControllerStatus.Paused)
         {
            if (SelectedService.CanPauseAndContinue)
            {
               SelectedService.Pause();
            }
            SelectedService.WaitForStatus(ServiceControllerStatus.Paused, m_Timeout);
         }
         return true;
      }

      /// <summary>
      /// Continue Operator Platform service
      /// </summary>
      /// <returns></returns>
      public bool Continue()
      {
         if (string.IsNullOrEmpty(ServiceName))
         {
            throw new ArgumentNullException("Service Name", "Invalid/Null service name");
         }
         if (SelectedService.Status != ServiceControllerStatus.Running)
         {
            if (SelectedService.CanPauseAndContinue)
            {
               SelectedService.Continue();
            }
            SelectedService.WaitForStatus(ServiceControllerStatus.Running, m_Timeout);
         }
         return true;
      }
      #endregion
      
      #region Add Device

      private string FormatServerAddress(string a_ServerAddress)
      {
         string strServerAddress = a_ServerAddress;

         if (!strServerAddress.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
         {
            strServerAddress = "http://" + strServerAddress;
         }

         if (-1 == strServerAddress.IndexOf("/evox", StringComparison.OrdinalIgnoreCase))
         {
            strServerAddress = TOPBase.URI.Add(strServerAddress, "/evox/");
         }

         return strServerAddress;
      }

      /// <summary>
      /// Add device to the Node List
      /// </summary>
      /// <param name="a_serverAddress">IPAddress, port and enpoint of the device.</param>
      /// <returns></returns>
      public TOPBase.TStatus AddDevice(string a_serverAddress)
      {
         if (LinkInitialized)
         {
            string serverAddress = FormatServerAddress(a_serverAddress);
            return m_link.AddDevice(new TOPBase.TEvoxURI(serverAddress));
         }
         else
         {
            throw new TConnectionManagerInitializeException("Failed to Initialize link to communicate.");
         }
      }
      
      /// <summary>
      /// Add device to the Node List
      /// </summary>
      /// <param name="a_serverAddress">IPAddress, port and enpoint of the device.</param>
      /// <returns></returns>
      public TOPBase.TStatus AddDevice(string a_serverAddress, out TObjectModel.TObjectMgr.TSmartValue a_DeviceSV, out bool a_SupportsBinary)
      {
         if (LinkInitialized)
         {
            TOPBase.TStatus status = TOPBase.TStatus.eUNKNOWN;

            a_DeviceSV = null;
            a_SupportsBinary = false;

            // These overloads need a link that implements IMelremexObix. With any other link,
            // nothing is sent and the result is eUNKNOWN, with the out values left at null and
            // false.
            TOPKernel.TCommunicationMgr.IMelremexObix melremexObix = m_link as TOPKernel.TCommunicationMgr.IMelremexObix;

            if (melremexObix != null)
            {
               string serverAddress = FormatServerAddress(a_serverAddress);

               status = melremexObix.AddDevice(new TOPBase.TEvoxURI(serverAddress), out a_DeviceSV, out a_SupportsBinary);
            }
            
            return status;
         }
         else
         {
            throw new TConnectionManagerInitializeException("Failed to Initialize link to communicate.");
         }
      }

      /// <summary>
      /// Add device to the Node List
      /// </summary>
      /// <param name="a_serverAddress">IPAddress, port and enpoint of the device.</param>
      /// <returns></returns>
      public TOPBase.TStatus AddDevice(string a_serverAddress, TObjectModel.TObjectMgr.TSmartValue a_DeviceSV, bool a_SupportsBinary)
      {
         if (LinkInitialized)
         {
            TOPBase.TStatus status = TOPBase.TStatus.eUNKNOWN;

            TOPKernel.TCommunicationMgr.IMelremexObix melremexObix = m_link as TOPKernel.TCommunicationMgr.IMelremexObix;

            if (melremexObix != null)
            {
               string serverAddress = FormatServerAddress(a_serverAddress);

               status = melremexObix.AddDevice(new TOPBase.TEvoxURI(serverAddress), a_DeviceSV, a_SupportsBinary);
            }
            
            return status;
         }
         else
         {
            throw new TConnectionManagerInitializeException("Failed to Initialize link to communicate.");
         }
      }


      /// <summary>
      /// Changes the Device ID for a device in the Node List
      /// </summary>
      /// <param name="a_FromDeviceId">Device ID that is currently in the list.</param>
      /// <param name="a_ToDeviceId">Device ID to which to change</param>
      /// <param name="a_KeepOriginal">KeepOriginal is set to true if the device should be added to the 
      ///   internal list without being discovered and to false if the device should be removed from the 
      ///   internal list and added again using the new ID</param>
      /// <returns></returns>
      public TOPBase.TStatus ChangeDeviceId(string a_FromDeviceId, string a_ToDeviceId, bool a_KeepOriginal)
      {
         if (LinkInitialized)
         {
            TOPBase.TStatus status = TOPBase.TStatus.eUNKNOWN;

            TOPKernel.TCommunicationMgr.IMelremexObix melremexObix = m_link as TOPKernel.TCommunicationMgr.IMelremexObix;

            if (melremexObix != null)
            {
               TOPBase.URI deviceFromId = new TOPBase.TEvoxURI(FormatServerAddress(a_FromDeviceId));
               TOPBase.URI deviceToId = new TOPBase.TEvoxURI(FormatServerAddress(a_ToDeviceId));

               status = melremexObix.ChangeDeviceId(deviceFromId, deviceToId, a_KeepOriginal);
            }

            return status;
         }
         else
         {
            throw new TConnectionManagerInitializeException("Failed to Initialize link to communicate.");
         }
      }
      /// <summary>
      /// Set network credentials for an IP address.
      /// </summary>
      /// <param name="a_serverAddress"></param>
      /// <param name="a_UserId"></param>
      /// <param name="a_Pwd"></param>
      /// <returns></returns>
      public TOPBase.TStatus SetNetworkCredentials(string a_serverAddress, string a_UserId, string a_Pwd)
      {
         return SetNetworkCredentials(a_serverAddress, a_UserId, a_Pwd, false);
      }
      /// <summary>
      /// Set network credentials for an IP address.
      /// </summary>
      /// <param name="a_serverAddress"></param>
      /// <param name="a_UserId"></param>
      /// <param name="a_Pwd"></param>
      /// <param name="a_EncodeToBase64"></param>
      /// <returns></returns>
      public TOPBase.TStatus SetNetworkCredentials(string a_serverAddress, string a_UserId, string a_Pwd, bool a_EncodeToBase64)
      {
         if (!a_serverAddress.StartsWith("http://", System.StringComparison.OrdinalIgnoreCase))
         {
            a_serverAddress = "http://" + a_serverAddress;
         }

         TOPBase.TStatus status;
         if (a_EncodeToBase64)
         {
            // Despite the variable name, the bytes are UTF-8. The user id is marked with a leading
            // "$" once it is encoded, and the password is not. For example, user "ab" becomes
            // "$YWI=".
            Encoding ascii = Encoding.UTF8;

            Byte[] encodedUserIdBytes = ascii.GetBytes(a_UserId);
            Byte[] encodedPwdBytes = ascii.GetBytes(a_Pwd);

            string strUserId = Convert.ToBase64String(encodedUserIdBytes);
            strUserId = "$" + strUserId;
            string strPwd = Convert.ToBase64String(encodedPwdBytes);

            status = m_link.SetNetworkCredentials(new TOPBase.TEvoxURI(a_serverAddress), strUserId, strPwd);
         }
         else
         {
            status = m_link.SetNetworkCredentials(new TOPBase.TEvoxURI(a_serverAddress), a_UserId, a_Pwd);
         }

         return status;
      }
      /// <summary>
      /// find the unit display symbol from metadata for a unit.
      /// </summary>
      /// <param name="a_strUnitsUri"></param>
      /// <returns></returns>
      public string GetUnitsDisplaySymbol(string a_strUnitsUri)
      {
         string strUnit = null;
         if (!string.IsNullOrEmpty(a_strUnitsUri))
         {
            TMetadata.IMetadata md = null;
            TOPBase.TStatus status = TMetadata.TMetadataManager.Get(a_strUnitsUri, out md);
            if (status == TOPBase.TStatus.eOK)
            {
               TMetadata.IEvoxMetadata evoxmd = md as TMetadata.IEvoxMetadata;
               if (evoxmd != null)
               {
                  TMetadata.IEvoxMetadata strunit = evoxmd.GetChildByName("symbol");
                  // The symbol is returned only when the "symbol" child is a "str" element.
                  // Otherwise, or when the URI is empty or the lookup fails, the result is null.
                  if ((strunit != null) && (string.CompareOrdinal(strunit.ElementTypeName, "str") == 0))
                     strUnit = strunit.Value as String;
               }
            }
         }
         return strUnit;
      }
      #endregion

      /// <summary>
      /// Sends stop command to CM through front panel automated stop.
      /// </summary>
      /// <param name="serverAddress"></param>
      /// <param name="bw"></param>
      /// <param name="e"></param>
      /// <returns></returns>
      public void SendFrontPanelStopCommand(string serverAddress, BackgroundWorker bw, DoWorkEventArgs e)
      {
         if (serverAddress == null)
         {
            throw new ArgumentNullException("serverAddress");
         }

         // The auto-stop operation is invoked on the "write" child of the setpoint, with the enum
         // value "R0".
         string relativeURIFrontPanelAutoStop = RELATIVE_URI_FRONTPNL_AUTO_STOP + "write";
         string stopvalue = "R0";

         TObjectModel.TObjectMgr.TSmartValue smartValue = CreateSmartValue("obix:enum");
         // Output and input are the same object, so after the operation the comparison below
         // checks that the value written is still in it.
         TObjectModel.TObjectMgr.TSmartValue outPut = smartValue;

         if (smartValue != null)
         {
            OPSupport.App.AppOperation appOperation = new OPSupport.App.AppOperation();
            appOperation.ServerAddress = serverAddress;

            // Using R0 for Stop option for Front panel Automaic Stop            
            smartValue.SetValue(stopvalue);
            
            appOperation.RelativeLocation = relativeURIFrontPanelAutoStop;
            appOperation.InputValue = smartValue;
            appOperation.OutputValue = outPut;
            TOPBase.TStatus status = appOperation.PerformOperation(null, null);
            if (status == TOPBase.TStatus.eOK)
            {
               if (appOperation.HasOutputError() == true)
               {
                  throw new SmartValueReadException(appOperation.GetOutputErrorMessage);
               }
               // The operation echoes the written value, so a match with "R0" means the controller
               // accepted the stop request. Progress polling starts only in that case; any other
               // result is reported as a failed mode change.
               if ((string) appOperation.OutputValue.GetValue() == smartValue.GetValue().ToString())
               {
                  RefreshStopCommandProgress(serverAddress, bw, e);
               }
               else
               {
                  throw new SmartValueReadException("Unable to change the chiller top level mode. Please try again.");
               }
            }
            else
            {
               throw new SmartValueReadException("Operator Platform Operation command failed, Error code : " + status.ToString());
            }
         }
      }
      /// <summary>
      /// Reads Operator Platform variable for stop command progress, and 
      /// report progress as it reads the values. until it reads R1 from
      /// OP variable.
      /// </summary>
      /// <param name="a_serverAddress"></param>
      /// <param name="a_bw"></param>
      /// <param name="a_ea"></param>
      private void RefreshStopCommandProgress(string a_serverAddress, BackgroundWorker a_bw, DoWorkEventArgs a_ea)
      {
         string ChillerIdle = "R1";

         // Initialize Smart value
         OPSupport.App.AppObjectRead appObjectRead = new OPSupport.App.AppObjectRead();
         appObjectRead.ServerAddress = a_serverAddress;

         int percentageComplete = 0;
         string stopStatus = "";
         do
         {
            try
            {
               StringBuilder subMode = new StringBuilder();
               appObjectRead.ClearAllUri();

               // Add objects for reading to appObjectRead
               appObjectRead.AddObject(VAR_TOP_LVL_CHILLER_MODE);
               appObjectRead.AddObject(MODESYSTEM_TOP_LVL_CHILLER_MODE);

               // invoke read 
               TOPBase.TStatus retVal = appObjectRead.Read(null, null);
               if (retVal == TOPBase.TStatus.eOK)
               {
                  if (appObjectRead.HasError(VAR_TOP_LVL_CHILLER_MODE) == true)
                  {
                     throw new SmartValueReadException(appObjectRead.GetErrorMessage(VAR_TOP_LVL_CHILLER_MODE));
                  }
                  stopStatus = (string)((appObjectRead.GetObjectSmartValue(VAR_TOP_LVL_CHILLER_MODE)).GetValue());

                  TObjectModel.TObjectMgr.TSmartValue TopLvlModeSmartValue = appObjectRead.GetObjectSmartValue(MODESYSTEM_TOP_LVL_CHILLER_MODE);

                  // Generating the sub mode string.
                  subMode.Append(GetDisplayName(TopLvlModeSmartValue));
                  subMode.Append(" : ");
                  subMode.Append(GetDisplay(TopLvlModeSmartValue));
                  subMode.Append(" ::   ");
                  // Each entry of the "submodes" child must itself have an "extraModeInfo" child;
                  // the casts and lookups here assume that shape, and any exception ends this pass
                  // and is caught below.
                  foreach (TObjectModel.TObjectMgr.TSmartValue subModes in ((TObjectModel.TObjectMgr.TSmartValue)TopLvlModeSmartValue.GetSmartValue("submodes")).ConstituantSmartValues.Values)
                  {
                     foreach (TObjectModel.TObjectMgr.TSmartValue submode in ((TObjectModel.TObjectMgr.TSmartValue)subModes.GetSmartValue("extraModeInfo")).ConstituantSmartValues.Values)
                     {
                        subMode.Append(GetDisplayName(submode));
                        subMode.Append(" : ");
                        subMode.Append(GetDisplay(submode));
                        subMode.Append("    ");
                     }
                  }

                  // Update % Complete, and status message.
                  // We are using the same timeout for operation, and monitoring the progress.
                  // Hence, the roll-over is necessary for continuing update to progress bar.
                  if (percentageComplete > 99)
                  {
                     percentageComplete = 99;
                  }
                  else
                  {
                     percentageComplete++;
                  }
                  if (a_bw != null)
                  {
                     a_bw.ReportProgress(percentageComplete, subMode.ToString());
                  }

                  // Sleep to accomodate the refresh
                  Thread.Sleep(2000);
               }
               else
               {
                  throw new SmartValueReadException("Operator Platform Operation command failed, Error code : " + retVal.ToString());
               }
            }
            catch(Exception ex)
            {
               Console.WriteLine(ex.Message);
               if ((a_bw != null) && a_bw.CancellationPending)
               {
                  if (a_ea != null)
                  {
                     a_ea.Cancel = true;
                  }
                  return;
               }
               // Sleep before the next attempt
               Thread.Sleep(2000);
            }
         } while (ChillerIdle != stopStatus);

         bool chillerStopped = false;

         // The second phase waits until IsChillerStopped sees both the front-panel auto-stop value
         // and the running indicator at "R0". An exception thrown there is not caught, so a read
         // failure ends the whole stop sequence.
         do
         {
            chillerStopped = IsChillerStopped(a_serverAddress);

            if (!chillerStopped)
            {
               // Update % Complete, and status message.
               // We are using the same timeout for operation, and monitoring the progress.
               // Hence, the roll-over is necessary for continuing update to progress bar.
               if (percentageComplete > 99)
               {
                  percentageComplete = 99;
               }
               else
               {
                  percentageComplete++;
               }
               if (a_bw != null)
               {
                  a_bw.ReportProgress(percentageComplete, "Stopping the chiller...");
               }
            }

            // Sleep to accomodate the refresh
            Thread.Sleep(2000);
         }
         while (!chillerStopped);

         // stopStatus can only be "R1" here, because the first loop exits on nothing else, so the
         // final message is always "Chiller Stopped.".
         if (stopStatus.Equals("R1"))
         {
            stopStatus = "Chiller Stopped.";
         }

         if (a_bw != null)
         {
            a_bw.ReportProgress(100, stopStatus);
         }
         Thread.Sleep(1000);
      }
      /// <summary>
      /// Used to get the display value of the input smart value.
      /// </summary>
      /// <param name="sv"></param>
      /// <returns></returns>
      private string GetDisplay(TObjectModel.TObjectMgr.TSmartValue sv)
      {
         // Per-instance metadata, when present, takes precedence over the type metadata.
         TMetadata.IMetadata metadata = sv.InstanceMetadata;

         if (metadata != null)
         {
            return metadata.Display;
         }
         else
         {
            return (sv.Metadata).Display;
         }
      }
      /// <summary>
      /// Used to get the display name of the input metadata.
      /// </summary>
      /// <param name="sv"></param>
      /// <returns></returns>
      private string GetDisplayName(TObjectModel.TObjectMgr.TSmartValue sv)
      {
         TMetadata.IMetadata metadata = sv.InstanceMetadata;

         if (metadata != null)
         {
            return metadata.DisplayName;
         }
         else
         {
            return sv.Metadata.DisplayName;
         }
      }
      /// <summary>
      /// Returns true if chiller is not running.
      /// </summary>
      /// <param name="a_serverAddress">Address of chiller.</param>
      /// <returns></returns>
      public bool IsChillerStopped(string a_serverAddress)
      {
         bool isChillerStopped = false;
         if (a_serverAddress == null)
         {
            throw new ArgumentNullException("serverAddress");
         }

         // These values are handed to the read, and the ones it returns replace them after the
         // read.
         TObjectModel.TObjectMgr.TSmartValue frontpanelAutoStopSmartValue = CreateSmartValue("obix:enum");
         TObjectModel.TObjectMgr.TSmartValue ChillerRunningindicatorSmartValue = CreateSmartValue("obix:enum");

         OPSupport.App.AppObjectRead appObjectRead = new OPSupport.App.AppObjectRead();
         appObjectRead.ServerAddress = a_serverAddress;

         appObjectRead.AddObject(RELATIVE_URI_FRONTPNL_AUTO_STOP, frontpanelAutoStopSmartValue);
         appObjectRead.AddObject(VAR_CHILLER_RUNNING_INDICATOR, ChillerRunningindicatorSmartValue);

         TOPBase.TStatus status = appObjectRead.Read(null, null);
         if (status == TOPBase.TStatus.eOK)
         {
            frontpanelAutoStopSmartValue = appObjectRead.GetObjectSmartValue(RELATIVE_URI_FRONTPNL_AUTO_STOP);
            ChillerRunningindicatorSmartValue = appObjectRead.GetObjectSmartValue(VAR_CHILLER_RUNNING_INDICATOR);
            if (appObjectRead.HasError(RELATIVE_URI_FRONTPNL_AUTO_STOP) == true)
            {
               throw new SmartValueReadException(appObjectRead.GetErrorMessage(RELATIVE_URI_FRONTPNL_AUTO_STOP));
            }
            if (appObjectRead.HasError(VAR_CHILLER_RUNNING_INDICATOR) == true)
            {
               throw new SmartValueReadException(appObjectRead.GetErrorMessage(VAR_CHILLER_RUNNING_INDICATOR));
            }
            string frontpanelStopStatus = frontpanelAutoStopSmartValue.GetValue().ToString();
            string chillerRunningIndicatorStatus = ChillerRunningindicatorSmartValue.GetValue().ToString();

            // The chiller counts as stopped only when both values read "R0". Any other combination
            // returns false and the caller keeps polling.
            if (frontpanelStopStatus.Equals("R0") && chillerRunningIndicatorStatus.Equals("R0"))
            {
               isChillerStopped = true;
            }
         }
         else
         {
            throw new SmartValueReadException("Operator Platform Operation command failed, Error code : " + status.ToString());
         }
         return isChillerStopped;
      }
   }
}
