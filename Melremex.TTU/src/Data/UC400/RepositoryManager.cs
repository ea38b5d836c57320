/*
 * Stores the point device passed to its constructor and defines no other behaviour.
 */
using Melremex.TTU.Data.Config;

namespace Melremex.TTU.Data.UC400
{
    public class RepositoryManager: IRepositoryManager
    {
        private readonly IPointDevice m_pointDevice;

        public RepositoryManager(IPointDevice pointDevice)
        {
            m_pointDevice = pointDevice;
        }
    }
}
