/*
 * Keeps four lists of plugin descriptors (Status, Graphing, Controller, Equipment) built from
 * loaded IPlugin objects. A plugin found by name in PluginHead.LoadedPlugins is copied into a
 * ControllerPluginsInfo and filed in the list for its category, skipping it if that list already
 * holds an entry with an equal sub-category. Lists are ordered by top-tab index through
 * TopTabIndexComparer when SortMyList runs or after a removal. Lookups and removals search the
 * lists in the fixed order Status, Graphing, Controller, Equipment and stop at the first name
 * match. It also forwards suspend and resume refresh calls to the current working control when it
 * implements IRefreshControl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Melremex.TracerTU.Enums;
using Melremex.TracerTU.Logger;
using PluginInterface;

namespace Melremex.TracerTU.Support
{
    /// <summary>
    /// Copy of the display and grouping values taken from one IPlugin at the time it was added;
    /// later changes to the plugin are not reflected.
    /// </summary>
    public class ControllerPluginsInfo
    {
        public double topTabIndex;
        public Category pluginCategory = Category.None;
        public string topTabText;
        public string topTabTooltipText;
        public string pluginName;
        public object pluginSubCategory;
    }

   

    #region Classes

    /// <summary>
    /// Orders descriptors by ascending topTabIndex: 1.5 against 2.0 gives a negative result, so 1.5
    /// comes first. Items must be ControllerPluginsInfo or the cast throws.
    /// </summary>
    internal class TopTabIndexComparer : IComparer
    {
        public int Compare(Object lhv, Object rhv)
        {
            return ((ControllerPluginsInfo)lhv).topTabIndex.CompareTo(((ControllerPluginsInfo)rhv).topTabIndex);
        }
    }
    #endregion Classes

    public class PluginManager
    {

        /// <summary>
        /// The four lists hold ControllerPluginsInfo objects as untyped entries; every reader casts
        /// them back.
        /// </summary>
        public ArrayList StatusPluginsArray = new ArrayList();
        public ArrayList GraphingPluginsArray = new ArrayList();
        public ArrayList ControllerPluginsArray = new ArrayList();
        public ArrayList EquipmentPluginsArray = new ArrayList();

        /// <summary>
        /// Replaced by each AddPluginToArray call, so it refers to the descriptor built most
        /// recently, whether or not it was actually added to a list.
        /// </summary>
        public ControllerPluginsInfo availablePlugins;

        private Control m_CurrentWorkingControl;

        public Control CurrentWorkingControl
        {
            get { return m_CurrentWorkingControl; }
            set { m_CurrentWorkingControl = value; }
        }

        /// <summary>
        /// Suspends only when the control implements IRefreshControl and reports IsFormRefresh as
        /// true; otherwise nothing happens.
        /// </summary>
        public void SuspendRefresh()
        {
            Control control = CurrentWorkingControl;
            if (control != null)
                if (control is IRefreshControl)
                {
                    IRefreshControl rc = (IRefreshControl)control;
                    if (rc.IsFormRefresh)
                    {
                        rc.SuspendRefresh();
                    }
                }
        }
        /// <summary>
        /// Unlike SuspendRefresh, this does not check IsFormRefresh, so any IRefreshControl
        /// receives ResumeRefresh.
        /// </summary>
        public void ResumeRefresh()
        {
            Control control = CurrentWorkingControl;
            if (control != null)
                if (control is IRefreshControl)
                {
                    IRefreshControl rc = (IRefreshControl)control;
                    rc.ResumeRefresh();
                }

        }
        /// <summary>
        /// Categories other than the four handled here, such as Category.None, fall to default and
        /// the descriptor is not stored anywhere.
        /// </summary>
        private void LoadPluginsArray(ControllerPluginsInfo selectedPlugin, Category pluginCategory)
        {
            switch (pluginCategory)
            {
                case Category.Status:
                    if (!IsPluginExistsInArray(StatusPluginsArray, selectedPlugin))
                        StatusPluginsArray.Add(selectedPlugin);
                    break;
                case Category.Graphing:
                    if (!IsPluginExistsInArray(GraphingPluginsArray, selectedPlugin))
                        GraphingPluginsArray.Add(selectedPlugin);
                    break;
                case Category.Controller:
                    if (!IsPluginExistsInArray(ControllerPluginsArray, selectedPlugin))
                        ControllerPluginsArray.Add(selectedPlugin);
                    break;
                case Category.Equipment:
                    if (!IsPluginExistsInArray(EquipmentPluginsArray, selectedPlugin))
                        EquipmentPluginsArray.Add(selectedPlugin);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Duplicates are judged by pluginSubCategory through object.Equals, not by name: two
        /// plugins with different names but equal sub-categories count as the same, and the second
        /// is not added. Returns false for an empty list.
        /// </summary>
        private static bool IsPluginExistsInArray(ArrayList a_pluginArray, ControllerPluginsInfo a_ControllerPluginsInfo)
        {
            bool res = false;
            foreach (ControllerPluginsInfo pInfo in a_pluginArray)
            {
                if (pInfo.pluginSubCategory.Equals(a_ControllerPluginsInfo.pluginSubCategory))
                {
                    res = true;
                    break;
                }
            }
            return res;

        }

        /// <summary>
        /// Matches the name with an exact, case-sensitive string comparison and adds only the first
        /// loaded plugin with that name. Exceptions from enumeration or adding are logged, not
        /// rethrown, so callers get no failure signal.
        /// </summary>
        public void LoadSpecificPluginIntoArray(string PluginName)
        {
            try
            {
                IEnumerable<IPlugin> CurrentPlugins = PluginHead.LoadedPlugins;
                foreach (IPlugin currentPlugin in CurrentPlugins)
                {
                    if (currentPlugin.Name.Equals(PluginName))
                    {
                        AddPluginToArray(currentPlugin);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteErrorLogItem("Form1.LoadSpecificPluginIntoArray - " + ex.Message);
            }
        }

        /// <summary>
        /// Builds a fresh descriptor from the plugin's properties, then lets LoadPluginsArray file
        /// it by category. Call SortMyList afterwards if tab order matters, since adding appends at
        /// the end.
        /// </summary>
        public void AddPluginToArray(IPlugin a_Plugin)
        {
            availablePlugins = new ControllerPluginsInfo();
            availablePlugins.topTabIndex = a_Plugin.TopTabIndex;
            availablePlugins.pluginCategory = a_Plugin.PluginCategory;
            availablePlugins.pluginSubCategory = a_Plugin.PluginSubCategory;
            availablePlugins.pluginName = a_Plugin.Name;
            availablePlugins.topTabText = a_Plugin.TopTabText;
            availablePlugins.topTabTooltipText = a_Plugin.ToolTipText;
            LoadPluginsArray(availablePlugins, a_Plugin.PluginCategory);
        }

        /// <summary>
        /// Lists with zero or one entry are left alone. ArrayList.Sort is not stable, so entries
        /// with equal topTabIndex may change relative order.
        /// </summary>
        public void SortMyList()
        {
            if (StatusPluginsArray.Count > 1)
            {
                StatusPluginsArray.Sort(new TopTabIndexComparer());
            }
            if (GraphingPluginsArray.Count > 1)
            {
                GraphingPluginsArray.Sort(new TopTabIndexComparer());
            }
            if (ControllerPluginsArray.Count > 1)
            {
                ControllerPluginsArray.Sort(new TopTabIndexComparer());
            }
            if (EquipmentPluginsArray.Count > 1)
            {
                EquipmentPluginsArray.Sort(new TopTabIndexComparer());
            }
        }
        #region GetPluginInfo

        /// <summary>
        /// Returns the first descriptor whose pluginName equals the argument exactly, searching
        /// Status, then Graphing, Controller and Equipment; recordFound stops later lists from
        /// being searched. Returns null if no list holds the name.
        /// </summary>
        public ControllerPluginsInfo GetPluginInfo(string a_PluginName)
        {
            ControllerPluginsInfo cpInfo = null;
            bool recordFound = false;

            // Reads this list but takes the matched entry through the shared
            // Services.PluginManager instance.
            if (StatusPluginsArray.Count > 0)
            {
                for (int index = 0; index < StatusPluginsArray.Count; index++)
                {
                    if (((ControllerPluginsInfo)StatusPluginsArray[index]).pluginName.Equals(a_PluginName))
                    {
                        cpInfo = (ControllerPluginsInfo)Services.PluginManager.StatusPluginsArray[index];
                        recordFound = true;
                        break;
                    }
                }

            }
            if (GraphingPluginsArray.Count > 0 && !recordFound)
            {
                for (int index = 0; index < GraphingPluginsArray.Count; index++)
                {
                    if (((ControllerPluginsInfo)GraphingPluginsArray[index]).pluginName.Equals(a_PluginName))
                    {
                        cpInfo = (ControllerPluginsInfo)GraphingPluginsArray[index];
                        recordFound = true;
                        break;
                    }
                }
            }

            if (ControllerPluginsArray.Count > 0 && !recordFound)
            {
                for (int index = 0; index < ControllerPluginsArray.Count; index++)
                {
                    if (((ControllerPluginsInfo)ControllerPluginsArray[index]).pluginName.Equals(a_PluginName))
                    {
                        cpInfo = (ControllerPluginsInfo)ControllerPluginsArray[index];
                        recordFound = true;
                        break;
                    }
                }

            }

            if (EquipmentPluginsArray.Count > 0 && !recordFound)
            {
                for (int index = 0; index < EquipmentPluginsArray.Count; index++)
                {
                    if (((ControllerPluginsInfo)EquipmentPluginsArray[index]).pluginName.Equals(a_PluginName))
                    {
                        cpInfo = (ControllerPluginsInfo)Services.PluginManager.EquipmentPluginsArray[index];
                        break;
                    }
                }
            }
            return cpInfo;
        }
        #endregion GetPluginInfo

        /// <summary>
        /// Removes at most one entry: the first name match in the first list that contains it,
        /// searched in the same order as GetPluginInfo, then re-sorts that list by topTabIndex. An
        /// unknown name leaves all lists unchanged, and exceptions are logged rather than thrown.
        /// </summary>
        public void RemoveSpecificPluginFromArray(string pluginName)
        {
            try
            {
                bool recordFound = false;
                if (StatusPluginsArray.Count > 0)
                {
                    for (int index = 0; index < StatusPluginsArray.Count; index++)
                    {
                        if (((ControllerPluginsInfo)StatusPluginsArray[index]).pluginName.Equals(pluginName))
                        {
                            recordFound = true;
                            // The loop breaks straight after RemoveAt, so the shifted indexes are
                            // never read.
                            StatusPluginsArray.RemoveAt(index);
                            StatusPluginsArray.Sort(new TopTabIndexComparer());
                            break;
                        }
                    }
                }
                if (GraphingPluginsArray.Count > 0 && !recordFound)
                {
                    for (int index = 0; index < GraphingPluginsArray.Count; index++)
                    {
                        if (((ControllerPluginsInfo)GraphingPluginsArray[index]).pluginName.Equals(pluginName))
                        {
                            recordFound = true;
                            GraphingPluginsArray.RemoveAt(index);
                            GraphingPluginsArray.Sort(new TopTabIndexComparer());
                            break;
                        }
                    }
                }

                if (ControllerPluginsArray.Count > 0 && !recordFound)
                {
                    for (int index = 0; index < ControllerPluginsArray.Count; index++)
                    {
                        if (((ControllerPluginsInfo)ControllerPluginsArray[index]).pluginName.Equals(pluginName))
                        {
                            recordFound = true;
                            ControllerPluginsArray.RemoveAt(index);
                            ControllerPluginsArray.Sort(new TopTabIndexComparer());
                            break;
                        }
                    }
                }

                if (EquipmentPluginsArray.Count > 0 && !recordFound)
                {
                    for (int index = 0; index < EquipmentPluginsArray.Count; index++)
                    {
                        if (((ControllerPluginsInfo)EquipmentPluginsArray[index]).pluginName.Equals(pluginName))
                        {
                            EquipmentPluginsArray.RemoveAt(index);
                            EquipmentPluginsArray.Sort(new TopTabIndexComparer());
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteErrorLogItem("Form1.RemoveSpecificPluginFromArray - " + ex.Message);
            }
        }

    }
}
