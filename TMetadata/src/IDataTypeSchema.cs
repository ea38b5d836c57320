/*
 * Declares how a data type's shape is described: whether it is primitive, an enumeration, a
 * choice, an array or a complex type, its protocol data types, and its element schemas, reached by
 * position or all at once.
 */
using System;
using TOPBase;


namespace TMetadata
{
    public interface IDataTypeSchema
    {
        /// <summary>
        /// Returns a schema under the given new name.
        /// </summary>
        IDataTypeSchema CopySchema(string newName);
        
        int ArraySize { get; }

        TDataType DataType { get; }

        IDataTypeSchema ElementSchema(int pos);

        TBACnetDataType ElementDataType { get; }


        string DefaultChoice { get; set; }

        int ElementCount { get; }

        Type EnumType { get; }

        IDataTypeSchema[] GetElements();


        bool IsArray { get; }

        bool IsChoice { get; }

        bool IsComplex { get; }
 
        bool IsEqual(IDataTypeSchema dtd);

        bool IsNamedPrimitive { get; }

        bool IsPrimitive { get; }

        bool IsSystemEnum { get; }

        bool IsVariableLenArray { get; }

        string Name { get; }

        TBACnetDataType ProtocolDataType { get; }
    }

}
