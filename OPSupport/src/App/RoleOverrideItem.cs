/*
 * Groups three key and URI string pairs, named Override, OverrideVal and OverrideTimeRemaining.
 * Each property is a plain get/set over a private string that starts as null, and DeepCopy is the
 * only other member.
 */
namespace OPSupport.App
{
    public class RoleOverrideItem
    {
        public string OverrideKey
        {
            get { return mOverrideKey; }
            set { mOverrideKey = value; }
        }

        public string OverrideUri
        {
            get { return mOverrideUri; }
            set { mOverrideUri = value; }
        }

        public string OverrideValKey
        {
            get { return mOverrideValKey; }
            set { mOverrideValKey = value; }
        }

        public string OverrideValUri
        {
            get { return mOverrideValUri; }
            set { mOverrideValUri = value; }
        }

        public string OverrideTimeRemainingKey
        {
            get { return mOverrideTimeRemainingKey; }
            set { mOverrideTimeRemainingKey = value; }
        }

        public string OverrideTimeRemainingUri
        {
            get { return mOverrideTimeRemainingUri; }
            set { mOverrideTimeRemainingUri = value; }
        }

        /// <summary>
        /// Copies all six strings into a new instance. Strings are immutable, so the copy shares no
        /// changeable state with the original; RoleItem.DeepCopy relies on this to keep copied
        /// overrides independent.
        /// </summary>
        public RoleOverrideItem DeepCopy()
        {
            RoleOverrideItem overrideItemCopy = new RoleOverrideItem();
            overrideItemCopy.OverrideKey = OverrideKey;
            overrideItemCopy.OverrideTimeRemainingKey = OverrideTimeRemainingKey;
            overrideItemCopy.OverrideTimeRemainingUri = OverrideTimeRemainingUri;
            overrideItemCopy.OverrideUri = OverrideUri;
            overrideItemCopy.OverrideValKey = OverrideValKey;
            overrideItemCopy.OverrideValUri = OverrideValUri;

            return overrideItemCopy;
        }

        /// <summary>
        /// These six fields change only through their setters; DeepCopy sets them on the new
        /// instance.
        /// </summary>
        private string mOverrideKey;
        private string mOverrideUri;
        private string mOverrideValKey;
        private string mOverrideValUri;
        private string mOverrideTimeRemainingKey;
        private string mOverrideTimeRemainingUri;
    }
}
