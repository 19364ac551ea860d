/*
 * Turns a subclass's driver properties, connection string and dialect into an NHibernate
 * Configuration. Subclasses fill the protected fields and implement the two abstract factories,
 * and ORMManger calls CreateConfiguration when it builds its session factory.
 */
using System.Collections.Generic;

namespace ZalreNor.SqlUtility.ORMSuit
{
    /// <summary>
    /// 数据库连接设置包：子类给出驱动属性、连接字符串和方言，本类据此生成 NHibernate 配置
    /// </summary>
    public abstract class ConfigurationPacker
    {
        /// <summary>
        /// 密码
        /// </summary>
        protected string m_usePassWord = null;

        /// <summary>
        /// 用户名
        /// </summary>
        protected string m_useRootName = null;

        /// <summary>
        /// 驱动程序集文件名
        /// </summary>
        protected string m_strUseDirverFileName = null;

        /// <summary>
        /// NHibernate 配置属性
        /// </summary>
        protected Dictionary<string, string> m_dicUseProperties = new Dictionary<string, string>();

        /// <summary>
        /// 生成连接字符串
        /// </summary>
        protected abstract string MakeConnectionString();

        /// <summary>
        /// 生成方言
        /// </summary>
        internal abstract NHibernate.Dialect.Dialect CreateDialect();

        /// <summary>
        /// 生成 NHibernate 配置：子类属性、连接字符串、方言，及实体映射所用的二级缓存和查询缓存
        /// </summary>
        internal NHibernate.Cfg.Configuration CreateConfiguration()
        {
            var configuration = new NHibernate.Cfg.Configuration();
            // Works on a copy so m_dicUseProperties is left untouched; the keys set below override
            // any same-named entries a subclass put there.
            var properties = new Dictionary<string, string>(m_dicUseProperties);
            properties[NHibernate.Cfg.Environment.ConnectionString] = MakeConnectionString();
            // Only the dialect's assembly-qualified type name is stored, and NHibernate creates
            // its own instance from it.
            properties[NHibernate.Cfg.Environment.Dialect] = CreateDialect().GetType().AssemblyQualifiedName;
            properties[NHibernate.Cfg.Environment.UseSecondLevelCache] = "true";
            properties[NHibernate.Cfg.Environment.UseQueryCache] = "true";
            // Second-level and query caching are always on, backed by the in-memory hashtable
            // provider and the App query cache factory.
            properties[NHibernate.Cfg.Environment.CacheProvider] = typeof(NHibernate.Cache.HashtableCacheProvider).AssemblyQualifiedName;
            properties[NHibernate.Cfg.Environment.QueryCacheFactory] = typeof(App.QueryCaching.QueryCacheFactory).AssemblyQualifiedName;
            configuration.SetProperties(properties);
            return configuration;
        }
    }
}
