/*
 * Provides an abstract protocol stack that holds a communication interface and a parameter set. It
 * meets IComponentParameters by passing each call on to that parameter set. Subclasses must assign
 * Parameters through the protected setter before any of these members is used, or the calls hit a
 * null reference. Subclasses also supply address creation and the list of parameter names.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;

using TOPBase;
using BrilaLio;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
    /// <summary>
    /// Summary description for TProtocolStack.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public abstract class TProtocolStack : IComponentParameters
    {
        private TCommunicationInterface m_communicationInterface;
        /// <summary>
        /// Holds the backing store for every IComponentParameters member that is passed on; it
        /// stays null until a subclass sets Parameters.
        /// </summary>
        private IComponentParameters m_parameters;

        public abstract TAddress CreateAddress();

        public TCommunicationInterface CommInterface
        {
            get { return (m_communicationInterface); }
            protected set { m_communicationInterface = value; }
        }

        public IComponentParameters Parameters
        {
            get { return (m_parameters); }
            protected set { m_parameters = value; }
        }
        public virtual string BlockName
        {
            get { return Parameters.BlockName; }
        }
        public virtual bool GetAsBoolean(string paramName)
        {
            return Parameters.GetAsBoolean(paramName);
        }
        public virtual int GetAsInt(string paramName)
        {
            return Parameters.GetAsInt(paramName);
        }
        /// <summary>
        /// Reads the field directly instead of going through Parameters, but both resolve to the
        /// same field, so the result is identical.
        /// </summary>
        public virtual object GetParameter(string paramName)
        {
            return m_parameters.GetParameter(paramName);
        }
        public virtual bool Load(XmlReader inputStream)
        {
            return Parameters.Load(inputStream);
        }
        public virtual bool Save(XmlWriter outputStream)
        {
            return Parameters.Save(outputStream);
        }
        /// <summary>
        /// Copies values from another parameter set into the wrapped set; the stack object itself
        /// keeps the same Parameters reference.
        /// </summary>
        public virtual bool SetFrom(IComponentParameters otherParams)
        {
            return Parameters.SetFrom(otherParams);
        }
        public virtual bool SetParameter(string paramName, object paramValue)
        {
            return Parameters.SetParameter(paramName, paramValue);
        }
        public virtual Type ParameterType(string paramName)
        {
            return Parameters.ParameterType(paramName);
        }

        /// <summary>
        /// This member is not passed on, so each concrete stack lists its own parameter names.
        /// </summary>
        public abstract ReadOnlyCollection<string> ParameterNames { get; }
    }
}
