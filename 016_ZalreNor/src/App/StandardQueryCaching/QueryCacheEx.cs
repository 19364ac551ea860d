/*
 * Subclasses NHibernate's StandardQueryCache and overrides IsUpToDate. The override returns the
 * base result unchanged, so cached query results are checked in the standard way.
 */
namespace App.StandardQueryCaching
{
    using NHibernate.Cache;
    using NHibernate.Cfg;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    internal class QueryCacheEx : StandardQueryCache
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public QueryCacheEx(Settings settings, IDictionary<string, string> props, UpdateTimestampsCache updateTimestampsCache, string regionName) : base(settings, props, updateTimestampsCache, regionName)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool IsUpToDate(ISet<string> spaces, long timestamp)
        {
            return base.IsUpToDate(spaces, timestamp);
        }
    }
}
