/*
 * Keeps an ordered, 1-based list of TSmartValue elements while itself being a TSmartValue. Values
 * added through the public methods first pass ValidateSmartValue, which checks them against
 * ElementDataType (UNKNOWN accepts any type), and are then stored in a private list. Appended and
 * inserted elements get an Index equal to their 1-based position. SmartValuePart holds a prototype
 * element: CreateElement deep-copies it or falls back to TSmartValueFactory by ElementDataType,
 * and SetupElements uses this to fill the list to a given length. SetValue, AddSmartValue and
 * SetSmartValue mark State as VALUE_CHANGED and clear IsNull, but the internal AddToContainer and
 * SetInContainer skip validation and state changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TOPBase;
using System.Diagnostics.CodeAnalysis;

namespace TObjectModel.TObjectMgr
{
    /// <summary>
    /// 
    /// </summary>
    public abstract class TSmartContainer : TSmartValue
    {

        /// <summary>
        /// 
        /// </summary>
        /// <value></value>
        public override int Count { get { return SmartValueList.Count; } }

        /// <summary>
        /// 
        /// </summary>
        /// <value></value>
        public override TBACnetDataType ElementDataType
        {
            get
            {
                return m_elementDataType;
            }
            set
            {
                m_elementDataType = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <value></value>
        protected TBACnetDataType EDT
        {
            // Shares the backing field with ElementDataType, so the two always read the same
            // value.
            get
            {
                return m_elementDataType;
            }
            set
            {
                m_elementDataType = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <value></value>
        private IList<TSmartValue> SmartValueList { get { return m_smartValueList; } }

        /// <summary>
        /// 
        /// </summary>
        /// <value></value>
        internal TSmartValue SmartValuePart
        {
            get
            {
                return m_smartValuePart;
            }

            set
            {
                // Setting a part also adopts the part's ElementDataType, so validation and factory
                // creation follow the prototype; the value must not be null because its
                // ElementDataType is read.
                m_smartValuePart = value;
                // BACnet-WE: Need to also set element datatype to match part datatype
                ElementDataType = value.ElementDataType;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <value></value>
        protected TSmartValue Part
        {
            get
            {
                return m_smartValuePart;
            }

            set
            {
                // Unlike SmartValuePart, this setter leaves ElementDataType unchanged.
                m_smartValuePart = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private List<TSmartValue> m_smartValueList = new List<TSmartValue>();
        /// <summary>
        /// 
        /// </summary>
        private TBACnetDataType m_elementDataType = TBACnetDataType.UNKNOWN;
        /// <summary>
        /// Prototype for new elements; while it is null, CreateElement falls back to
        /// ElementDataType.
        /// </summary>
        private TSmartValue m_smartValuePart = null;

        /// <summary>
        /// 
        /// </summary>
        protected TSmartContainer() : base()
        {
            // An empty container counts as a value, not as null.
            IsNull = false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:ValidateArgumentsOfPublicMethods"
        )]
        protected TSmartContainer(TSmartContainer value) : base(value)
        {
            // Deep-copies each element and keeps null slots as null, so the copy has the same
            // length and the same positions.
            foreach (TSmartValue single in value.SmartValueList)
            {
                if (single == null)
                {
                    SmartValueList.Add(null);
                    continue;
                }

                TSmartValue obj = single.DeepCopy();

                SmartValueList.Add(obj);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void ClearCollection()
        {
            SmartValueList.Clear();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override Object GetValue()
        {
            // Returns a new list that holds the same element objects, so adding to or removing
            // from it leaves the container unchanged, while changes to the elements themselves are
            // shared.
            return new List<TSmartValue>(SmartValueList);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override Object GetValue(int index)
        {
            Object value = null;

            // Only positive indices are read, and 0 or a negative index yields null. If index
            // equals this container's own Index, the whole list comes back; for example, a
            // container with Index 2 returns the list for GetValue(2) and element 3's value for
            // GetValue(3).
            if (index > 0)
            {
                if ((-1 == index) || (Index == index))
                {
                    value = GetValue();
                }
                else
                {
                    value = GetSmartValue(index).GetValue();
                }
            }

            return value;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public override void SetValue(Object value)
        {
            // Any IList<TSmartValue> is accepted; a null or any other object throws
            // ArgumentException before anything is cleared.
            IList<TSmartValue> smartValueList = value as IList<TSmartValue>;
            if (!(value is IList<TSmartValue>))
            {
                throw new ArgumentException(
                    String.Format(CultureInfo.CurrentCulture,
                        Properties.Resources.ArgumentWrongType,
                        "value", "IList<TSmartvalue>")
                );
            }

            // Clearing happens first, so if a null element appears later, the exception leaves
            // only the elements copied before it.
            ClearCollection();

            foreach (TSmartValue val in smartValueList)
            {
                // BACnet-WE: Cannot be a collection of nulls
                if (val == null)
                {
                    throw new ArgumentException(
                        String.Format(CultureInfo.CurrentCulture,
                            Properties.Resources.ArgumentWrongType,
                            "IList<TSmartValue>", "TSmartValue")
                    );
                }

                // Each input element is deep-copied and goes through AddSmartValue, so it is
                // type-checked and given Index 1..n in input order.
                TSmartValue newVal = val.DeepCopy();
                AddSmartValue(newVal);
            }

            IsNull = false;
            State = TPropertyStatus.VALUE_CHANGED;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public override void AddSmartValue(TSmartValue value)
        {
            ValidateSmartValue(value);

            AddToContainer(value);

            // BACnet-WE: Force update in World Editor
            State = TPropertyStatus.VALUE_CHANGED;
            IsNull = false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        internal void AddToContainer(TSmartValue value)
        {
            // Performs no validation; the appended value gets Index equal to the new Count, which
            // is its 1-based position, so the third element gets 3.
            SmartValueList.Add(value);

            // BACnet-WE: Set positional identifier
            value.Index = SmartValueList.Count;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        internal void SetInContainer(int index, TSmartValue value)
        {
            // The index is 1-based; an index above Count throws from the list indexer.
            if (index < 1)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            SmartValueList[index - 1] = value;

            // BACnet-WE: Set positional identifier
            value.Index = SmartValueList.Count;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        protected virtual void ValidateSmartValue(TSmartValue value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // With UNKNOWN, any non-null value is accepted; otherwise the value's
            // IntrinsicDataType must match exactly.
            if (ElementDataType != TBACnetDataType.UNKNOWN)
            {
                if (ElementDataType != value.IntrinsicDataType)
                {
                    throw new ArgumentException(
                        String.Format(
                            CultureInfo.CurrentCulture,
                            Properties.Resources.WrongDataType,
                            ElementDataType.ToString(),
                            value.IntrinsicDataType.ToString()
                        )
                    );
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override Boolean Contains(Int32 index)
        {
            // Checks only that the position lies in 1..Count; a null slot at that position still
            // counts as contained.
            if ((index > 0) && (index <= Count))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public override void AddSmartValue(Int32 index, TSmartValue value)
        {
            if (index < 1)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            ValidateSmartValue(value);

            // Inserts at a 1-based position: [a,b,c] with index 2 becomes [a,x,b,c], and the
            // renumbering below then gives x 2, b 3 and c 4 while a keeps 1. An index of Count+1
            // appends, and a larger index throws from Insert.
            SmartValueList.Insert(index - 1, value);

            // BACnet-WE: Set positional identifier
            for (Int32 i = index - 1; i < SmartValueList.Count; ++i)
            {
                // Null slots are skipped while renumbering.
                if (null != SmartValueList[i])
                {
                    SmartValueList[i].Index = i + 1;
                }
            }

            State = TPropertyStatus.VALUE_CHANGED;

            // BACnet-WE: Force World Editor refresh
            IsNull = false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override TSmartValue GetSmartValue(Int32 index)
        {
            // Valid positions are 1..Count; anything else throws ArgumentOutOfRangeException.
            if ((index <= 0) || (null == SmartValueList) || (index > SmartValueList.Count))
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return SmartValueList[index - 1];
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public override void SetSmartValue(Int32 index, TSmartValue value)
        {
            if ((index < 1) || (index > Count))
            {
                throw new ArgumentOutOfRangeException("index");
            }

            ValidateSmartValue(value);

            // The assignment after this call sets the new value's Index to the requested position.
            SetInContainer(index, value);

            // BACnet-WE: Set positional identifier
            value.Index = index;

            State = TPropertyStatus.VALUE_CHANGED;

            // BACnet-WE: Force World Editor refresh
            IsNull = false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public override TSmartValue GetSmartValue(String name)
        {
            int index = 0;

            try
            {
                // The name must be a 1-based position in text: "2" returns the second element.
                // "x", "0" or a null name (which converts to 0) end in TNotFoundException, with
                // the original error as the inner exception.
                index = Convert.ToInt32(name);
                return GetSmartValue(index);
            }
            catch (Exception e)
            {
                throw new TNotFoundException(
                    String.Format(CultureInfo.CurrentCulture, Properties.Resources.NotFound, name), e
                );
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="destination"></param>
        public override void CopyTo(TSmartValue destination)
        {
            base.CopyTo(destination);

            // The destination must be a TSmartContainer with at least as many elements at the same
            // positions, and no slot on either side may be null, because each element copies into
            // its counterpart.
            TSmartContainer container = destination as TSmartContainer;

            Int32 listSize = SmartValueList.Count;
            for (Int32 i = 0; i < listSize; i++)
            {
                SmartValueList[i].CopyTo(container.SmartValueList[i]);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="index"></param>
        public void Truncate(Int32 index)
        {
            if (index < 1)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            // Removes positions index..Count by removing at index-1 repeatedly: with Count 5,
            // Truncate(3) runs three times and leaves elements 1 and 2. An index above Count
            // removes nothing.
            Int32 maxIndex = Count;
            for (Int32 i = index; i <= maxIndex; ++i)
            {
                SmartValueList.RemoveAt(index - 1);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="length"></param>
        public void SetupElements(Int32 length)
        {
            // Replaces the contents with length fresh elements; a length of 0 or less leaves the
            // container empty.
            ClearCollection();

            for (Int32 i = 1; i <= length; ++i)
            {
                CreateNewValueAddList();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected void CreateNewValueAddList()
        {
            TSmartValue value = CreateElement();
            // When CreateElement returns null nothing is added, so Count can stay below the
            // requested length; this path skips validation and state changes.
            if (null != value)
            {
                AddToContainer(value);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public TSmartValue CreateElement()
        {
            TSmartValue valueElement = null;

            // The prototype takes precedence over ElementDataType; with neither set, null is
            // returned.
            if (null != SmartValuePart)
            {
                valueElement = SmartValuePart.DeepCopy();
            }
            else if (ElementDataType != TBACnetDataType.UNKNOWN)
            {
                valueElement = TSmartValueFactory.CreateSmartValue(ElementDataType);
            }

            return valueElement;
        }
    }
}
