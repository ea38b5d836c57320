/*
 * Wraps an inner schema as a fixed-size or variable-length array. The inner schema carries the
 * element description and the name, and most interface members delegate to it. Only the size, the
 * two array flags and the two protocol types come from this wrapper's own fields. Each constructor
 * builds or copies the inner schema under the wrapper's name before Initialize stores it.
 */
using System;
using TOPBase;
namespace TMetadata
{
	class TDataTypeCollectionSchema : IDataTypeSchema
	{
		int m_size;
		/// <summary>
		/// Stays -1 unless the five-argument constructor sets it, and CopySchema passes it on to
		/// the copy.
		/// </summary>
		TBACnetDataType m_protocolDataType = (TBACnetDataType) (-1);

		TBACnetDataType m_elementDataType;
		IDataTypeSchema m_schema;

		public TDataTypeCollectionSchema(TDataType n, string name, int size, TBACnetDataType elementType)
		{
			Initialize(TDataTypeSchema.MakeDataTypeSchema(n, name), size, elementType);
		}
		/// <summary>
		/// For the schema classes here, CopySchema returns the same instance when its name already
		/// equals name, so the inner schema can be shared with the caller's object.
		/// </summary>
		public TDataTypeCollectionSchema(IDataTypeSchema ele, string name, int size, TBACnetDataType elementType)
		{
			Initialize(ele.CopySchema(name), size, elementType);
		}
		public TDataTypeCollectionSchema(IDataTypeSchema ele, string name, int size, TBACnetDataType elementType, TBACnetDataType type)
		{
			Initialize(ele.CopySchema(name), size, elementType);
			m_protocolDataType = type;
		}
		public TDataTypeCollectionSchema(System.Type systemType, string name, int size, TBACnetDataType elementType)
		{
			Initialize(TDataTypeSchema.MakeDataTypeSchema(systemType, name), size, elementType);
		}
		public TDataTypeCollectionSchema(IDataTypeSchema[] ele, string name, int size, TBACnetDataType elementType)
		{
			Initialize(TDataTypeSchema.MakeDataTypeSchema(ele, name), size, elementType);
		}

		/// <summary>
		/// Size is stored unchecked: a positive value makes IsArray true, -1 makes
		/// IsVariableLenArray true, and 0 makes neither true.
		/// </summary>
		private void Initialize(IDataTypeSchema schema, int size, TBACnetDataType elementType)
		{
			m_schema = schema;
			m_size = size;
			m_elementDataType = elementType;
		}

		public IDataTypeSchema Schema
		{
			get { return m_schema; }
		}

		#region IDataTypeSchema Members

		public TDataType DataType
		{
			get
			{
				return Schema.DataType;
			}
		}

		public string DefaultChoice
		{
			get
			{
				return Schema.DefaultChoice;
			}
			// Writes through to the inner schema, which may be shared with other holders as noted
			// for the constructors.
			set
			{
				Schema.DefaultChoice = value;
			}
		}

		public int ElementCount
		{
			get
			{
				return Schema.ElementCount;
			}
		}

		public IDataTypeSchema ElementSchema(int pos)
		{
			return Schema.ElementSchema(pos);
		}

		public System.Type EnumType
		{
			get
			{
				return Schema.EnumType;
			}
		}

		public IDataTypeSchema[] GetElements()
		{
			return Schema.GetElements();
		}

		public bool IsArray
		{
			get { return ArraySize > 0; }
		}

		public bool IsChoice
		{
			get
			{
				return Schema.IsChoice;
			}
		}

		public bool IsComplex
		{
			get
			{
				return Schema.IsComplex;
			}
		}

		/// <summary>
		/// Only another collection can match, and its inner schema, ArraySize and ProtocolDataType
		/// must all agree; ElementDataType is not compared.
		/// </summary>
		public bool IsEqual(IDataTypeSchema dtd)
		{
			bool result = false;
			TDataTypeCollectionSchema schema = dtd as TDataTypeCollectionSchema;
			if (schema != null)
				result = Schema.IsEqual(schema.Schema)
					&& ArraySize == dtd.ArraySize
					&& ProtocolDataType == dtd.ProtocolDataType;
			return result;
		}

		public bool IsNamedPrimitive
		{
			get
			{
				return Schema.IsNamedPrimitive;
			}
		}

		public bool IsPrimitive
		{
			get
			{
				return Schema.IsPrimitive;
			}
		}

		public bool IsSystemEnum
		{
			get
			{
				return Schema.IsSystemEnum;
			}
		}

		public bool IsVariableLenArray
		{
			get { return ArraySize == -1; }
		}

		public string Name
		{
			get
			{
				return Schema.Name;
			}
		}

		#endregion

		public int ArraySize
		{
			get	{ return m_size; }
		}

		public TBACnetDataType ProtocolDataType
		{
			get { return m_protocolDataType; }
		}
		public TBACnetDataType ElementDataType
		{
			get { return m_elementDataType; }
		}

		#region IDataTypeSchema Members


		/// <summary>
		/// The constructor copies Schema again under newName, so the copy's inner schema is renamed
		/// too; an unchanged name returns this.
		/// </summary>
		public IDataTypeSchema CopySchema(string newName)
		{
			TDataTypeCollectionSchema schema = this;
			if (!Name.Equals(newName))
			{
				// ElementDataType and ProtocolDataType are both carried over to the copy.
				schema = new TDataTypeCollectionSchema(Schema, newName, ArraySize, ElementDataType, ProtocolDataType);
			}
			return schema;
		}

		#endregion
	}
}
