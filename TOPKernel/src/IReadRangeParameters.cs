/*
 * Declares the settable parameters of a range read: start and end times, first sequence number,
 * counts, range kind, reference index and time, the smart data involved, and the result flags.
 */
namespace TOPKernel
{
    using System;
    using TObjectModel;
    using TObjectModel.TObjectMgr;
    using TOPKernel.TCommunicationMgr;
    using TOPKernel.TCommunicationMgr.TProtocols;

    internal interface IReadRangeParameters
    {
        DateTime BeginTime {get;set;}
        int Count {get;set;}
        DateTime EndTime {get;set;}
        uint FirstSequenceNumber{get;set;}
        int RangeItemCount{get;set;}
        TReadCommand.RangeType Type{get;set;}
        int ReferenceIndex {get;set;}
        DateTime ReferenceTime {get;set;}
        /// <summary>
        /// ResultFlags has no setter, so callers cannot replace the flag object through this
        /// interface.
        /// </summary>
        TSmartBitString ResultFlags {get;}
        TSmartData SmartData {get;set;}
    }
}
