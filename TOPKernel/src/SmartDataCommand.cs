/*
 * Walks a list of smart data items and turns each one into protocol data units, handing out one
 * unit per ProcessNextCommandItem call until that call returns false. For each item, the derived
 * EncodeRequest fills RequestsTable with PDU lists keyed by service choice. GetNextPDU then steps
 * through that table and publishes the current PDU and its key in NextPdu and NextServiceChoice.
 * Three lazily built enumerators, over items, table entries and one entry's PDUs, keep the
 * position between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics; // conditional attribute

using TOPBase;
using TOPKernel.TCommunicationMgr;
using TOPKernel.TCommunicationMgr.TProtocols;
using TObjectModel;

namespace TOPKernel
{
    /// <summary>
    /// Summary description for TSmartDataCommand.
    /// </summary>
    public class SmartDataCommand : TCommand
    {
        private TSmartData _nextSmartData;
        /// <summary>
        /// This must be assigned through RequestsTable before the first ProcessNextCommandItem
        /// call, because GetNextPDU reads its Count without a null check.
        /// </summary>
        private IDictionary<int, IList<TPdu>> _requestTable;
        private TPdu _nextPdu;
        private int _nextServiceChoice;

        private IEnumerator<TSmartData> m_SmartDataEnumerator;
        private IEnumerator<KeyValuePair<int, IList<TPdu>>> m_RequestTableEnumerator;
        private IEnumerator<TPdu> m_PduEnumerator;
        private IList<TSmartData> m_SmartDataList;

        public SmartDataCommand()
        {
            m_SmartDataList = new List<TSmartData>();
        }


        /// <summary>
        /// Returns true and fills NextPdu and NextServiceChoice when another PDU remains in the
        /// table for the current item. Otherwise it advances to the next item and returns false,
        /// and NextSmartData becomes null once the list is used up.
        /// </summary>
        private bool GetNextPDU()
        {
            bool ResultFlag = false;

            // If no pdu to send in next, try to get one
            _nextPdu = null;
            if (_requestTable.Count > 0)
            {
                // If there are more objects in List Property (array)                
                if (PduEnumerator.MoveNext())
                {
                    _nextPdu = PduEnumerator.Current;
                    _nextServiceChoice = RequestTableEnumerator.Current.Key;
                    ResultFlag = true;
                }
                else if (RequestTableEnumerator.MoveNext() && PduEnumerator.MoveNext())
                {
                    // This branch is reached when the current entry's PDUs are used up and another
                    // key exists. The finished PDU enumerator reports a null Current, so the
                    // PduEnumerator getter rebuilt it over the new key's list before MoveNext.
                    _nextPdu = PduEnumerator.Current;
                    _nextServiceChoice = RequestTableEnumerator.Current.Key;

                    ResultFlag = true;
                }
                else
                    ResultFlag = false;
            }
            else
                ResultFlag = false;

            if (ResultFlag == false)
            {
                
                // Starting a new item drops both table cursors, because EncodeRequest rebuilds
                // RequestsTable and the old enumerators would point at stale contents.
                if (SmartDataEnumerator.MoveNext())
                {
                    _nextSmartData = SmartDataEnumerator.Current;
                    RequestTableEnumerator = null ;
                    PduEnumerator = null;
                }
                else
                {
                    _nextSmartData = null;
                    // Nulling the cursor makes a later pass restart from the first item.
                    m_SmartDataEnumerator = null;
                    RequestsTable.Clear();
                }
            }
            return ResultFlag ;
        }

        /// <summary>
        /// Trace with items A and B, where A encodes one key holding p1 and p2. Call 1 finds the
        /// table empty, selects A, encodes it and returns p1; call 2 returns p2. Call 3 exhausts
        /// the table, selects B, encodes it and returns B's first PDU. If neither B nor any later
        /// item yields a PDU, call 3 returns false.
        /// </summary>
        public override bool ProcessNextCommandItem()
        {
            bool ResultFlag = false;

            if (GetNextPDU() == false)
            {
                if (NextSmartData != null)
                {
                    do
                    {
                        RequestsTable.Clear();
                        EncodeRequest();
                        ResultFlag = GetNextPDU();
                    } while (ResultFlag == false && NextSmartData != null);
                }
                else
                {
                    ResultFlag = false;
                    
                }
            }
            else
            {
                ResultFlag = true;
            }
            return ResultFlag;
        }

        /// <summary>
        /// Derived commands override this. ProcessNextCommandItem clears RequestsTable just before
        /// each call and then reads PDUs from it, so this base version, which adds nothing, makes
        /// every item yield no PDU.
        /// </summary>
        protected virtual void EncodeRequest()
        {
        }

        public override int IndexOfItem(TSmartData a_smartData)
        {
            if (a_smartData != null)
            {
                return SmartDataList.IndexOf(a_smartData);
            }
            return -1;
        }
        /// <summary>
        /// Out-of-range indexes return null instead of throwing.
        /// </summary>
        public override TSmartData GetItem(int a_index)
        {
            if (SmartDataList == null)
            {
                return null;
            }
            // Add range check
            if (a_index < 0 || a_index >= SmartDataList.Count)
            {
                return null;
            }
            return SmartDataList[a_index];  
        }

        /// <summary>
        /// Returns an enumerator into the internal list for performance, 
        /// so that the option view can load values progressively.
        /// This method should probably return array like other call patterns for thread safety.
        /// </summary>
        public override IEnumerator RefreshDataItemEnumerator()
        {
            return SmartDataList.GetEnumerator();
        }

        /// <summary>
        /// WARNING... SCC ViewModels access the contents of this collection for local caching on the main thread. 
        /// Don't change the contents of this list on different (background) threads while the UI is consuming this 
        /// Look at derivatives of TCommand for some of the methods that implement unsafe access patterns.
        /// </summary>
        protected override IList<TSmartData> SmartDataList
        {
            get
            {
                return m_SmartDataList;
            }
        }
        
        /// <summary>
        /// Appends the item and returns its index, for example 2 when two items were already
        /// present.
        /// </summary>
        public override int AddItem(TSmartData a_smartData)
        {
            if (a_smartData == null)
            {
                throw(new ArgumentNullException("TSmartData a_smartData"));
            }
            SmartDataList.Add(a_smartData);
            return SmartDataList.Count-1;
        }
        
        public override void RemoveItem(int a_index)
        {
            SmartDataList.RemoveAt(a_index);
        }
        
        public override void ClearAllItems()
        {
            SmartDataList.Clear();
        }

        public IDictionary<int, IList<TPdu>> RequestsTable
        {
            get { return _requestTable; }
            set { _requestTable = value; }
        }

        private IEnumerator<TSmartData> SmartDataEnumerator
        {
            get
            {
                if (m_SmartDataEnumerator == null)
                {
                    m_SmartDataEnumerator = SmartDataList.GetEnumerator();
                    
                }
                return m_SmartDataEnumerator;
            }
        }

        /// <summary>
        /// The getter advances the new enumerator once, so Current is already the first table entry
        /// when PDU enumeration starts.
        /// </summary>
        private IEnumerator<KeyValuePair<int, IList<TPdu>>> RequestTableEnumerator
        {
            get
            {
                if (m_RequestTableEnumerator == null)
                {
                    m_RequestTableEnumerator = _requestTable.GetEnumerator();
                    m_RequestTableEnumerator.MoveNext();
                }

                return m_RequestTableEnumerator;
            }
            set
            {
                m_RequestTableEnumerator = value;
            }
        }

        private IEnumerator<TPdu> PduEnumerator
        {
            get
            {
                // The enumerator is rebuilt when it is absent or its Current is null, which covers
                // both a fresh entry and a finished enumerator.
                if (m_PduEnumerator == null || m_PduEnumerator.Current == null )
                {
                    IList<TPdu> listPDU = RequestTableEnumerator.Current.Value;
                    m_PduEnumerator = listPDU.GetEnumerator();
                }
                return m_PduEnumerator;
            }
            set
            {
                m_PduEnumerator = value;
            }


        }
        

        public TSmartData NextSmartData
        {
            get { return _nextSmartData; }
        }

        public TPdu NextPdu
        {
            get { return _nextPdu; }
        }

        public int NextServiceChoice
        {
            get { return _nextServiceChoice; }
        }

        public override  int ItemCount
        {
            get { return SmartDataList.Count; }
        }
    }
}
