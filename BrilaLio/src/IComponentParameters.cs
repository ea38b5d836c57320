/*
 * Contract for a named block of typed parameters. The block reads and writes itself as XML, and
 * callers can query it, set values by name or copy values from another block.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;

namespace BrilaLio
{
    public interface IComponentParameters
    {
        bool Load(XmlReader inputStream);
        bool Save(XmlWriter outputStream);
        bool SetParameter(string paramName, object paramValue);
        object GetParameter(string paramName);
        bool SetFrom(IComponentParameters otherParams);
        bool GetAsBoolean(string paramName);
        int GetAsInt(string paramName);
        Type ParameterType(string paramName);
        string BlockName { get; }
        ReadOnlyCollection<string> ParameterNames { get; }
    }
}
