using System;
using System.Collections.Generic;
using System.Reflection;
using TPluginInterface;

namespace TPluginServices
{
    /// <summary>
    /// Loads plug-ins from their assemblies and keeps them by their full type name until unloaded.
    /// </summary>
    public sealed class TPluginManager : IPluginHost
    {
        private static readonly TPluginManager m_pUniqueInstance = new TPluginManager();
        private readonly Dictionary<string, IPlugin> m_plugins = new Dictionary<string, IPlugin>();

        public static TPluginManager UniqueInstance
        {
            get { return m_pUniqueInstance; }
        }

        /// <summary>
        /// Creates the type from the assembly file, hands it this host and initializes it. Returns
        /// null when the plug-in does not initialize.
        /// </summary>
        public IPlugin LoadPluginDirect(string typeName, string assemblyPath)
        {
            Type type = Assembly.LoadFrom(assemblyPath).GetType(typeName, true);
            IPlugin plugin = (IPlugin)Activator.CreateInstance(type);
            plugin.Host = this;
            if (!plugin.Initialize())
            {
                return null;
            }
            lock (m_plugins)
            {
                m_plugins[type.FullName] = plugin;
            }
            return plugin;
        }

        public void UnloadPlugin(string typeName)
        {
            IPlugin plugin;
            lock (m_plugins)
            {
                if (!m_plugins.TryGetValue(typeName, out plugin))
                {
                    return;
                }
                m_plugins.Remove(typeName);
            }
            plugin.Dispose();
        }
    }
}
