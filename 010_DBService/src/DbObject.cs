using System.ComponentModel;
using DataBase;

namespace DBService
{
    /// <summary>
    /// 数据库实体对象基类
    /// </summary>
    public abstract class DbObject : IDbObject
    {
        /// <summary>
        /// 数据库Id
        /// </summary>
        protected int mId;
        /// <summary>
        /// 数据库访问对象
        /// </summary>
        protected IDatabase mDatabase;
        /// <summary>
        /// 数据库Id
        /// </summary>
        [Browsable(false)]
        public int Id { get { return mId; } }
        /// <summary>
        /// 数据库访问对象
        /// </summary>
        [Browsable(false)]
        public IDatabase Database { get { return mDatabase; } }
        /// <summary>
        /// 增加到数据库，并设置mDatabaseId，为数据库Id
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public abstract void AddToDb(IDatabase db);
        /// <summary>
        /// 更新到数据库
        /// </summary>
        public abstract void UpdateToDb();
        /// <summary>
        /// 从数据库中移除
        /// </summary>
        /// <returns></returns>
        public abstract void RemoveFromDb();
    }
}
