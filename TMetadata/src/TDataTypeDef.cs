/*
 * Holds one schema produced by the TDataTypeSchema factories and exposes its properties with null
 * guards. Most constructors let size choose the shape: 0 gives a plain schema, and any other value
 * gives an array wrapper. When no schema is set, the getters return false, 0, an empty string or
 * null, because the public Schema setter accepts null.
 */
using System;
using TOPBase;
namespace TMetadata
{
	public class TDataTypeDef
	{
		public TDataTypeDef(TDataType n, string name, int size, TBACnetDataType type)
		{
			Schema = TDataTypeSchema.MakeDataTypeSchema(n, name, size, type);
		}
		public TDataTypeDef(TDataType n, string name)
		{
			Schema = TDataTypeSchema.MakeDataTypeSchema(n, name);
		}
		public TDataTypeDef(IDataTypeSchema ele, string name, int size, TBACnetDataType type)
		{
			Schema = TDataTypeSchema.MakeDataTypeSchema(ele, name, size, type);
		}
		/// <summary>
		/// This overload always builds an array wrapper, so size 0 is refused; -1 passes and yields
		/// a variable-length array.
		/// </summary>
		public TDataTypeDef(IDataTypeSchema ele, string name, int size, TBACnetDataType elementType, TBACnetDataType type)
		{
			if (size == 0)
				throw new System.InvalidOperationException();
			Schema = new TDataTypeCollectionSchema(ele, name, size, elementType, type);
		}
		/// <summary>
		/// Builds a nameless schema with protocol type -1; size 0 yields a plain schema that holds
		/// the System.Type.
		/// </summary>
		public TDataTypeDef(System.Type type, int size)
		{
			Schema = TDataTypeSchema.MakeDataTypeSchema(type, null, size, (TBACnetDataType)(-1));
		}
		public TDataTypeDef(System.Type type, string name, int size)
		{
			Schema = TDataTypeSchema.MakeDataTypeSchema(type, name, size, (TBACnetDataType)(-1));
		}
		public TDataTypeDef(System.Type type)
		{
			Schema = TDataTypeSchema.MakeDataTypeSchema(type, null);
		}
		public TDataTypeDef(IDataTypeSchema[] ele, string name, int size, TBACnetDataType type)
		{
			Schema = TDataTypeSchema.MakeDataTypeSchema(ele, name, size, type);
		}
		public TDataTypeDef(IDataTypeSchema[] ele, string name)
		{
			Schema = TDataTypeSchema.MakeDataTypeSchema(ele, name);
		}

		/// <summary>
		/// Matches the -1 that IsVariableLenArray tests for in ArraySize.
		/// </summary>
		public const int VARIABLE_LEN_ARRAY = -1;
		public bool IsChoice
		{
			get
			{
				return Schema.IsChoice;
			}
		}
		/// <summary>
		/// Runs the comparison on the argument's schema, so the branch taken in IsEqual follows
		/// dtd's kind rather than this one's.
		/// </summary>
		public bool IsEqual(TDataTypeDef dtd)
		{
			if (dtd == null)
				return false;
			return dtd.Schema.IsEqual(Schema);
		}
		/// <summary>
		/// Only unnamed primitives report their type. A primitive built with the name "Id" returns
		/// dtdNULL, because IsPrimitive needs a null name.
		/// </summary>
		public TDataType DataType
		{
			get
			{
				TDataType t = TDataType.dtdNULL;
				if ( IsPrimitive)
				{
					IDataTypeSchema schema = Schema;
					if (schema != null)
						t = schema.DataType;
				}
				return t;
			}
		}

		public bool IsPrimitive
		{
			get 
			{
				IDataTypeSchema schema = Schema;
				if (schema == null)
					return false;
				return schema.IsPrimitive;
			}
		}
		public bool IsArray
		{
			get 
			{
				IDataTypeSchema schema = Schema;
				if (schema == null)
					return false;
				return schema.IsArray;
			}
		}
		public bool IsComplex
		{
			get 
			{
				IDataTypeSchema schema = Schema;
				if (schema == null)
					return false;
				return schema.IsComplex;
			}
		}
		public bool IsVariableLenArray
		{
			get 
			{
				IDataTypeSchema schema = Schema;
				if (schema == null)
					return false;
				return schema.IsVariableLenArray;
			}
		}
		public bool IsSystemEnum
		{
			get
			{
				IDataTypeSchema schema = Schema;
				if (schema == null)
					return false;
				return schema.IsSystemEnum;
			}
		}
		public IDataTypeSchema[] GetElements()
		{
			IDataTypeSchema schema = Schema;
			if (schema == null)
				return null;
			return schema.GetElements();
		}
		/// <summary>
		/// Null is allowed here, and the guarded getters below check for it.
		/// </summary>
		public IDataTypeSchema Schema
		{
			get	{ return m_schema; }
			set { m_schema = value; }
		}
		public int ArraySize
		{
			get 
			{
				IDataTypeSchema schema = Schema;
				if (schema == null)
					return 0;
				return schema.ArraySize;
			}
		}
		public int ElementCount
		{
			get 
			{
				IDataTypeSchema schema = Schema;
				if (schema == null)
					return 0;
				return schema.ElementCount;
			}
		}
		public string Name
		{
			get 
			{
				IDataTypeSchema schema = Schema;
				if (schema == null)
					return "";
				return schema.Name;
			}
		}
		IDataTypeSchema m_schema;
	}
}
