/*
 * Base for parameter blocks, which keeps ParameterBlock entries keyed by name and filled through
 * Add. Save writes one element named after the block, with a param child for each non-null value.
 * Load expects the reader on that element and reads param children until a node it doesn't accept.
 * It then requires the matching end tag and finishes past it. Values come back as strings and are
 * converted by ParameterBlock's setter, and derived classes can hook header attributes or replace
 * any read or write step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Xml;

namespace BrilaLio
{
   public abstract class TComponentParameters : IComponentParameters
   {
      /// <summary>
      /// The parameter collection for this component configuration Block
      /// </summary>
      private Dictionary<string, ParameterBlock> m_parameters;
      /// <summary>
      /// The unique name of this configuration block
      /// </summary>
      private string m_blockName;

      /// <summary>
      /// Public access to the paramer names
      /// </summary>
      public abstract ReadOnlyCollection<string> ParameterNames { get; }

      public virtual bool Load(XmlReader inputStream)
      {
         // The result is decided by TerminateRead; the true set after the name check only matters
         // if no later step runs.
         bool rc = false;

         try
         {
            if (inputStream != null)
            {
               // A reader that has never been read sits on None, so it is advanced onto its first
               // node before the name check.
               if (inputStream.NodeType == XmlNodeType.None)
               {
                  inputStream.Read();
               }
               // If the current node is not this block's element, nothing is consumed and Load
               // returns false.
               if (inputStream.Name.CompareTo(this.BlockName) == 0)
               {
                  rc = true;
                  this.ReadHeaderAttributes(inputStream);
                  this.ReadParameters(inputStream);
                  rc = this.TerminateRead(inputStream);
               }
            }
         }
         catch (XmlException)
         {
            rc = false;
         }
         return rc;
      }
      public virtual bool Save(XmlWriter outputStream)
      {
         // A null writer writes nothing, yet Save still returns true.
         bool rc = true;
         try
         {
            if (outputStream != null)
            {
               this.WriteFragmentHeader(outputStream);
               this.WriteHeaderAttributes(outputStream);
               this.WriteParamElements(outputStream);
               this.WriteFragmentTerminator(outputStream);
               outputStream.Flush();
            }
         }
         catch (XmlException)
         {
            rc = false;
         }
         return rc;
      }
      public virtual bool SetParameter(string paramName, object paramValue)
      {
         bool rc = false;
         try
         {
            // Unknown names become ArgumentOutOfRangeException for paramName. Cast failures become
            // ArgumentOutOfRangeException for paramValue. A null name, or text that cannot be
            // parsed, such as "abc" for an int, returns false instead.
            m_parameters[paramName].Value = paramValue;
            rc = true;
         }
         catch (KeyNotFoundException)
         {
            throw new ArgumentOutOfRangeException("paramName", string.Format("{0} not a valid parameter name", paramName));
         }
         catch (InvalidCastException)
         {
            throw new ArgumentOutOfRangeException("paramValue", string.Format("{0} is not a valid type for parameter {1}", paramValue == null ? "null" : paramValue.GetType().Name, paramName));
         }
         catch (ArgumentNullException) { }

         catch (FormatException) { }

         return rc;
      }
      public virtual object GetParameter(string paramName)
      {
         object parameterValue = null;
         // Unknown names and stored nulls both give null, so callers cannot tell them apart.
         if (m_parameters.ContainsKey(paramName))
         {
            parameterValue = m_parameters[paramName].Value;
         }
         return parameterValue;
      }
      public bool SetFrom(IComponentParameters otherParams)
      {
         bool rc = true;

         // Only names defined in this block are copied, and a null from the other block leaves the
         // local value untouched.
         Dictionary<string, ParameterBlock>.Enumerator iter = m_parameters.GetEnumerator();

         while (iter.MoveNext())
         {
            object otherParam = otherParams.GetParameter(iter.Current.Key);

            if (otherParam != null)
            {
               bool resultRc = this.SetParameter(iter.Current.Key, otherParam);

               // Keeps the first failure, but keeps copying the remaining parameters.
               if (rc)
               {
                  rc = resultRc;
               }
            }
         }
         return rc;
      }
      public bool GetAsBoolean(string paramName)
      {
         // An unknown name yields null, which Convert turns into false here and into 0 in
         // GetAsInt.
         return Convert.ToBoolean(GetParameter(paramName));
      }
      public int GetAsInt(string paramName)
      {
         return Convert.ToInt32(GetParameter(paramName));
      }
      public Type ParameterType(string paramName)
      {
         Type paramType = null;
         if (m_parameters.ContainsKey(paramName))
         {
            paramType = m_parameters[paramName].ParamType;
         }
         return paramType;
      }

      protected TComponentParameters(string name)
      {
         m_blockName = name;
         m_parameters = new Dictionary<string, ParameterBlock>();
      }
      protected virtual void ReadHeaderAttributes(XmlReader inputStream)
      {
      }
      protected virtual void ReadParameters(XmlReader inputStream)
      {
         // Read runs before each check, so the block element itself is skipped. The loop stops on
         // the first rejected node and leaves the reader there for TerminateRead. For <cfg><param
         // name="Port" value="502"/></cfg>, the end tag of cfg stops it, so param elements must be
         // self-closing.
         do
         {
            // Loop as long as we can read the input, and read the next parameter
         } while (inputStream.Read() && ReadParameter(inputStream));
      }
      protected virtual bool ReadParameter(XmlReader inputStream)
      {
         bool rc = true;
         if (inputStream.NodeType == XmlNodeType.Element &&
            inputStream.Name.CompareTo(ParameterElementName) == 0)
         {
            ParameterBlock paramBlock = null;
            string paramName = inputStream.GetAttribute(NameAttributeName);
            // A param with a missing or unknown name is skipped without failing the read.
            if (paramName != null)
            {
               m_parameters.TryGetValue(paramName, out paramBlock);
            }

            if (paramBlock != null)
            {
               string paramValueAsString = inputStream.GetAttribute(ValueAttributeName);
               // Address text is parsed here; a malformed address throws FormatException out of
               // Load.
               if (paramBlock.ParamType == typeof(IPAddress))
               {
                  IPAddress addressValue = IPAddress.Parse(paramValueAsString);
                  this.SetParameter(paramBlock.Name, addressValue);
               }
               else
               {
                  // The raw attribute string is converted by the block's setter. This is looked up
                  // by paramBlock.Name, so dictionary keys must equal their blocks' names.
                  this.SetParameter(paramBlock.Name, paramValueAsString);
               }
            }
         }
         else if (inputStream.NodeType != XmlNodeType.Comment &&
            inputStream.NodeType != XmlNodeType.Whitespace &&
            inputStream.NodeType != XmlNodeType.SignificantWhitespace)
         {
            // Did not find what we expected to find, but we won't fail the Load()
            // simply because it is not expected
            rc = false;
         }
         return rc;
      }
      protected virtual bool TerminateRead(XmlReader inputStream)
      {
         bool rc = false;
         if (inputStream.NodeType == XmlNodeType.EndElement &&
            inputStream.Name.CompareTo(this.BlockName) == 0)
         {
            // Moving past the end tag leaves the reader ready for a following block's Load.
            inputStream.Read();  // Move to next node
            rc = true;
         }
         return rc;
      }

      protected virtual void WriteFragmentHeader( XmlWriter outputStream )
      {
         outputStream.WriteStartElement( m_blockName );
      }
      protected virtual void WriteHeaderAttributes( XmlWriter outputStream )
      {
      }
      protected virtual void WriteParamElements( XmlWriter outputStream )
      {
         // Elements appear in dictionary enumeration order.
         Dictionary<string, ParameterBlock>.Enumerator iter = m_parameters.GetEnumerator();

         while (iter.MoveNext())
         {
            this.WriteParamElement( outputStream, iter );
         }
      }
      /// <summary>
      /// Writes one element such as &lt;param name="Port" value="502" /&gt;, using ToString of the
      /// stored value. A null value has no text form, so its element is left out.
      /// </summary>
      protected virtual void WriteParamElement( XmlWriter outputStream, Dictionary<string, ParameterBlock>.Enumerator paramIter )
      {
         if (paramIter.Current.Value.Value == null)
         {
            return;
         }
         outputStream.WriteStartElement(ParameterElementName);
         outputStream.WriteAttributeString(NameAttributeName, paramIter.Current.Key);
         outputStream.WriteAttributeString(ValueAttributeName, paramIter.Current.Value.Value.ToString());
         outputStream.WriteEndElement();
         outputStream.Flush();
      }
      protected virtual void WriteFragmentTerminator( XmlWriter outputStream )
      {
         // Closes the element opened by WriteFragmentHeader, so overrides must keep the two
         // paired.
         outputStream.WriteEndElement();
      }
      public virtual string BlockName
      {
         get { return m_blockName; }
      }
      protected void Add(string name, ParameterBlock param)
      {
         // Dictionary.Add throws ArgumentException if the name is already present.
         m_parameters.Add(name, param);
      }
      public static string ParameterElementName
      {
         // These names are shared by reading and writing, so changing one breaks loading of files
         // already saved.
         get { return "param"; }
      }
      public static string NameAttributeName
      {
         get { return "name"; }
      }
      public static string ValueAttributeName
      {
         get { return "value"; }
      }
   }

}
