/*
 * Holds one named parameter whose declared type stays fixed. The Value setter converts or filters
 * each assigned value to fit that type.
 */
using System;
using System.Net;

namespace BrilaLio
{
   public class ParameterBlock
   {
      private string m_name;
      private object m_value;
      private Type m_type;

      public ParameterBlock(string name, object value, Type type)
      {
         m_name = name;
         m_value = value;
         m_type = type;
      }
      public string Name
      {
         get { return m_name; }
      }
      public object Value
      {
         get { return m_value; }
         set
         {
            // Value types go through Convert.ChangeType, so the string "502" assigned to an int
            // parameter is stored as 502.
            if (m_type.IsValueType)
            {
               m_value = Convert.ChangeType(value, m_type);
            }
            else if (value != null)
            {
               if (m_type.IsInterface)
               {
                  // An interface-typed parameter keeps the value only if its runtime type
                  // implements an interface with the same Name; otherwise the old value silently
                  // remains.
                  if (value.GetType().GetInterface(m_type.Name) != null)
                     m_value = value;
               }
               else if (m_type == typeof(IPAddress) && value.GetType() == typeof(string))
               {
                  m_value = IPAddress.Parse(value as string);
               }
               else if (value is IConvertible)
               {
                  m_value = Convert.ChangeType(value, m_type);
               }
               else if (m_type == value.GetType())
               {
                  m_value = value;
               }
            }
            else
            {
               // A null reaches this line only for reference types, and it clears the stored
               // value.
               m_value = value;
            }
         }
      }
      public Type ParamType
      {
         get { return m_type; }
      }
   }
}
