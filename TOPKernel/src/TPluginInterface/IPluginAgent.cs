using System;

namespace TPluginInterface
{
    /// <summary>
    /// The host that loads a plug-in.
    /// </summary>
    public interface IPluginHost
    {
    }

    /// <summary>
    /// A plug-in as its host sees it: it is given its host, initialized after loading and
    /// disposed when unloaded.
    /// </summary>
    public interface IPlugin : IDisposable
    {
        IPluginHost Host { get; set; }
        bool Initialize();
    }

    /// <summary>
    /// A plug-in that hands out the object it was loaded for.
    /// </summary>
    public interface IPluginAgent<T> : IPlugin
    {
        T Principal { get; }
    }
}
