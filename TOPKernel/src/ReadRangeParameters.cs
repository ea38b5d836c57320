/*
 * Holds the inputs and results of a range read as plain get/set properties, with no validation and
 * no side effects. It carries both a reference index with a count and begin and end times, next to
 * the range type. Which of these apply is not decided here. Result flags, item count, first
 * sequence number and the SmartData object are stored alongside them.
 */
using System;
using TOPBase;
using TOPKernel.TCommunicationMgr;
using TObjectModel;
using TObjectMgr = TObjectModel.TObjectMgr;

namespace TOPKernel
{
    /// <summary>
    /// Summary description for ReadRangeParameters.
    /// </summary>
    public class ReadRangeParameters : IReadRangeParameters
    {
        /// <summary>
        /// Null until SmartData is assigned.
        /// </summary>
        private TSmartData m_pDataObject;
        private TReadCommand.RangeType m_tRangeType;
        
        /// <summary>
        /// Count and ReferenceIndex accept any int, including negative values, unchanged.
        /// </summary>
        private int _count;
        private int _referenceIndex;
        
        private DateTime _beginTime;
        /// <summary>
        /// Stays DateTime.MinValue until EndTime is set.
        /// </summary>
        private DateTime _endTime;

        /// <summary>
        /// The setter can replace the bit string created in the constructor, including with null.
        /// </summary>
        private TObjectMgr.TSmartBitString m_pResultFlags;
        
        /// <summary>
        /// Both counters start at zero, and their setters store values unchecked.
        /// </summary>
        private int m_iItemCount;
        private uint m_uiFirstSequenceNumber;

        /// <summary>
        /// A new instance starts as NoRange with an empty result bit string; all other fields keep
        /// their default values.
        /// </summary>
        public ReadRangeParameters()
        {
            m_tRangeType = TReadCommand.RangeType.NoRange;
            m_pResultFlags = new TObjectMgr.TSmartBitString();
        }

        public int ReferenceIndex
        {
            get { return _referenceIndex; }
            set { _referenceIndex = value; }
        }

        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        /// <summary>
        /// ReferenceTime and BeginTime share one field, so setting either one overwrites the other.
        /// </summary>
        public DateTime ReferenceTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }

        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }

        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        public TReadCommand.RangeType Type
        {
            get { return m_tRangeType; }
            set { m_tRangeType = value; }
        }

        public TObjectMgr.TSmartBitString ResultFlags
        {
            get { return m_pResultFlags; }
            set { m_pResultFlags = value; }
        }

        public int RangeItemCount
        {
            get { return m_iItemCount; }
            set { m_iItemCount = value; }
        }

        public uint FirstSequenceNumber
        {
            get { return m_uiFirstSequenceNumber; }
            set { m_uiFirstSequenceNumber = value; }
        }

        public TSmartData SmartData
        {
            get { return m_pDataObject; }
            set { m_pDataObject = value; }
        }
    }
}
