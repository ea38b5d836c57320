/*
 * Describes data types as schemas. IDataTypeSchema is the common contract, and TDataTypeSchema is
 * the plain, non-array form: it holds a primitive data type, a System.Type or an array of element
 * schemas, plus an optional name. Its ArraySize is 0, leaving sizes and protocol types to the
 * collection wrapper. The static MakeDataTypeSchema overloads choose between the two forms: size 0
 * gives a plain schema, and any other size wraps the type in TDataTypeCollectionSchema. Equality
 * is structural and recursive through element schemas, and a null name counts as equal only to
 * another null name.
 */
using System;
using TOPBase;

namespace TMetadata
{
	public interface IDataTypeSchema
	{
		TDataType DataType {get;}
		string Name {get;}
		bool IsPrimitive {get;}
		bool IsNamedPrimitive { get; }
		bool IsArray {get;}
		bool IsComplex {get;}
		bool IsVariableLenArray { get; }
		bool IsSystemEnum { get; }
		bool IsChoice { get; }
		string DefaultChoice { get; set; }
		int ElementCount { get; }
		IDataTypeSchema ElementSchema(int pos);
		System.Type EnumType { get; }
		int ArraySize { get; }
		TBACnetDataType ProtocolDataType { get; }
		TBACnetDataType ElementDataType { get; }
		IDataTypeSchema[] GetElements();
		bool IsEqual(IDataTypeSchema dtd);
		IDataTypeSchema CopySchema(string newName);
	}
	public class TDataTypeSchema : IDataTypeSchema
	{
		public TDataTypeSchema(TDataType n, string name)
		{
			m_dataType = n;
			m_name = name;
		}
		/// <summary>
		/// Copying from a collection is refused so array wrappers never nest inside a plain schema;
		/// only the data type or the element list is taken, together with any enum type.
		/// </summary>
		public TDataTypeSchema(IDataTypeSchema ele, string name)
		{
			if (ele == null)
				throw new System.ArgumentNullException("ele");
			if ((ele as TDataTypeCollectionSchema) != null)
				throw new System.ArgumentException(string.Format("Can't initialize with collection: {0}", name));
			// A zero element count means a simple value, so its data type is carried over.
			m_systemEnum = ele.EnumType;
			if (ele.ElementCount == 0)
				m_dataType = ele.DataType;
			else
				m_elements = ele.GetElements();
			m_name = name;
		}
		/// <summary>
		/// Leaves the data type at dtdNULL, so this schema is neither primitive nor named
		/// primitive, and it is a system enum only if type is non-null.
		/// </summary>
		public TDataTypeSchema(System.Type type, string name)
		{
			m_systemEnum = type;
			m_name = name;
		}
		/// <summary>
		/// The array is kept, not copied; a null array makes IsComplex false and ElementCount 0.
		/// </summary>
		public TDataTypeSchema(IDataTypeSchema[] ele, string name)
		{
			m_elements = ele;
			m_name = name;
		}

		public IDataTypeSchema[] GetElements() { return m_elements; }
		public virtual int ElementCount
		{
			get { return m_elements == null ? 0 : m_elements.Length; }
		}
		public virtual int ArraySize
		{
			get { return 0; }
		}
		public virtual TBACnetDataType ProtocolDataType
		{
			get { return (TBACnetDataType)(-1); }
		}
		public virtual TBACnetDataType ElementDataType
		{
			get { return (TBACnetDataType)(-1); }
		}
		/// <summary>
		/// An equal name, including both names being null, returns this; otherwise the copy
		/// constructor shares the element array and the enum type.
		/// </summary>
		public virtual IDataTypeSchema CopySchema(string newName)
		{
			TDataTypeSchema schema = this;
			if (!IsNameEqual(newName))
			{
				schema = new TDataTypeSchema(this, newName);
			}
			return schema;
		}
		/// <summary>
		/// A null element array or a position at or past the end falls back to the shared, nameless
		/// dtdNULL schema instead of throwing.
		/// </summary>
		public  IDataTypeSchema ElementSchema(int pos)
		{
			if (m_elements == null || pos >= m_elements.Length)
				return dtdNULL;
			return m_elements[pos]; 
		}
		public System.Type EnumType
		{
			get { return m_systemEnum; }
		}
		public TDataType DataType
		{
			get { return m_dataType; }
		}
		public string Name
		{
			get { return m_name; }
		}
		/// <summary>
		/// Primitive and named primitive differ only by name: a data type set with a null name is
		/// primitive, and the same type with a name is a named primitive.
		/// </summary>
		public bool IsPrimitive
		{
			get	{ return m_dataType != TDataType.dtdNULL
					&& ArraySize == 0
					&& m_name == null; }
		}
		public bool IsNamedPrimitive
		{
			get { return m_dataType != TDataType.dtdNULL
					&& ArraySize == 0
					&& m_name != null; }
		}
		public virtual bool IsArray
		{
			get	{ return ArraySize > 0; }
		}
		public virtual bool IsComplex
		{
			get	{ return m_elements != null; }
		}
		public virtual bool IsVariableLenArray
		{
			get	{ return ArraySize == -1; }
		}
		public virtual bool IsSystemEnum
		{
			get	{ return m_systemEnum != null; }
		}
		public virtual bool IsChoice
		{
			get	{ return false; }
		}
		public virtual string DefaultChoice
		{
			get { return string.Empty; }
			set {}
		}
		/// <summary>
		/// Dispatches on dtd's kind in a fixed order: primitive, fixed array, variable array,
		/// system enum, complex, then named primitive. The first kind dtd has decides the result,
		/// and a failed check there returns false without trying the later kinds.
		/// </summary>
		public bool IsEqual(IDataTypeSchema dtd)
		{
			if (dtd != null)
			{
				if (dtd.IsPrimitive)
				{
					return IsPrimitive && dtd.DataType == DataType;
				}
				else if (dtd.IsArray)
				{
					if (IsArray && IsNameEqual(dtd.Name) && dtd.ArraySize == ArraySize)
					{	// structured array?
						if (dtd.GetElements() != null)
							return IsComplexStructEqual(dtd);
						else
							return dtd.GetType() == this.GetType() && dtd.ElementDataType == ElementDataType;		// should have the same element type here!
					}
				}
				else if (dtd.IsVariableLenArray)
				{
					if (IsVariableLenArray && IsNameEqual(dtd.Name))
					{
						if (dtd.GetElements() != null)
							return IsComplexStructEqual(dtd);
						else
							return dtd.GetType() == this.GetType() && dtd.ElementDataType == ElementDataType;		// should have the same element type here!
					}
				}
				else if (dtd.IsSystemEnum)
				{
					if (IsSystemEnum && IsNameEqual(dtd.Name))
					{
						if (dtd.GetElements() != null)
						{
							// Enum schemas that have elements compare only their first element.
							if (!dtd.ElementSchema(0).IsEqual(m_elements[0]))
								return false;
							return true;
						}
						else
							return dtd.EnumType == this.EnumType;
					}
				}
				else if (dtd.IsComplex)
				{
					if (IsComplex && IsNameEqual(dtd.Name))
						return IsComplexStructEqual(dtd);
				}
				else if (dtd.IsNamedPrimitive)
				{
					if (!IsNamedPrimitive)
						return false;
					return dtd.Name == m_name;
				}
			}
			return false;
		}

