/*
 * Declares the settings of the communication component under the name "comm" and registers each
 * setting with the value and type given here. ParamNames and the constructor are matched by
 * position, so the blocks are added from ParamNames[0] through ParamNames[7]. A new setting needs
 * both an array entry and a matching block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Net;

using TOPBase;

using BrilaLio;

namespace TOPKernel
{
    /// <summary>
    /// This class allows the communication module to be configured.
    /// The following parameters ship with this class:
    /// <para/>
    /// ReceiveThreadpoolSize
    /// <para/>
    /// SendThreadpoolSize
    /// <para/>
    /// ProtocolPlugins
    /// </summary> 
    class TCommunicationParameters : TComponentParameters
    {
        public static string[] ParamNames = new string[] { "ReceiveThreadpoolSize",
                "SendThreadpoolSize",
                "ProtocolPlugins",
                "InitInboundModems",
                "DeviceInstance",
                "NetworkNumber",
                "LocalIPAddress",
                "SubnetMask",
        };
        
        /// <summary>
        /// Each call makes a new read-only view over ParamNames that wraps the static array rather
        /// than copying it.
        /// </summary>
        public override ReadOnlyCollection<string> ParameterNames
        {
            get
            {
                return new ReadOnlyCollection<string>(ParamNames);
            }
        }

        public TCommunicationParameters() : base("comm")
        {
            // Both thread pool sizes start at 1, typed int.
            ParameterBlock parameterBlock = new ParameterBlock(ParamNames[0], 1, typeof(int));                
            Add(parameterBlock.Name, parameterBlock);

            parameterBlock = new ParameterBlock(ParamNames[1], 1,typeof(int));  
            Add(parameterBlock.Name, parameterBlock);

            // The plugin map starts null and is typed as a string-to-string dictionary.
            parameterBlock = new ParameterBlock(ParamNames[2], null, typeof(IDictionary<string, string>));
            Add(parameterBlock.Name, parameterBlock);

            parameterBlock = new ParameterBlock(ParamNames[3], false, typeof(Boolean));
            Add(parameterBlock.Name, parameterBlock);

           /* Default instance number for BACnet MSTP link controller */
            parameterBlock = new ParameterBlock(ParamNames[4], Int32.MaxValue, typeof(Int32));
            Add(parameterBlock.Name, parameterBlock);

            // NetworkNumber starts at 0, and both address entries that follow start at
            // IPAddress.Any.
            parameterBlock = new ParameterBlock(ParamNames[5], 0, typeof(Int32));
            Add(parameterBlock.Name, parameterBlock);

            parameterBlock = new ParameterBlock(ParamNames[6], IPAddress.Any, typeof(IPAddress));
            Add(parameterBlock.Name, parameterBlock);

            parameterBlock = new ParameterBlock(ParamNames[7], IPAddress.Any, typeof(IPAddress));
            Add(parameterBlock.Name, parameterBlock);
        }
    }
}
