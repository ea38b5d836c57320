/*
 * An indexed container of TSmartValue elements whose positions start at 1. SetValue either
 * replaces the whole list (index -1 or the list's own Index) or writes one element. When the index
 * lies past the end, the list grows with new default elements first. Each element is checked by
 * ValidateSmartValue before it is stored.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TOPBase;
using TObjectModel.Properties;

namespace TObjectModel.TObjectMgr
{
	public class TSmartList : TSmartContainer
	{
		#region Constructors

		public TSmartList()
		{
		}

		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public TSmartList(TSmartList value)
			: base(value)
		{
			// Carries over the element template used for structure checks, and the EDT setting.
			if (value.SmartValuePart != null)
			{
				Part = value.SmartValuePart;
			}

			EDT = value.EDT;
		}

		#endregion
		#region Methods

		public override void SetSmartValue(int index, TSmartValue value)
		{
			SetValue(value, index);
		}

		public override void SetValue(object value, int index)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			if (-1 == index || Index == index)
			{
				SetValue(value);
				return;
			}

			// Only cast failures are rewrapped; the range error below and any validation error
			// from ValidateSmartValue propagate as thrown.
			try
			{
				if (index < 1)
				{
					// indexes are not zero-based
					throw new ArgumentOutOfRangeException("index");
				}

				TSmartValue val = (TSmartValue)value;
				ValidateSmartValue(val);
				// Example: with Count 2, index 5 creates elements for 3 and 4 and then appends
				// val. Note that index == Count replaces the last element.
				if (Count < index)
				{
					for (int i = Count + 1; i < index; i++)
					{
						CreateNewValueAddList();
					}

					AddToContainer(val);
				}
				else
				{
					SetInContainer(index, val);
				}
				// Reached after either growing or replacing, so both paths mark the list changed
				// and non-null.
				State = TPropertyStatus.VALUE_CHANGED;
				IsNull = false;
			}
			catch (InvalidCastException e)
			{
				throw new ArgumentException(String.Format(Resources.ArgumentInvalid, "value", e.Message), e);
			}
		}

		protected override void ValidateSmartValue(TSmartValue value)
		{
			base.ValidateSmartValue(value);

			// The structure check applies only when no PropertyDataType is set and a template
			// element exists; the new element must then match the template's structure.
			if (PropertyDataType == null && SmartValuePart != null && !SmartValuePart.CompareStructure(value))
			{
                throw new ArgumentException(Resources.IncompatibleStructure);
			}
		}

		public override TSmartValue DeepCopy()
		{
			return new TSmartList(this);
		}

		#endregion
	}
}
