using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace PluginInterface
{
	/// <summary>
	/// Collection class used to store and load plugins
	/// </summary>
	public class PluginCollection : IEnumerable<IPlugin>
	{
		private IPluginHost m_Host;
		private List<IPlugin> m_Plugins = new List<IPlugin>();
		private static readonly Type[] ms_PluginCtorSignature = new[] { typeof(IPluginHost) };

		/// <summary>
		/// Create a new collection with a reference to the host that each plugin is created with.
		/// </summary>
		/// <param name="host">A reference to the host.</param>
		public PluginCollection(IPluginHost host)
		{
			m_Host = host;
		}

		/// <summary>
		/// Returns an enumerator for the hosted plugins.
		/// </summary>
		/// <returns>The generated enumerator.</returns>
		IEnumerator<IPlugin> IEnumerable<IPlugin>.GetEnumerator()
		{
			return m_Plugins.GetEnumerator();
		}

		/// <summary>
		/// Returns an enumerator for the hosted plugins.
		/// </summary>
		/// <returns>The generated enumerator.</returns>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return m_Plugins.GetEnumerator();
		}

		/// <summary>
		/// Loads plugins from the Plugins folder below the application's startup path.
		/// </summary>
		public void LoadAvailablePlugins()
		{
			if (m_Plugins.Count == 0) // This is the first Load
			{
				// The list is already empty here, so this Clear changes nothing.
				m_Plugins.Clear();
				// Make sure we have an empty list before we get going
				foreach (var pluginPath in Directory.GetFiles(Application.StartupPath + "\\Plugins"))
				{
					try
					{
						FileInfo plugin = new FileInfo(pluginPath);
						// The extension match is case-sensitive, so a file ending ".DLL" is passed
						// over.
						if (plugin.Extension.Equals(".dll"))
						{
							// A failure to load one file, or to read its types, is caught below
							// per file, so the remaining files in the folder are still tried.
							Assembly a = Assembly.LoadFrom(pluginPath);
							foreach (Type t in a.GetTypes())
							{
								LoadIfValid(t);
							}
						}
					}
					catch (Exception ex)
					{
						Console.WriteLine(ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Returns a reference to the first loaded active plugin with a matching name or assembly path.
		/// </summary>
		/// <param name="pluginNameOrPath">The name of the plugin or the path of its assembly.</param>
		/// <returns></returns>
		public IPlugin Find(string pluginNameOrPath)
		{
			IPlugin plugin = null;
			foreach (IPlugin p in m_Plugins)
			{
				// A plugin that matches by name or path but whose IsActive is false is passed
				// over, and the search goes on to later entries.
				if ((p.Name.Equals(pluginNameOrPath) || p.GetType().Assembly.Location.Equals(pluginNameOrPath)) && p.IsActive)
				{
					plugin = p;
					break;
				}
			}
			return plugin;
		}

		/// <summary>
		/// Closes plug ins
		/// </summary>
		/// <remarks>Called during form closing - Main Window for the Application</remarks>
		public void ClosePlugins()
		{
			// Every plugin is disposed before the list is cleared; the same instances must not be
			// used after this call.
			foreach (IPlugin p in m_Plugins)
			{
				p.Dispose();
			}
			m_Plugins.Clear();// We need'a load 'em again...
		}

		/// <summary>
		/// Checks that a plugin is valid and loads it into the collection.
		/// </summary>
		/// <param name="pluginType">The type to examine.</param>
		private void LoadIfValid(Type pluginType)
		{
			// A type qualifies only if it is public, concrete, implements IPlugin and has a public
			// constructor taking exactly one IPluginHost; anything else in the assembly is ignored
			// without a message.
			bool isValid = pluginType != null
				 && pluginType.IsPublic
				 && !pluginType.IsAbstract
				 && (pluginType.GetInterface(typeof(IPlugin).FullName, true) != null)
				 && (pluginType.GetConstructor(ms_PluginCtorSignature) != null);
			if (isValid)
			{
				IPlugin plugin = null;
				try
				{
					// A constructor that throws leaves plugin null, so that type is logged to the
					// console and left out.
					plugin = Activator.CreateInstance(pluginType, m_Host) as IPlugin;
				}
				catch (Exception e)
				{
					Console.WriteLine(e.Message);
				}

				if (plugin != null)
				{
					m_Plugins.Add(plugin);
				}
			}
		}
	}
}
