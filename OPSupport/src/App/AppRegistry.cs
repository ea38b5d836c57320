using TObjectModel.TObjectMgr;
using TOPBase;

namespace OPSupport.App
{
    /// <summary>
    /// Tools for registry access
    /// </summary>
    internal class AppRegistry : AppBase, IAppRegistry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AppRegistry"/> class.
        /// </summary>
        public AppRegistry()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppRegistry"/> class.
        /// </summary>
        /// <param name="a_ServerAddress">The a_ server address.</param>
        public AppRegistry(string a_ServerAddress)
        {
            ServerAddress = a_ServerAddress;
        }

        /// <summary>
        /// Adds this instance.
        /// </summary>
        /// <returns></returns>
        public TStatus Add()
        {
            // Add, AddUnique, Delete, DeleteUri, Rename and ChangeOwner are not supported and
            // always return UNKNOWN_COMMAND_ID.
            return TStatus.UNKNOWN_COMMAND_ID;
        }

        /// <summary>
        /// Adds the unique.
        /// </summary>
        /// <returns></returns>
        public TStatus AddUnique()
        {
            return TStatus.UNKNOWN_COMMAND_ID;
        }

        /// <summary>
        /// Performs the delete operation. It's depreciated.
        /// </summary>
        /// <returns></returns>
        public TStatus Delete()
        {
            return TStatus.UNKNOWN_COMMAND_ID;
        }

        /// <summary>
        /// Performs the delete uri.
        /// </summary>
        /// <returns></returns>
        public TStatus DeleteUri()
        {
            return TStatus.UNKNOWN_COMMAND_ID;
        }

        /// <summary>
        /// Performs the query for uri operation.
        /// </summary>
        /// <param name="a_Uri">The a_ URI.</param>
        /// <param name="a_OutSV">The a_ out SV.</param>
        /// <returns></returns>
        public TStatus QueryForUri(string a_Uri, out TSmartValue a_OutSV)
        {
            TSmartValue InXV = TConnectionManager.UniqueInstance.CreateSmartValue("obix:uri");
            InXV.SetValue(a_Uri);
            // The output starts as a Nil value, so DoOperation has a non-null output to pass
            // along.
            a_OutSV = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");

            return DoOperation("/evox/registry/queryForUri", InXV, ref a_OutSV);
        }

        /// <summary>
        /// Performs the query for name operation.
        /// </summary>
        /// <param name="a_Name">The a_ name.</param>
        /// <param name="a_OutSV">The a_ out SV.</param>
        /// <returns></returns>
        public TStatus QueryForName(string a_Name, out TSmartValue a_OutSV)
        {
            // Names are sent as a string smart value, while the URI and owner queries send an
            // obix:uri.
            TSmartValue InXV = TConnectionManager.UniqueInstance.CreateStringSmartValue();
            InXV.SetValue(a_Name);
            a_OutSV = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");
            return DoOperation("/evox/registry/queryForName", InXV, ref a_OutSV);
        }

        /// <summary>
        /// Performs the query for owner operation.
        /// </summary>
        /// <param name="a_Uri">The a_ URI.</param>
        /// <param name="a_OutSV">The a_ out SV.</param>
        /// <returns></returns>
        public TStatus QueryForOwner(string a_Uri, out TSmartValue a_OutSV)
        {
            TSmartValue InXV = TConnectionManager.UniqueInstance.CreateSmartValue("obix:uri");
            InXV.SetValue(a_Uri);
            a_OutSV = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");
            return DoOperation("/evox/registry/queryForOwner", InXV, ref a_OutSV);
        }

        /// <summary>
        /// Performs the rename operation.
        /// </summary>
        /// <returns></returns>
        public TStatus Rename()
        {
            return TStatus.UNKNOWN_COMMAND_ID;
        }

        /// <summary>
        /// Performs the change owner operation.
        /// </summary>
        /// <returns></returns>
        public TStatus ChangeOwner()
        {
            return TStatus.UNKNOWN_COMMAND_ID;
        }

        /// <summary>
        /// Performs an operation. Here we assume the incomming TSmartValue is T object, so we directly change the ref parameter.
        /// </summary>
        /// <param name="a_RelativeLocation">The a_ relative location.</param>
        /// <param name="l_InSV">The l_ in SV.</param>
        /// <param name="l_OutSV">The l_ out SV.</param>
        /// <returns></returns>
        public TStatus DoOperation(string a_RelativeLocation, TSmartValue l_InSV, ref TSmartValue l_OutSV)
        {
            var ret = TStatus.OK;
            var appOperation = new AppOperation
                                   {
                                       ServerAddress = ServerAddress,
                                       RelativeLocation = a_RelativeLocation,
                                       InputValue = l_InSV,
                                       OutputValue = l_OutSV
                                   };

            // l_OutSV is only replaced when the operation succeeds with no output error; otherwise
            // the caller keeps the Nil placeholder.
            if ((ret = appOperation.PerformOperation(null, null)).Equals(TStatus.OK))
            {
                if (appOperation.HasOutputError())
                {
                    ret = TStatus.FAILED;
                }
                else
                {
                    l_OutSV = appOperation.OutputValue;
                }
            }
            return ret;
        }
    }
}
