/*
 * Persists BaseEntity subclasses through NHibernate. On first use it finds every concrete subclass
 * in the loaded assemblies, maps each by the shared EntityMapping convention, updates the database
 * schema and builds the session factory. Each public Try method wraps its work in TryRun, which
 * runs a transaction on the long session if OpenSession made one, or else on a one-off session,
 * and reports failure as false instead of throwing. Callers that want several operations in one
 * session call OpenSession first and pass ifCloseSession false to all but the last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Mapping.ByCode;
using NHibernate.Tool.hbm2ddl;

namespace ZalreNor.SqlUtility.ORMSuit
{
    /// <summary>
    /// ORM 管理器：按约定映射所有 BaseEntity 子类（Persistence.Mappings.EntityMappings），
    /// 首次使用时建立会话工厂并更新库结构；每个操作在事务中进行，失败时回滚并返回 false。
    /// </summary>
    public class ORMManger
    {
        private readonly ConfigurationPacker m_usePacker;

        /// <summary>
        /// Built lazily by GetSessionFactory and reused afterwards; it stays null until the first
        /// operation.
        /// </summary>
        private ISessionFactory m_sessionFactory;

        /// <summary>
        /// 由 OpenSession 打开、CloseSession 关闭的长会话
        /// </summary>
        private ISession m_openedSession;

        public ORMManger(ConfigurationPacker inputPacker)
        {
            m_usePacker = inputPacker;
        }

        /// <summary>
        /// 建立映射与会话工厂
        /// </summary>
        private ISessionFactory GetSessionFactory()
        {
            // Once a factory has been built it is returned as is, so entity discovery and the
            // schema update run only on the first successful build.
            if (m_sessionFactory != null)
            {
                return m_sessionFactory;
            }
            var configuration = m_usePacker.CreateConfiguration();
            configuration.AddMapping(BuildMapping(FindEntityTypes()));
            // The mapping must be added before this step: SchemaUpdate compares it with the
            // database and, with script false and doUpdate true, applies the changes without
            // echoing the script.
            new SchemaUpdate(configuration).Execute(false, true);
            m_sessionFactory = configuration.BuildSessionFactory();
            return m_sessionFactory;
        }

        /// <summary>
        /// 已加载程序集中所有可实例化的 BaseEntity 子类
        /// </summary>
        private static List<Type> FindEntityTypes()
        {
            var result = new List<Type>();
            foreach (var assembly in App.AssemblyDiscovery.AssemblyFinderCommon.GetAllAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException ex)
                {
                    // When some types cannot be loaded, the ones that did load are kept and the
                    // null slots dropped, so one broken assembly does not stop discovery.
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                result.AddRange(types.Where(t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(typeof(BaseEntity))));
            }
            // Distinct drops a type that arrives twice if an assembly is listed more than once.
            return result.Distinct().ToList();
        }

        /// <summary>
        /// 按约定为给定实体类型生成映射
        /// </summary>
        internal static NHibernate.Cfg.MappingSchema.HbmMapping BuildMapping(IEnumerable<Type> entityTypes)
        {
            var mapper = new ModelMapper(new App.ManyToManyMapping.ModelMapper_Explicitly());
            // Reflection is needed because entity types are only known at run time. This picks
            // ModelMapper's generic Class method, and EntityMapping<T> supplies the customizer it
            // is invoked with for each type.
            var classMethod = typeof(ModelMapper).GetMethods().First(m => m.Name == "Class" && m.IsGenericMethod);
            var mappingMethod = typeof(Persistence.Mappings.EntityMappings).GetMethod("EntityMapping",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            foreach (var entityType in entityTypes)
            {
                var customizer = mappingMethod.MakeGenericMethod(entityType).Invoke(null, null);
                classMethod.MakeGenericMethod(entityType).Invoke(mapper, new object[] { customizer });
            }
            return mapper.CompileMappingForAllExplicitlyAddedEntities();
        }

        /// <summary>
        /// 打开长会话，之后的操作都在其中进行，直到 CloseSession
        /// </summary>
        public void OpenSession()
        {
            if (m_openedSession == null)
            {
                m_openedSession = GetSessionFactory().OpenSession();
            }
        }

        /// <summary>
        /// 关闭长会话；ifClear 为 true 时丢弃未写入的改动，否则先写入
        /// </summary>
        public void CloseSession(bool ifClear = true)
        {
            if (m_openedSession == null)
            {
                return;
            }
            if (!ifClear)
            {
                m_openedSession.Flush();
            }
            m_openedSession.Dispose();
            m_openedSession = null;
        }

        /// <summary>
        /// 在事务中执行操作；没有长会话时使用一次性会话，ifCloseSession 为 false 时不结束长会话
        /// </summary>
        private bool TryRun(Action<ISession> operation, bool ifCloseSession = true)
        {
            ISession session = null;
            bool ownSession = false;
            try
            {
                if (m_openedSession != null)
                {
                    session = m_openedSession;
                }
                else
                {
                    session = GetSessionFactory().OpenSession();
                    ownSession = true;
                }
                using (var transaction = session.BeginTransaction())
                {
                    try
                    {
                        // A throwing operation rolls the transaction back and rethrows, so the
                        // outer catch turns it into false.
                        operation(session);
                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // A one-off session is always disposed. The long session is flushed and closed
                // unless the caller passed ifCloseSession false to keep it for further calls.
                if (ownSession)
                {
                    session.Dispose();
                }
                else if (ifCloseSession && session != null)
                {
                    CloseSession(false);
                }
            }
        }

        /// <summary>
        /// 写入或更新
        /// </summary>
        public bool TrySaveOrUpDate<T>(T input, bool ifCloseSession = true) where T : BaseEntity
        {
            return TryRun(session => session.SaveOrUpdate(input), ifCloseSession);
        }

        /// <summary>
        /// 删除
        /// </summary>
        public bool TryDelete<T>(T input, bool ifCloseSession = true) where T : BaseEntity
        {
            return TryRun(session => session.Delete(input), ifCloseSession);
        }

        /// <summary>
        /// 提取全部
        /// </summary>
        public bool TryGetAll<T>(out List<T> result, bool ifCloseSession = true) where T : BaseEntity
        {
            List<T> found = null;
            // found stays null when TryRun fails, so the caller then gets an empty list together
            // with false.
            bool success = TryRun(session => found = session.Query<T>().ToList(), ifCloseSession);
            result = found ?? new List<T>();
            return success;
        }

        /// <summary>
        /// 按过滤方法提取
        /// </summary>
        public bool TryGetByFilter<T>(EntityFilterDel<T> filter, out List<T> result, bool ifCloseSession = true) where T : BaseEntity
        {
            List<T> found = null;
            // Every row of T is loaded first and the filter runs in memory, so the delegate can
            // use any C# logic but the whole table is read on each call.
            bool success = TryRun(session => found = session.Query<T>().ToList().Where(p => filter(p)).ToList(), ifCloseSession);
            result = found ?? new List<T>();
            return success;
        }
    }
}
