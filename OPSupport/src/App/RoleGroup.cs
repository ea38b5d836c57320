/*
 * Holds a named group of RoleItem entries keyed by string, together with an access level, and can
 * produce an independent copy of itself.
 */
using System.Collections.Generic;

namespace OPSupport.App
{
    public class RoleGroup
    {
        private string name;
        private int mAccessLevel;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public void SetRoleItem(string a_key, RoleItem a_value)
        {
            roleItems[a_key] = a_value;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a key never set, while
        /// SetRoleItem adds or replaces.
        /// </summary>
        public RoleItem GetRoleItem(string a_key)
        {
            return roleItems[a_key];
        }

        public Dictionary<string, RoleItem> RoleItems
        {
            get { return roleItems; }
        }

        public int AccessLevel
        {
            get { return mAccessLevel; }
            set { mAccessLevel = value; }
        }


        /// <summary>
        /// Each copied item is keyed by its own RoleKey rather than its original dictionary key, so
        /// Add throws if two items share a RoleKey.
        /// </summary>
        public RoleGroup DeepCopy()
        {
            RoleGroup roleGrpCopy = new RoleGroup();

            roleGrpCopy.name = name;
            roleGrpCopy.AccessLevel = AccessLevel;
            Dictionary<string, RoleItem>.Enumerator rgE = roleItems.GetEnumerator();
            while (rgE.MoveNext())
            {
                RoleItem roleItem = rgE.Current.Value.DeepCopy();
                roleGrpCopy.RoleItems.Add(roleItem.RoleKey, roleItem);
            }
            return roleGrpCopy;
        }

        Dictionary<string, RoleItem> roleItems = new Dictionary<string, RoleItem>();
    }
}
