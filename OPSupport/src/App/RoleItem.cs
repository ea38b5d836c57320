/*
 * Describes one role entry: a key, a relative location, a default value with its units, and an
 * optional RoleOverrideItem. DeepCopy duplicates all of these, including any override, so the copy
 * can be changed without touching the original.
 */
namespace OPSupport.App
{
    public class RoleItem
    {
        public RoleItem(string a_key)
        {
            m_roleKey = a_key;
        }

        public string RoleKey
        {
            get { return m_roleKey; }
            set { m_roleKey = value; }
        }

        public string RelativeLocation
        {
            get { return relativeLocation; }
            set { relativeLocation = value; }
        }

        /// <summary>
        /// The override is copied through its own DeepCopy. When no override is set, the copy's
        /// OverrideItem stays null. Assigning RoleKey again after the constructor changes nothing,
        /// because both assignments use the same value.
        /// </summary>
        public RoleItem DeepCopy()
        {
            RoleItem roleItemCopy = new RoleItem(m_roleKey);
            roleItemCopy.RoleKey = RoleKey;
            roleItemCopy.RelativeLocation = RelativeLocation;
            roleItemCopy.DefaultValue = DefaultValue;
            roleItemCopy.UnitsOfDefault = UnitsOfDefault;
            if (mOverrideItem != null)
            {
                roleItemCopy.OverrideItem = mOverrideItem.DeepCopy();
            }
            return roleItemCopy;
        }

        public RoleOverrideItem OverrideItem
        {
            get { return mOverrideItem; }
            set { mOverrideItem = value; }
        }

        public string DefaultValue
        {
            get { return m_defaultValue; }
            set { m_defaultValue = value; }
        }

        public string UnitsOfDefault
        {
            get { return mUnitsOfDefault; }
            set { mUnitsOfDefault = value; }
        }
        
        private string m_roleKey;
        private string relativeLocation;
        private RoleOverrideItem mOverrideItem;
        private string m_defaultValue;
        private string mUnitsOfDefault;
    }
}
