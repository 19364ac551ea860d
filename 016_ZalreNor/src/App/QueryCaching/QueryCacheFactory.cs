/*
 * Supplies NHibernate with a query cache factory that creates QueryCacheEx instances instead of
 * the standard query cache.
 */
namespace App.QueryCaching
{
    using App.StandardQueryCaching;
    using NHibernate.Cache;
    using NHibernate.Cfg;
    using NHibernate.Engine.Query;
    using NHibernate.Impl;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    internal class QueryCacheFactory : IQueryCacheFactory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public QueryCacheFactory()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IQueryCache GetQueryCache(string regionName, UpdateTimestampsCache updateTimestampsCache, Settings settings, IDictionary<string, string> props)
        {
            // The constructor takes its arguments in a different order from this method: settings,
            // props, timestamps, then region name.
            return new QueryCacheEx(settings, props, updateTimestampsCache, regionName);
        }
    }
}
