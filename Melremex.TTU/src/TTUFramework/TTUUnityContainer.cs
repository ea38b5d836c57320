using IUnityContainer = Unity.IUnityContainer;

namespace Melremex.TTU.TTUFramework
{
    /// <summary>
    /// Singleton Factory that will allow configuration of the UnityContainer.  For Unit Testing,
    /// the container instance can be overridded by setting the TheContainer.
    /// </summary>
    public class TTUUnityContainer
    {
        /// <summary>
        /// Static and unset until assigned, so reads before configuration return null; the setter
        /// lets tests swap the container.
        /// </summary>
        private static IUnityContainer m_UnityContainer;

        /// <summary>
        /// Converts TTUFramework specific Device classes to the their respective interface.
        /// </summary>
        public static IUnityContainer TheContainer
        {
            get { return m_UnityContainer; }
            set { m_UnityContainer = value; }
        }
    }
}
