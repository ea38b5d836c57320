/*
 * Represents the null data type: reads return null and writes are ignored, so SetValue here never
 * changes State or IsNull.
 */
using TOPBase;

namespace TObjectModel.TObjectMgr
{
	public class TSmartNull : TSmartValue
	{
		public TSmartNull()
		{
			IntrinsicDataType = TBACnetDataType.BAC_NULL;
		}

		public TSmartNull(TSmartNull other)
			: base(other)
		{
		}

		public override object GetValue()
		{
			return null;
		}

		public override object GetValue(int index)
		{
			return null;
		}

		public override void SetValue(object value)
		{
		}

		public override void SetValue(object value, int index)
		{
		}

		public override TSmartValue DeepCopy()
		{
			return new TSmartNull(this);
		}
	}
}
