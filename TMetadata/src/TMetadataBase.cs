/*
 * Provides a common base for metadata objects that implement IMetadata, IDeviceAttributes and
 * IPropertyAttributes. Every interface method and property accessor is virtual and by default
 * throws NotSupportedException. A subclass overrides only the members it can answer and must
 * supply Namespace, the one abstract member. Any member it leaves alone builds and links normally
 * but fails when it is called. Each default throw fills Resource.InterfaceNotSupported with two
 * values: the name of the throwing method, read from a StackFrame of the current method, and the
 * runtime type name the constructor stores once. That stored name is the only state the members
 * share, and nothing changes it after construction.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

namespace TMetadata
{
    /// <summary>
    /// The class is abstract and its only constructor is protected, so every instance is some
    /// subclass. The type name each default member reports is therefore a derived type's name,
    /// never TMetadataBase itself.
    /// </summary>
    public abstract class TMetadataBase : IMetadata, IDeviceAttributes, IPropertyAttributes
    {
        /// <summary>
        /// Holds the full runtime type name of the concrete object, set once in the constructor and
        /// read by every default member to name the class in its exception message. It is assigned
        /// from Type.ToString, so it holds a name from construction on.
        /// </summary>
        private string m_className;

        /// <summary>
        /// Lets subclasses read the same type name that the base messages use, so their own
        /// messages can name the class the same way. There is no setter, so the value fixed at
        /// construction stays as it is for the object's lifetime.
        /// </summary>
        protected string ClassName
        {
            // Returns the stored field rather than calling GetType again, so repeated reads cost
            // nothing beyond a field access.
            get { return m_className; }
        }

        /// <summary>
        /// This is the only member with no default body, so every concrete subclass must return its
        /// own value here. Unlike the rest, it cannot be left to throw.
        /// </summary>
        public abstract string Namespace
        {
            // Declared get-only, so an override may supply a getter but cannot add a setter.
            get;
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        //  Begin public methods
        //
        ///////////////////////////////////////////////////////////////////////////

        //////////////////////////////////////////////////////////
        //        Constructor/Destructor Methods                //
        //////////////////////////////////////////////////////////
        protected TMetadataBase()
        {
            // GetType returns the object's actual type even while the base constructor is running,
            // so a subclass Sample in namespace TMetadata stores "TMetadata.Sample", not
            // "TMetadata.TMetadataBase". A nested class would appear as Outer+Inner. Computing the
            // name once here spares each throwing member its own reflection call.
            m_className = this.GetType().ToString();
        }

        //////////////////////////////////////////////////////////
        //                  IMetadata                           //
        //////////////////////////////////////////////////////////

        // IsException interface
        public virtual bool IsException(object param)
        {
            // A StackFrame built with no arguments describes the method that creates it, so
            // GetMethod().Name yields IsException here. Every default member repeats this pattern,
            // so the message names its source without a hard-coded string that could drift from
            // the member's name.
            StackFrame oFrame = new StackFrame();

            // The param argument is never examined, so a null argument reaches this same
            // NotSupportedException rather than an ArgumentNullException. The resource format gets
            // the method name as argument 0 and the class name as argument 1. For a subclass
            // Sample that does not override this method, those are IsException and
            // TMetadata.Sample.
            throw new NotSupportedException(
                string.Format(Resource.InterfaceNotSupported,
                              oFrame.GetMethod().Name,
                              m_className));
        }

        // HasRule interface
        public virtual bool HasRule(TMetadataRequest.Attrib ruleType)
        {
            // ruleType is not read, so every value of TMetadataRequest.Attrib fails alike until a
            // subclass overrides the method. Callers cannot treat this default as a false answer
            // meaning no rule exists.
            StackFrame oFrame = new StackFrame();

            // Throwing, rather than returning false, keeps an unimplemented rule check from
            // passing silently as a negative result.
            throw new NotSupportedException(
                string.Format(Resource.InterfaceNotSupported,
                              oFrame.GetMethod().Name,
                              m_className));
        }

        // GetValue interface
        public virtual object GetValue(TMetadataRequest.Attrib n)
        {
            // The default never returns, not even null. A caller that wants a fallback must catch
            // NotSupportedException rather than test the result for null.
            StackFrame oFrame = new StackFrame();

            // The return type is object, so an override may hand back any boxed value. Nothing
            // here constrains what that value is for a given attribute.
            throw new NotSupportedException(
                string.Format(Resource.InterfaceNotSupported,
                              oFrame.GetMethod().Name,
                              m_className));
        }

        // GetParmList interface
        public virtual IList<string> GetParmList(TMetadataRequest.Attrib attribute)
        {
            // attribute is ignored and no empty list is offered as a fallback. A subclass with no
            // parameters for some attribute must override and return an empty list itself if
            // callers are to get one instead of an exception.
            StackFrame oFrame = new StackFrame();

            throw new NotSupportedException(
                string.Format(Resource.InterfaceNotSupported,
                              oFrame.GetMethod().Name,
                              m_className));
        }

        // Evaluate interface
        public virtual object Evaluate(TMetadataRequest.Attrib attribute, Hashtable parms)
        {
            // Neither attribute nor the parms Hashtable is read, so a null table, an empty table
            // and a filled one all reach the same throw. The table is left exactly as the caller
            // passed it.
            StackFrame oFrame = new StackFrame();

            throw new NotSupportedException(
                string.Format(Resource.InterfaceNotSupported,
                              oFrame.GetMethod().Name,
                              m_className));
        }

        // GetFamilyDef interface
        public virtual Profile GetFamilyDef(Hashtable htParms)
        {
            // htParms is ignored and no Profile is ever built here. An override is required before
            // a family definition can be obtained through this base type.
            StackFrame oFrame = new StackFrame();

            throw new NotSupportedException(
                string.Format(Resource.InterfaceNotSupported,
                              oFrame.GetMethod().Name,
                              m_className));
        }

        // Properties interface
        public virtual ICollection<IMetadata> Properties
        {
            get
            {
                // The frame is taken inside the getter, so the name reported is the accessor
                // method's name, get_Properties, rather than the bare property name. Every
                // property below follows the same rule, reporting get_X or set_X.
                StackFrame oFrame = new StackFrame();

                // Properties is one of six throwing properties with no setter. An override of it
                // can supply only a getter.
                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // PropertyCount interface
        public virtual int PropertyCount
        {
            get
            {
                // The base links PropertyCount to Properties in no way. Overriding Properties
                // alone leaves this count throwing, so a subclass offering one should override
                // both and keep them consistent.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // BundleLimit interface
        public virtual int BundleLimit
        {
            get
            {
                // The two accessors throw independently. If an override replaces only the getter,
                // assigning BundleLimit still runs this class's setter and reports
                // set_BundleLimit.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The incoming value is dropped before the throw, so a failed assignment changes
                // no state in the object.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // FamilyType interface
        public virtual TOPBase.TFamilyType FamilyType
        {
            get
            {
                // FamilyType is typed TOPBase.TFamilyType, yet no default enum value such as zero
                // is returned. Reading the property throws until a subclass overrides it.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Assigning any TFamilyType value, defined or not, is rejected the same way,
                // because the value is never inspected.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsUCM interface
        public virtual bool IsUCM
        {
            get
            {
                // Unlike a bool field, which would read as false, this getter gives no default
                // answer. A caller that reads IsUCM on an unprepared subclass gets an exception
                // rather than a silent false.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The setter is virtual on its own, so a subclass can make IsUCM writable only by
                // overriding this accessor as well as the getter.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // LinkType interface
        public virtual int LinkType
        {
            get
            {
                // LinkType is an int, but no range is checked here, since the getter never
                // produces a value and the setter never stores one.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Negative, zero and large values are all rejected alike, because the value is
                // never examined before the throw.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // EquipmentType interface
        public virtual TOPBase.TEquipmentType EquipmentType
        {
            get
            {
                // EquipmentType is a TOPBase.TEquipmentType and, like FamilyType, has no fallback
                // value in the base.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The assigned enum value is discarded; nothing here records it for a later get.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // HasCommunicationState interface
        public virtual bool HasCommunicationState
        {
            get
            {
                // HasCommunicationState and CommunicationStateId have no link in the base.
                // Overriding one leaves the other throwing.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // A subclass that makes this flag settable must also store it somewhere, since the
                // base keeps no field for it.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // CommunicationStateId interface
        public virtual int CommunicationStateId
        {
            get
            {
                // CommunicationStateId is an int with no default value here; a read before an
                // override exists throws rather than returning zero.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The setter reports set_CommunicationStateId, which tells this failure apart from
                // a failed read in the message text.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsTrend interface
        public virtual bool IsTrend
        {
            get
            {
                // IsTrend, IsSubsystem, IsLighting and IsHVAC are separate bool properties, and
                // none is derived from another here. Each needs its own override.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Writing IsTrend throws regardless of whether the value is true or false.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsSubsystem interface
        public virtual bool IsSubsystem
        {
            get
            {
                // IsSubsystem throws on read in the base, so code that branches on it must run
                // only against subclasses that override it.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The set accessor reports set_IsSubsystem, so a message naming it shows a write,
                // not a read, was attempted.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsLighting interface
        public virtual bool IsLighting
        {
            get
            {
                // IsLighting has no default of false; reading it on a subclass that does not
                // override it raises NotSupportedException.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Assignments to IsLighting are rejected before any value is kept.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsHVAC interface
        public virtual bool IsHVAC
        {
            get
            {
                // IsHVAC follows the same two-accessor pattern; a subclass must override both if
                // it wants to support reading and writing.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The value passed to the IsHVAC setter never reaches any storage.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // CanSetAnalog interface
        public virtual bool CanSetAnalog
        {
            get
            {
                // CanSetAnalog is a bool reported by this object itself. It does not gate any
                // other member here, so an override returning true does not make any setter in
                // this class work.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Setting CanSetAnalog throws even when the new value equals what an override's
                // getter would return.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // Name interface
        public virtual string Name
        {
            get
            {
                // This is the metadata object's own Name property, not the MethodBase.Name used to
                // build the message. Reading it here reports get_Name.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Assigning a null or empty string is rejected the same way as any other string,
                // because the value is not looked at.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // ObjectType interface
        public virtual int ObjectType
        {
            get
            {
                // ObjectType is an int, and no range or set of valid codes is enforced in the
                // base.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The setter reports set_ObjectType, and the value passed in is ignored.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // ObjectVersion interface
        public virtual string ObjectVersion
        {
            get
            {
                // ObjectVersion is typed string, so any version format is left entirely to
                // overriding classes.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // No parsing or validation of the version text happens here before the throw.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // FileType interface
        public virtual string FileType
        {
            get
            {
                // FileType returns a string in overrides; the base supplies none, not even an
                // empty string.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Writing FileType throws whether or not a subclass overrides the getter.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // ObjectName interface
        public virtual string ObjectName
        {
            get
            {
                // ObjectName is distinct from Name and DisplayName; the base relates none of the
                // three, so each must be overridden on its own.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The assigned object name is neither trimmed nor checked before the throw.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // Value interface
        public virtual object Value
        {
            get
            {
                // Value is typed object, so an override may return any boxed value or null; this
                // default returns nothing and throws instead.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Assigning null or any boxed value reaches the same throw. No conversion or type
                // check is attempted on the value.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsArray interface
        public virtual bool IsArray
        {
            get
            {
                // IsArray, IsList, Dimension and ArrayLength have no link in the base. An override
                // that reports an array must also override ArrayLength and Dimension if callers
                // read them.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The IsArray setter rejects both true and false before storing anything.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsList interface
        public virtual bool IsList
        {
            get
            {
                // IsList has no relationship to IsArray here, so both could be overridden to
                // return true; nothing in this class prevents that.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Setting IsList throws and leaves no record of the attempted value.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsUCMResident interface
        public virtual bool IsUCMResident
        {
            get
            {
                // IsUCMResident is separate from IsUCM, and overriding one does not supply the
                // other.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The setter reports set_IsUCMResident in the message text.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // PropertySegment interface
        public virtual int PropertySegment
        {
            get
            {
                // PropertySegment is an int with no range checks, because the base neither returns
                // nor stores one.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Any segment number, including zero or a negative, is rejected the same way.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsReadable interface
        public virtual bool IsReadable
        {
            get
            {
                // IsReadable and IsWritable are independent flags, and the base does not tie
                // either to whether this class's own accessors succeed. Every default accessor
                // throws regardless of these flags.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Writing IsReadable throws before any value is kept.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsWritable interface
        public virtual bool IsWritable
        {
            get
            {
                // As with IsReadable, an override returning true here does not make any base
                // setter work; each setter still needs its own override.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The set accessor discards its value and reports set_IsWritable.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // RefreshFrequency interface
        public virtual int RefreshFrequency
        {
            get
            {
                // RefreshFrequency is an int with no units or bounds defined here. Any
                // interpretation belongs to the overriding class.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // A zero or negative frequency is not singled out; every value reaches the same
                // throw.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsDevice interface
        public virtual bool IsDevice
        {
            get
            {
                // IsDevice is a bool with no false default, so classifying an object this way
                // requires an override.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The setter rejects any assignment of IsDevice.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsValid interface
        public virtual bool IsValid
        {
            get
            {
                // IsValid does not reflect whether the object supports its members. The base
                // throws here as everywhere else, so validity cannot be probed on a plain
                // subclass.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Assigning IsValid throws, so the flag cannot be forced from outside without an
                // override.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // HasExceptionRule interface
        public virtual bool HasExceptionRule
        {
            get
            {
                // HasExceptionRule is get-only, so an override can supply only a getter. It is not
                // derived from IsException or HasRule here.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // Dimension interface
        public virtual int Dimension
        {
            get
            {
                // Dimension is an int. No relation to ArrayLength or IsArray is enforced, so an
                // override decides what each reports.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The Dimension setter ignores its value and reports set_Dimension.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsFragile interface
        public virtual bool IsFragile
        {
            get
            {
                // IsFragile has no default; reading it on a subclass without an override throws.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The assigned flag is dropped before the throw.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // FormatMask interface
        public virtual string FormatMask
        {
            get
            {
                // FormatMask is typed string, and no mask syntax is applied or checked in the
                // base.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Setting a format mask throws whatever its text, including null or an empty
                // string.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // ElementsUsed interface
        public virtual object ElementsUsed
        {
            get
            {
                // ElementsUsed is typed object rather than a number, so an override may return any
                // type. Callers must know which one a given subclass produces.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The ElementsUsed setter accepts any object, including null, and rejects all of
                // them alike.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsSchedule interface
        public virtual bool IsSchedule
        {
            get
            {
                // IsSchedule needs an override before any schedule check can succeed through this
                // base type.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
            set
            {
                // The set accessor sits directly after the getter but behaves the same way,
                // reporting set_IsSchedule.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsBuildingControlPanel interface
        public virtual bool IsBuildingControlPanel
        {
            get
            {
                // IsBuildingControlPanel is a separate flag from IsDevice and IsSubsystem; the
                // base infers none of them from another.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
            set
            {
                // Writing IsBuildingControlPanel throws regardless of the value.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // ForceElementSplit interface
        public virtual bool ForceElementSplit
        {
            get
            {
                // ForceElementSplit has no default of false, so code that checks it must run
                // against a subclass that overrides it.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
            set
            {
                // The setter discards the requested value and reports set_ForceElementSplit.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsCommandable interface
        public virtual bool IsCommandable
        {
            get
            {
                // IsCommandable is not linked to IsWritable or CanSetAnalog in the base; each flag
                // needs its own override.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
            set
            {
                // Assigning IsCommandable throws before anything is stored.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // PropertyId interface
        public virtual string PropertyId
        {
            get
            {
                // PropertyId is typed string rather than int, so identifiers with any textual form
                // are allowed once a subclass overrides it.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // A null or empty identifier is rejected no differently from any other.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // DataType interface
        public virtual int DataType
        {
            get
            {
                // DataType is an int, and ProtocolDataType is a separate object-typed property.
                // The base converts between neither.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The DataType setter reports set_DataType and keeps no value.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // ProtocolDataType interface
        public virtual object ProtocolDataType
        {
            get
            {
                // ProtocolDataType is typed object, so an override may return any representation.
                // Nothing here narrows its type.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Any value assigned, including null, reaches the same throw.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // HasIsolatedIO interface
        public virtual bool HasIsolatedIO
        {
            get
            {
                // HasIsolatedIO has no fallback and throws on read in the base.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The setter rejects true and false alike.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // ArrayLength interface
        public virtual int ArrayLength
        {
            get
            {
                // ArrayLength is an int with no link to IsArray; a subclass can report a length
                // without reporting an array, and the base will not object.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Negative and zero lengths are not treated specially; every assignment throws.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsPropertyTESUIConfigurable interface
        public virtual bool IsPropertyTESUIConfigurable
        {
            get
            {
                // IsPropertyTESUIConfigurable follows the common pattern. Reading it reports
                // get_IsPropertyTESUIConfigurable.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The assigned flag is discarded before the exception.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsPropertyReadOnDiscovery interface
        public virtual bool IsPropertyReadOnDiscovery
        {
            get
            {
                // IsPropertyReadOnDiscovery has no default; a subclass must override it before the
                // flag can be read.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Setting the flag throws whatever its value.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsVolatile interface
        public virtual bool IsVolatile
        {
            get
            {
                // IsVolatile is independent of RefreshFrequency in the base; neither one is
                // derived from the other.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The setter reports set_IsVolatile and stores nothing.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsFalsePositive interface
        public virtual bool IsFalsePositive
        {
            get
            {
                // IsFalsePositive has no false default; reading it throws until an override
                // exists.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Assigning IsFalsePositive is rejected the same way for both values.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // Href interface
        public virtual string Href
        {
            get
            {
                // Href is held as a plain string with no URI parsing here; an override decides the
                // format.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // A null, empty or malformed Href is rejected the same way, because the value is
                // not read.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsNull interface
        public virtual bool IsNull
        {
            get
            {
                // IsNull is separate from Value. A null Value from an override does not make
                // IsNull return true, and both throw in the base.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The IsNull setter discards its value and reports set_IsNull.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // Icon interface
        public virtual string Icon
        {
            get
            {
                // Icon is a string whose meaning depends on the override; no lookup or loading
                // happens here.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Assigning Icon throws before any text is kept.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // DisplayName interface
        public virtual string DisplayName
        {
            get
            {
                // DisplayName is distinct from Name and ObjectName; overriding either of those
                // does not supply it.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The setter rejects any display name, null included.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // Status interface
        public virtual string Status
        {
            get
            {
                // Status is typed string, so any status vocabulary belongs to the overriding
                // class.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Writing Status throws and leaves the object unchanged.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // Of interface
        public virtual string Of
        {
            get
            {
                // Of is a string property with no default; reading it reports get_Of.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The value given to Of is dropped before the throw.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // Min interface
        public virtual string Min
        {
            get
            {
                // Min is typed string, not a number, so an override returns text. Any numeric
                // comparison with Max or Range is left to the caller.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // No parsing or bounds check runs before the Min setter throws.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // Max interface
        public virtual string Max
        {
            get
            {
                // Max is a string, like Min. The base keeps no ordering between them because it
                // stores neither.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Assigning Max throws whatever the text.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // In interface
        public virtual string In
        {
            get
            {
                // In, Out and Is differ from the keywords in, out and is only by case. C# treats
                // case as significant, so these names need no @ prefix.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The In setter reports set_In and ignores its value.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // Out interface
        public virtual string Out
        {
            get
            {
                // Out has no default value and throws on read.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Writing Out is rejected before anything is stored.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // Range interface
        public virtual string Range
        {
            get
            {
                // Range is a separate string from Min and Max; the base neither builds it from
                // them nor splits it into them.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The assigned range text is not parsed before the throw.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // Unit interface
        public virtual string Unit
        {
            get
            {
                // Unit is typed string, so unit names are free text decided by overrides.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Setting Unit throws for any string, including null.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // Precision interface
        public virtual int Precision
        {
            get
            {
                // Precision is an int with no default such as zero. A formatter that reads it must
                // be given a subclass that overrides it.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Negative and very large precision values are not singled out; the setter throws
                // for all of them.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // Display interface
        public virtual string Display
        {
            get
            {
                // Display is a string property separate from DisplayName; the base relates them in
                // no way.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // The Display setter discards its value and reports set_Display.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // Is interface
        public virtual string Is
        {
            get
            {
                // Is has no default value; reading it reports get_Is.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Assigning Is throws before any value is kept.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // TimeZone interface
        public virtual string TimeZone
        {
            get
            {
                // Inside this class the simple name TimeZone refers to this string property, so
                // code here that needs the System.TimeZone type must qualify it.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }

            set
            {
                // Any time zone text, valid or not, is rejected the same way, because the setter
                // never looks at it.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // IsVirtual interface
        public virtual bool IsVirtual
        {
            get
            {
                // IsVirtual and VirtualType are separate members. IsVirtual has a setter and
                // VirtualType does not, so an override can make only IsVirtual writable.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
            set
            {
                // The IsVirtual setter reports set_IsVirtual and stores nothing.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // VirtualType interface
        public virtual int VirtualType
        {
            get
            {
                // VirtualType is get-only, so an override can return a value but cannot add a way
                // to assign one. Its int value is not tied to IsVirtual here.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // UploadLimitValues interface
        public virtual bool UploadLimitValues
        {
            get
            {
                // UploadLimitValues is get-only and has no false default; reading it throws until
                // a subclass overrides it.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

        // RequiresCommState interface
        public virtual bool RequiresCommState
        {
            get
            {
                // RequiresCommState is get-only and separate from HasCommunicationState;
                // overriding one leaves the other throwing.
                StackFrame oFrame = new StackFrame();

                throw new NotSupportedException(
                    string.Format(Resource.InterfaceNotSupported,
                                  oFrame.GetMethod().Name,
                                  m_className));
            }
        }

    }
}
