/*
 * Describes a cacheable item: its last client read time, its cache interval, whether it is expired
 * or cached, and a setup call.
 */
using System;

namespace TObjectModel.TObjectMgr
{
    public interface ICache
    {
        DateTime LastClientRead { get; set; }
        TimeSpan CacheFrequency { get; }

        Boolean IsExpired { get; }
        Boolean IsCached { get; }
        Boolean SetupCache( TimeSpan a_CacheFrequency );
    }
}
