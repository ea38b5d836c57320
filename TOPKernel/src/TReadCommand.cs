/*
 * Extends SmartDataCommand with a list of URIs to read and optional range settings held in a
 * ReadRangeParameters object. That object is created only by the Type setter, and every other
 * range property reads or writes through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics; // conditional attribute

using TOPBase;
using TOPKernel.TCommunicationMgr;
using TOPKernel.TCommunicationMgr.TProtocols;
using TObjectModel;
using TObjectMgr = TObjectModel.TObjectMgr;

namespace TOPKernel
{
    /// <summary>
    /// Summary description for TReadCommand.
    /// </summary>
    public abstract class TReadCommand : SmartDataCommand, IReadRangeParameters
    {
        private List<URI> m_Uris;
        /// <summary>
        /// This stays null until Type is set; until then, Type reports NoRange and RangeParameters
        /// returns null.
        /// </summary>
        private ReadRangeParameters _rangeParams;

        public enum RangeType
        {
            NoRange, All, ByPosition, BySequence, ByTime, TimeRange
        }

        protected TReadCommand()
        {
            m_Uris = new List<URI>();
        }
        /// <summary>
        /// Callers add URIs directly to this list, which starts empty and cannot be replaced.
        /// </summary>
        public ICollection<URI> UrisToRead
        {
            get { return m_Uris; }
        }

        /// <summary>
        /// Like every range property here except Type, this dereferences _rangeParams, so Type must
        /// be assigned first or the access throws NullReferenceException.
        /// </summary>
        public DateTime BeginTime
        {
            get { return _rangeParams.BeginTime; }
            set { _rangeParams.BeginTime = value; }
        }

        public int Count
        {
            get { return _rangeParams.Count; }
            set { _rangeParams.Count = value; }
        }

        public DateTime EndTime
        {
            get { return _rangeParams.EndTime; }
            set { _rangeParams.EndTime=value;}
        }

        public uint FirstSequenceNumber
        {
            get { return _rangeParams.FirstSequenceNumber; }
            set { _rangeParams.FirstSequenceNumber = value; }
        }

        public int RangeItemCount
        {
            get { return _rangeParams.RangeItemCount;}
            set { _rangeParams.RangeItemCount = value; }
        }

        public RangeType Type
        {
            get 
            {
                RangeType typeChoice = RangeType.NoRange;
                if (_rangeParams != null)
                {
                    typeChoice = _rangeParams.Type;
                }
                return typeChoice;
            }
            set 
            {
                // The first assignment creates the range object; later assignments change only its
                // Type and keep the other range values.
                if (_rangeParams == null)
                {
                    _rangeParams = new ReadRangeParameters();
                }
                _rangeParams.Type = value;
            }
        }

        public int ReferenceIndex
        {
            get { return _rangeParams.ReferenceIndex; }
            set { _rangeParams.ReferenceIndex = value;}
        }

        public DateTime ReferenceTime
        {
            get { return _rangeParams.ReferenceTime; }
            set { _rangeParams.ReferenceTime = value; }
        }

        /// <summary>
        /// This property is read-only here; the value comes from the range object.
        /// </summary>
        public TObjectMgr.TSmartBitString ResultFlags
        {
            get { return _rangeParams.ResultFlags; }
        }

        public TSmartData SmartData
        {
            get { return _rangeParams.SmartData; }
            set { _rangeParams.SmartData = value; }
        }

        /// <summary>
        /// Returns null when no range type has been set.
        /// </summary>
        public ReadRangeParameters RangeParameters
        {
            get { return _rangeParams; }
        }
    }
}
