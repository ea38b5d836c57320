/*
 * Models a role group as a set of role items keyed by string, where each item may carry an
 * override descriptor and a list of sub-items. RoleGroupItem owns a dictionary of RoleItem, and
 * each RoleItem may own one RoleOverrideItem. The DeepCopy methods chain down this tree, so
 * copying a group also copies its items and their override descriptors. Sub-items are the
 * exception: a copy shares the same SubRoleItem instances with its source.
 */
using System;
using System.Collections.Generic;

namespace OPSupport.Roles
{
    public class RoleGroupItem
    {
        private string name;
        private string m_DisplayID = null;
        private int mAccessLevel;
        private int m_Order;
        private bool m_Editable = false;

        public string DisplayID
        {
            set { m_DisplayID = value; }
            get { return m_DisplayID; }
        }
        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        private Dictionary<string, RoleItem> roleItems = new Dictionary<string, RoleItem>();

        public void SetRoleItem(string a_key, RoleItem a_value)
        {
            // Indexer assignment adds the key or replaces any item already stored under it, and
            // the key need not equal the item's RoleKey.
            roleItems[a_key] = a_value;
        }

        public RoleItem GetRoleItem(string a_key)
        {
            // Throws KeyNotFoundException when the key is absent, so callers that cannot be sure
            // of the key should check RoleItems.ContainsKey first.
            return roleItems[a_key];
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so changes made through it alter this
        /// group directly.
        /// </summary>
        public Dictionary<string, RoleItem> RoleItems
        {
            get { return roleItems; }
        }

        public int AccessLevel
        {
            get { return mAccessLevel; }
            set { mAccessLevel = value; }
        }

        public int Order
        {
            get { return m_Order; }
            set { m_Order = value; }
        }

        public bool Editable
        {
            get { return m_Editable; }
            set { m_Editable = value; }
        }


        /// <summary>
        /// Builds a new group with its own dictionary holding a DeepCopy of each item, so editing
        /// the copy's items leaves this group untouched, apart from the shared sub-items.
        /// </summary>
        public RoleGroupItem DeepCopy()
        {
            RoleGroupItem copyItem = new RoleGroupItem();
            copyItem.name = this.name;
            copyItem.AccessLevel = this.AccessLevel;
            copyItem.m_Order = this.m_Order;
            copyItem.m_DisplayID = this.m_DisplayID;

            // Each copied item is stored under its own RoleKey rather than the key it had here,
            // and Add throws ArgumentException if two items share a RoleKey.
            Dictionary<string, RoleItem>.Enumerator enumerator = roleItems.GetEnumerator();
            while (enumerator.MoveNext())
            {
                RoleItem item = enumerator.Current.Value.DeepCopy();
                copyItem.RoleItems.Add(item.RoleKey, item);
            }
            copyItem.Editable = this.Editable;
            return copyItem;
        }
    }

    public class RoleItem
    {
        private string m_roleKey;
        private int m_Order;
        private string m_DisplayID;
        private RoleOverrideItem mOverrideItem;
        private string m_defaultValue;
        private string mUnitsOfDefault;
        private bool m_Editable = false;
        /// <summary>
        /// Empty means no UI concept; the UIConcept property reports true for any other value.
        /// </summary>
        public string m_UIConcept = "";
        public List<SubRoleItem> m_subkeys = new List<SubRoleItem>();


        private bool m_Override = false;

        public RoleItem(string a_key)
        {
            m_roleKey = a_key;
            m_Editable = false;
        }

        public Boolean UIConcept
        {
            get
            {
                if (m_UIConcept != "")
                {
                    return true;
                }
                else
                    return false;
            }

        }

        public string RoleKey
        {
            set { m_roleKey = value; }
            get { return m_roleKey; }
        }


        public List<SubRoleItem> SubRoleItems
        {
            get {return m_subkeys;}
        }


        public int Order
        {
            get { return m_Order; }
            set { m_Order = value; }
        }

        public string DisplayID
        {
            set { m_DisplayID = value; }
            get { return m_DisplayID; }
        }

        public RoleItem DeepCopy()
        {
            // The constructor already sets the key, and the lines below copy the other fields one
            // by one, so any new field must be added here as well or it will not survive copying.
            RoleItem copyItem = new RoleItem(m_roleKey);
            copyItem.RoleKey = this.RoleKey;
            copyItem.DefaultValue = this.DefaultValue;
            copyItem.UnitsOfDefault = this.UnitsOfDefault;
            copyItem.m_Order = this.m_Order;
            copyItem.m_DisplayID = this.m_DisplayID;
            copyItem.m_UIConcept = this.m_UIConcept;
            // Without an override descriptor the copy keeps the null it starts with, rather than
            // getting an empty RoleOverrideItem.
            if (mOverrideItem != null)
            {
                copyItem.OverrideItem = this.mOverrideItem.DeepCopy();
            }
            copyItem.m_Editable = this.m_Editable;
            copyItem.IsOverride = this.IsOverride;
            // Only the list is new; each SubRoleItem is added by reference, so changing a
            // sub-item's fields shows in both the source and the copy.
            foreach(SubRoleItem x in m_subkeys)
            {
                copyItem.m_subkeys.Add(x);
            }
            return copyItem;
        }

        public RoleOverrideItem OverrideItem
        {
            get { return mOverrideItem; }
            set { mOverrideItem = value; }
        }
        /// <summary>
        /// Gets and sets the default value.
        /// Value will be in string. Clients will need to apply proper conversions.
        /// </summary>
        public string DefaultValue
        {
            get { return m_defaultValue; }
            set { m_defaultValue = value; }
        }
        /// <summary>
        /// Gets and sets the units of onject
        /// </summary>
        public string UnitsOfDefault
        {
            get { return mUnitsOfDefault; }
            set { mUnitsOfDefault = value; }
        }
        /// <summary>
        /// Gets and sets that indicates whether the key is editable
        /// </summary>
        public bool Editable
        {
            get { return m_Editable; }
            set { m_Editable = value; }
        }
        /// <summary>
        /// Gets and sets whether its an override key
        /// </summary>
        public bool IsOverride
        {
            get { return m_Override; }
            set { m_Override = value; }
        }

       
    }

    public class SubRoleItem
    {
        public string m_name;
        public string m_property; 
        public string m_UIConcept;
        
        
    }

    /// <summary>
    /// Holds three key strings for an override. Strings are immutable, so DeepCopy copying the
    /// references is enough to give an independent copy.
    /// </summary>
    public class RoleOverrideItem
    {
        public RoleOverrideItem()
        {
        }

        private string mOverrideKey;
        private string mOverrideValKey;
        private string mOverrideTimeRemainingKey;

        public string OverrideKey
        {
            get { return mOverrideKey; }
            set { mOverrideKey = value; }
        }

        public string OverrideValKey
        {
            get { return mOverrideValKey; }
            set { mOverrideValKey = value; }
        }

        public string OverrideTimeRemainingKey
        {
            get { return mOverrideTimeRemainingKey; }
            set { mOverrideTimeRemainingKey = value; }
        }

        public RoleOverrideItem DeepCopy()
        {
            RoleOverrideItem item = new RoleOverrideItem();
            item.OverrideKey = this.OverrideKey;
            item.OverrideTimeRemainingKey = this.OverrideTimeRemainingKey;
            item.OverrideValKey = this.OverrideValKey;

            return item;
        }
    }
}
