/*
 * Base for discovery commands: holds start and end device URIs, both null until set, and a Devices
 * list that starts empty. The list is filled through its getter, because the property has no
 * setter and the list cannot be replaced.
 */
using System.Collections.Generic;
using TOPBase;

namespace TOPKernel
{
    public abstract class TDiscoverCommand : TCommand
    {
        private List<URI> m_devices;

        private URI _startDevice;
        private URI _endDevice;

        public URI StartDevice
        {
            get { return _startDevice; }
            set { _startDevice=value; }
        }
        public URI EndDevice
        {
            get { return _endDevice; }
            set { _endDevice=value; }
        }
        public IList<URI> Devices
        {
            get { return m_devices; }
        }
        protected TDiscoverCommand()
        {
            m_devices = new List<URI>();
        }
    }
}
