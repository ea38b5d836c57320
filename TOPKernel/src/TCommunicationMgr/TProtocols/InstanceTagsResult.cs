/*
 * Holds an object type together with a dictionary of integer tag pairs.
 */
using System.Collections.Generic;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
    public class InstanceTagsResult
    {
        private IDictionary<int, int> _nvmTags = null;
        private int _objectType = 0;
        public IDictionary<int, int> NvmTags
        {
            get { return _nvmTags; }
        }

        public int ObjectType
        {
            get { return _objectType; }
        }

        public InstanceTagsResult(int a_type, IDictionary<int, int> a_tags)
        {
            _objectType = a_type;
            // Keeps the caller's dictionary reference, so later changes by the caller show through
            // NvmTags.
            _nvmTags = a_tags;
        }
    }
}
