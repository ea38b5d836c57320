/*
 * Builds a chiller's equipment role by reading one object from the controller server. The server
 * read fetches the object at the base URI, picks its child container, and registers one RoleInfo
 * per entry, keyed by the entry's href and addressed under the base URI. Stream reads and writes,
 * and server writes, throw NotSupportedException.
 */
using System;
using System.IO;

using OPSupport.App;
using TObjectModel.TObjectMgr;

using System.ComponentModel;
using TOPBase;


namespace OPSupport.Roles.Documents
{
    public class UC800EquipmentRole : EquipmentRole
    {
        /// <summary>
        /// URI of the server object that is read, and the prefix of every registered role's Uri.
        /// </summary>
        static readonly string CHILLER_EQUIPMENT_ROLE_URI = "/evox/var/";
        public UC800EquipmentRole(string a_strEquipmentType)
            : base(a_strEquipmentType, DeviceType.UC800)
        {
        }

        #region Copy Constructor
        /// <summary>
        /// The null check runs only after the base copy constructor has received a_srcDoc.
        /// </summary>
        public UC800EquipmentRole(UC800EquipmentRole a_srcDoc) : base(a_srcDoc)
        {
            if (a_srcDoc == null)
            {
                throw new ArgumentNullException("a_srcDoc");
            }
        }
        #endregion

        #region IRole implementation

        /// <summary>
        /// Gets the deep copy of the current role
        /// </summary>
        /// <returns></returns>
        public override IRole DeepCopy()
        {
            // Goes through the copy constructor, so the copy holds whatever state the base copy
            // constructor duplicates.
            return new UC800EquipmentRole(this);
        }
        #endregion

        #region File based read and write is not implemented
        public override bool ReadRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs, Stream a_Stream)
        {
            throw new NotSupportedException("This method is not supported for UC800 equipment Role");
        }

        public override bool WriteRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs, Stream a_Stream)
        {
            throw new NotSupportedException("This method is not supported for UC800 equipment Role");
        }

        #endregion
        #region Server Read
        /// <summary>
        /// Read the Equipment role of Chiller
        /// </summary>
        /// <param name="a_backgroundWorker"></param>
        /// <param name="a_eventArgs"></param>
        public override TStatus ReadRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            // The worker and event arguments are not used, and no result is written to a_eventArgs
            // here.
            return ReadEquipmentRoleForChiller(GetServerAddress());
        }
        /// <summary>
        /// Writes the equipment role back to the location specified in Meta file
        /// </summary>
        /// <param name="a_backgroundWorker"></param>        
        /// <param name="a_eventArgs"></param>        
        public override TStatus WriteRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            throw new NotSupportedException("This method is not supported for UC800 equipment Role");
        }

        /// <summary>
        /// Read the equipment role
        /// </summary>
        /// <param name="a_serverAddress"></param>
        TStatus ReadEquipmentRoleForChiller(string a_serverAddress)
        {
            //get the document here
            AppObjectRead objRead = new AppObjectRead();
            // A read status other than OK is returned as is. FAIL is returned when the read
            // succeeded overall but reported an error for this URI.
            objRead.ServerAddress = a_serverAddress;
            objRead.AddObject(CHILLER_EQUIPMENT_ROLE_URI);
            TStatus status = objRead.Read(null, null);
            if (status != TStatus.OK)
            {
                return status;
            }
            if (objRead.HasError(CHILLER_EQUIPMENT_ROLE_URI))
            {
                return TStatus.FAIL;
            }

            // The container is "variables" if present, otherwise "EvoxUnNamed2". With neither, no
            // roles are added and OK is still returned.
            TSmartValue val = objRead.GetObjectSmartValue(CHILLER_EQUIPMENT_ROLE_URI);
            TSmartValue secondLevel = null;
            if (val.Contains("variables"))
            {
                secondLevel = val.GetSmartValue("variables");
            }
            else if (val.Contains("EvoxUnNamed2"))
            {
                secondLevel = val.GetSmartValue("EvoxUnNamed2");
            }

            if (secondLevel != null)
            {
                foreach (TSmartValue tempVal in secondLevel.ConstituantSmartValues.Values)
                {
                    // Entries whose href is null are skipped. Example: href "abc" registers role
                    // key "abc" with Uri "/evox/var/abc".
                    string strXirUrl = ((TMetadata.IPropertyAttributes)tempVal.InstanceMetadata).Href;
                    if (strXirUrl != null)
                    {
                        RoleInfo infoCalibrationGroup = new RoleInfo(strXirUrl);
                        infoCalibrationGroup.Uri = CHILLER_EQUIPMENT_ROLE_URI + strXirUrl;
                        AddRole(infoCalibrationGroup);
                    }
                }
            }
            return status;
        }        
        #endregion
    }
}
