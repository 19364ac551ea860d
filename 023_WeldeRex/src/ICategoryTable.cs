/*
 * A contract for storing categories and finding them by parent, by Guid or by name. The add,
 * remove and update members report success as a bool.
 */
using System;
using System.Collections.Generic;

namespace WeldeRex
{
	public interface ICategoryTable
    {
		bool Add(DbCategory category, List<DbParamDefinition> cpdl);
		bool Remove(DbCategory category);
		bool Update(DbCategory category);
        /// <summary>
        /// This overload places a category under the given Parent.
        /// </summary>
        bool Add(Parent parent, DbCategory category);

		List<DbCategory> this[Parent parent] { get; }
        /// <summary>所有类别</summary>
        /// <returns>所有类别的列表</returns>
        List<DbCategory> GetAll();
        /// <summary>利用类别ID查询类别</summary>
        DbCategory this[Guid id] { get; }
        /// <summary>利用类别名称查询类别</summary>
        DbCategory this[string name] { get; }
        /// <summary>利用类别名称查询类别</summary>
		DbCategory this[string name, bool parentIsRoot] { get; }
    }
}
