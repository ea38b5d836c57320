using System;
using Melremex.TracerTU.Enums;

namespace PluginInterface
{
	/// <summary>
	/// Only one identity may be placed on a class; the constructor argument becomes Name even
	/// though the parameter is called description.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class PluginIdentityAttribute : Attribute
	{
		private string m_Name;
		private string m_Description = String.Empty;
		private string m_PluginType = String.Empty;

		public PluginIdentityAttribute(string description)
		{
			m_Name = description;
		}
		//
		// Name given to a plugin.
		//
		public string Name { get { return m_Name; } }

		//
		// Description of what the plugin does.
		//
		public string Description
		{
			get { return m_Description; }
			set { m_Description = value; }
		}

		//
		// Type of the plugin. Used to determine what tool type is being loaded. Always returns a value.
		//
		public string PluginType
		{
			// An empty PluginType falls back to Description, so this returns Description's value
			// until a non-empty type is set.
			get { return (m_PluginType.Length > 0) ? m_PluginType : m_Description; }
			set { m_PluginType = value; }
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class PluginCategorizationAttribute : Attribute
	{
		private Category m_Category;
		/// <summary>
		/// Held as object so each category can use its own sub-category type; readers have to cast
		/// it themselves.
		/// </summary>
		private object m_SubCategory;
		private string m_ApplicationType = String.Empty;
		private bool m_AvailableOffline = false; // Flag determines if available or not when offline

		public PluginCategorizationAttribute()
		{
		}

		// Category designation of plugin
		public Category Category
		{
			get { return m_Category; }
			set { m_Category = value; }
		}
		// Sub category designation of category plugin
		public object SubCategory
		{
			get { return m_SubCategory; }
			set { m_SubCategory = value; }
		}
		// Application type of plugin
		public string ApplicationType
		{
			get { return m_ApplicationType; }
			set { m_ApplicationType = value; }
		}
		// Offline flag of plugin
		public bool AvailableOffline
		{
			get { return m_AvailableOffline; }
			set { m_AvailableOffline = value; }
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class PluginUIAttribute : Attribute
	{
		private double m_TopTabIndex;
		private string m_HelpTopic_Default = String.Empty;
		private string m_HelpTopic_Alternate = String.Empty;
		private string m_ScreenRoleDocFile = String.Empty;
		private string m_ToolTipText = String.Empty;
		private string m_TopTabText = String.Empty;

		public PluginUIAttribute()
		{
		}

		public string HelpTopicDefault
		{
			get { return m_HelpTopic_Default; }
			set { m_HelpTopic_Default = value; }
		}
		public string HelpTopicAlternate
		{
			get { return m_HelpTopic_Alternate; }
			set { m_HelpTopic_Alternate = value; }
		}
		public string ScreenRoleDocFile
		{
			get { return m_ScreenRoleDocFile; }
			set { m_ScreenRoleDocFile = value; }
		}
		public string ToolTipText
		{
			get { return m_ToolTipText; }
			set { m_ToolTipText = value; }
		}
		public string TopTabText
		{
			get { return m_TopTabText; }
			set { m_TopTabText = value; }
		}
		public double TopTabIndex
		{
			get { return m_TopTabIndex; }
			set { m_TopTabIndex = value; }
		}
	}

	/// <summary>
	/// Several instances are allowed on one class, but PluginBase keeps only the last one it
	/// enumerates.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class PluginHWControllerTypeAttribute : Attribute
	{
		private string m_HWControllerType = String.Empty; // Hardware Device Type (UC400 or UC800)

		public PluginHWControllerTypeAttribute(string HWControllerType)
		{
			// Matching splits this value on '~', so "UC400~UC600" names two controller types and
			// "All" matches any of them.
			m_HWControllerType = HWControllerType;
		}

		// Hardware Device Type - This is different than "Software Variant Type".
		// Several types may be given, separated by '~'.
		public string HWControllerType { get { return m_HWControllerType; } }
	}
}
