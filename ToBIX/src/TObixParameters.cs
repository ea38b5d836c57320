/*
 * Declares the oBIX link's configuration block, named "evox", with three typed parameters and
 * their defaults. Request serialization is off, the timeout is -1 milliseconds, and the binary
 * client is left on.
 */
using System;
using System.Collections.ObjectModel;
using BrilaLio;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX
{
    internal class TObixParameters : TComponentParameters
    {
        /// <summary>
        /// The constructor picks names by index, so each position here must stay paired with the
        /// default and type given for it below. The array is public and static, shared by every
        /// instance and by the link's ParameterNames.
        /// </summary>
        public static string[] ParamNames = new String[] { "SerializeRequests", "TimeoutMilliseconds", "TurnOffBinaryEvox"};
        #region Constructor
        public TObixParameters()
            : base("evox")
        {
            //
            // Serialize requests. Default is false.
            //
            ParameterBlock blockSerialize = new ParameterBlock(TObixParameters.ParamNames[0], false, typeof(Boolean));
            Add(blockSerialize.Name, blockSerialize);
            //
            // Set the request timeout in milliseconds. Default is -1
            //
            ParameterBlock blockTimeout = new ParameterBlock(TObixParameters.ParamNames[1], -1, typeof(int));
            Add(blockTimeout.Name, blockTimeout);
            //
            // TRUE = Turn off the binary client
            // Default is false
            //
            ParameterBlock blockTurnOffBinaryEvox = new ParameterBlock(TObixParameters.ParamNames[2], false, typeof(Boolean));
            Add(blockTurnOffBinaryEvox.Name, blockTurnOffBinaryEvox);
        }
        #endregion

        public override ReadOnlyCollection<string> ParameterNames
        {
            // Each read builds a new read-only wrapper over the same shared array.
            get { return new ReadOnlyCollection<string>(ParamNames); }
        }
    }
}
