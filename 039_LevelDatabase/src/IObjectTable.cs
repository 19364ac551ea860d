/*
 * Declares the object table contract, where add and remove run inside a transaction supplied by
 * the caller, while update, lookups, counts and family search take none.
 */
using System;
using System.Collections.Generic;

namespace LevelDatabase
{
    /// <summary>
    /// 构件库
    /// </summary>
    public interface IObjectTable
    {
        bool Add(DbCategory category, DbObject dbObject, System.Data.Common.DbTransaction tr);

        bool Remove(DbObject dbObject, System.Data.Common.DbTransaction tr);
        bool Update(DbObject dbObject);
        /// <summary>
        /// 修改时间为当前时间
        /// </summary>
        /// <param name="dbObject"></param>
        void ReDateByNow(DbObject dbObject);

        DbObject this[Guid id] { get; }
        DbObject this[string name] { get; }
        List<DbObject> this[Parent parent] { get; }
        /// <summary>
        /// This overload takes start and end bounds over a parent's objects.
        /// </summary>
        List<DbObject> this[Parent parent, int start, int end] { get; }

        int Count(Parent parent);
        int Count();
        List<DbObject> GetAll();

        /// <summary>
        /// Returns a list of objects for a family name.
        /// </summary>
        List<DbObject> SearchFamily(string familyName);
    }
}
