/*
 * Describes one schedule entry: a property reference, start-advance and stop-delay counts, and
 * sixteen boolean flags. The flags live in one array exposed through GetFlags and SetFlags, and
 * can also be read or written as a packed short through FlagsAsInt. The copy constructor copies
 * the reference and the flags into its own storage.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TOPBase;
using TObjectModel.Properties;

namespace TObjectModel.TObjectMgr
{
	public class TSmartScheduleMember : TSmartValue
	{
		#region Attributes

		TSmartDeviceObjectPropertyReference m_pPropRef;
		int m_startAdvance;
		int m_stopDelay;

		/// <summary>
		/// Sixteen entries; SetFlags enforces this length when the array is replaced.
		/// </summary>
		bool[] m_memberFlags = new bool[16];

		#endregion

		#region Constructors

		public TSmartScheduleMember()
		{
			IntrinsicDataType = TBACnetDataType.BAC_SCHEDULE_MEMBER;
			m_pPropRef = new TSmartDeviceObjectPropertyReference();
		}

		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public TSmartScheduleMember(TSmartScheduleMember a_rSmartScheduleMember)
			: base(a_rSmartScheduleMember)
		{
			if (a_rSmartScheduleMember != null)
			{
				m_pPropRef = new TSmartDeviceObjectPropertyReference(a_rSmartScheduleMember.m_pPropRef);
				StartAdvance = a_rSmartScheduleMember.StartAdvance;
				StopDelay = a_rSmartScheduleMember.StopDelay;
				// Copies element by element, so the new member does not share the source's flag
				// array.
				a_rSmartScheduleMember.GetFlags().CopyTo(m_memberFlags, 0);
			}
		}

		#endregion

		public override TSmartValue DeepCopy()
		{
			return new TSmartScheduleMember(this);
		}

		public TSmartDeviceObjectPropertyReference PropertyReference
		{
			get
			{
				return m_pPropRef;
			}
			set
			{
				// A null assignment keeps the previous reference and only marks the member null.
				if (value != null)
				{
					m_pPropRef = value;
					IsNull = false;
				}
				else
				{
					IsNull = true;
				}
			}
		}

		/// <summary>
		/// StartAdvance and StopDelay are plain fields; setting them does not mark the value
		/// changed.
		/// </summary>
		public int StartAdvance
		{
			get { return m_startAdvance; }
			set { m_startAdvance = value; }
		}

		public int StopDelay
		{
			get { return m_stopDelay; }
			set { m_stopDelay = value; }
		}

		/// <summary>
		/// Example: with only flags 0 and 15 set, the shifts give 0x8001, which as a short is
		/// -32767.
		/// </summary>
		public short FlagsAsInt
		{
			get
			{
				short returnValue = 0;
				foreach (bool flag in GetFlags())
				{
					returnValue <<= 1;
					if (flag)
					{
						returnValue |= 1;
					}
				}
				return returnValue;
			}
			// Sets every flag from its bit, so flags whose bit is zero are cleared. The top bit
			// maps to index 0.
			set
			{
				// Each pass tests the sign bit, then shifts the next bit into it.
				for (int i = 0; i < 16; i++)
				{
					m_memberFlags[i] = value < 0;
					value <<= 1;
				}
			}
		}

		public bool[] GetFlags()
		{
			return m_memberFlags;
		}

		public void SetFlags(bool[] flags)
		{
			if (flags == null)
			{
				throw new ArgumentNullException("flags");
			}
			if (flags.Length != 16)
			{
				throw new ArgumentException(String.Format("Length must be 16; is {0}", 
					flags.Length),
					"flags");
			}
			// Stores the caller's array itself, so later changes to that array show through
			// GetFlags and FlagsAsInt.
			m_memberFlags = flags;
		}
	}
}