		/// <summary>
		/// Two null names are equal and one null name is not; otherwise the comparison is the
		/// ordinal, case-sensitive string.Equals.
		/// </summary>
		private bool IsNameEqual(string name)
		{
			if (name == null || m_name == null)
				return name == null && m_name == null;
			return name.Equals(m_name);
		}
		/// <summary>
		/// The counts must match, then elements are compared pairwise in order, stopping at the
		/// first mismatch.
		/// </summary>
		private bool IsComplexStructEqual(IDataTypeSchema dtd)
		{
			bool result = false;
			if (dtd.ElementCount == ElementCount)
			{
				int n = 0;
				result = true;
				foreach (IDataTypeSchema s in m_elements)
				{
					if (!s.IsEqual(dtd.ElementSchema(n++)))
					{
						result = false;
						break;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// The protocolType argument goes into the wrapper's element-type slot, so the wrapper's
		/// ProtocolDataType stays -1. For example, size 4 gives an array wrapper with ArraySize 4,
		/// and size 0 gives a plain schema.
		/// </summary>
		public static IDataTypeSchema MakeDataTypeSchema(TDataType dataType, string name, int size, TBACnetDataType protocolType)
		{
			IDataTypeSchema schema = null;
			if (size == 0)
				schema = new TDataTypeSchema(dataType, name);
			else
				schema = new TDataTypeCollectionSchema(dataType, name, size, protocolType);
			return schema;
		}
		public static IDataTypeSchema MakeDataTypeSchema(TDataType dataType, string name)
		{
			return new TDataTypeSchema(dataType, name);
		}
		public static IDataTypeSchema MakeDataTypeSchema(System.Type systemType, string name, int size, TBACnetDataType protocolType)
		{
			IDataTypeSchema schema = null;
			if (size == 0)
				schema = new TDataTypeSchema(systemType, name);
			else
				schema = new TDataTypeCollectionSchema(systemType, name, size, protocolType);
			return schema;
		}
		public static IDataTypeSchema MakeDataTypeSchema(System.Type systemType, string name)
		{
			return new TDataTypeSchema(systemType, name);
		}
		/// <summary>
		/// Size 0 copies through CopySchema, which may return the same instance; otherwise the
		/// wrapper copies the schema under name itself.
		/// </summary>
		public static IDataTypeSchema MakeDataTypeSchema(IDataTypeSchema schema, string name, int size, TBACnetDataType protocolType)
		{
			IDataTypeSchema schemaCopy = null;
			if (schema == null)
				throw new System.ArgumentNullException("schema");
			if (size == 0)
				schemaCopy = schema.CopySchema(name);
			else
				schemaCopy = new TDataTypeCollectionSchema(schema, name, size, protocolType);
			return schemaCopy;
		}
		public static IDataTypeSchema MakeDataTypeSchema(IDataTypeSchema schema, string name)
		{
			if (schema == null)
				throw new System.ArgumentNullException("schema");
			return schema.CopySchema(name);
		}
		public static IDataTypeSchema MakeDataTypeSchema(IDataTypeSchema[] schemaCollection, string name, int size, TBACnetDataType protocolType)
		{
			IDataTypeSchema schema = null;
			if (size == 0)
				schema = new TDataTypeSchema(schemaCollection, name);
			else
				schema = new TDataTypeCollectionSchema(schemaCollection, name, size, protocolType);
			return schema;
		}
		public static IDataTypeSchema MakeDataTypeSchema(IDataTypeSchema[] schemaCollection, string name)
		{
			return new TDataTypeSchema(schemaCollection, name);
		}
		/// <summary>
		/// Shared fallback for ElementSchema, with the default data type and a null name.
		/// </summary>
		static IDataTypeSchema dtdNULL = new TDataTypeSchema(default(TDataType), null);

		/// <summary>
		/// Starts as dtdNULL, which the System.Type and element-array constructors keep.
		/// </summary>
		TDataType m_dataType = TDataType.dtdNULL;
		/// <summary>m_elements != null then this is a complex element</summary>
		IDataTypeSchema[] m_elements;
		System.Type		m_systemEnum;
		string			m_name;

	}
}
