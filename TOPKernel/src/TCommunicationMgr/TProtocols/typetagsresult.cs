/*
 * Holds one type-tags reply: an integer status, a map from integer tags to integer values, and a
 * version string. All three are set once in the constructor and exposed through getter-only
 * properties.
 */
using System.Diagnostics.CodeAnalysis;

using TOPBase;
using BrilaLio;

using System.Collections.Generic;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
    public class TypeTagsResult
    {
        int _dbStatus;
        IDictionary<int, int> _nvmTags;
        string _bcuVersion;

        public int DBStatus
        {
            get { return _dbStatus; }
        }

        public IDictionary<int, int> NvmTags
        {
            get { return _nvmTags; }
        }

        public string BcuVersion
        {
            get { return _bcuVersion; }
        }

        /// <summary>
        /// The dictionary is stored as passed, not copied, so later changes the caller makes to it
        /// show through NvmTags.
        /// </summary>
        public TypeTagsResult(int a_status, IDictionary<int, int> a_tags, string a_version)
        {
            _nvmTags = a_tags;
            _dbStatus = a_status;
            _bcuVersion = a_version;
        }
    }
}
