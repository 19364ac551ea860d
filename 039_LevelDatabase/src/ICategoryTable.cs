/*
 * Declares the category table contract: adding, removing and updating categories, each reporting
 * success as a bool, plus lookups.
 */
using System;
using System.Collections.Generic;

namespace LevelDatabase
{
    /// <summary>
    /// 素材分类
    /// </summary>
    public interface ICategoryTable
    {
        bool Add(DbCategory category);
        bool Add(Parent parent, DbCategory category);
        bool Remove(DbCategory category);
        bool Update(DbCategory category);

        /// <summary>
        /// A parent lookup yields a list, while id and name each yield one category.
        /// </summary>
        List<DbCategory> this[Parent parent] { get; }
        DbCategory this[Guid id] { get; }
        DbCategory this[string name] { get; }

        List<DbCategory> GetAll();
    }
}
