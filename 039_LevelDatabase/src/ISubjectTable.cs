using System;
using System.Collections.Generic;

namespace LevelDatabase
{
    /// <summary>
    /// 专业分类与界面的接口
    /// </summary>
    public interface ISubjectTable
    {
        /// <summary>
        /// Subjects are looked up by id only, unlike categories and objects.
        /// </summary>
        DbSubject this[Guid id] { get; }
        List<DbSubject> AllSubject();

        /// <summary>
        /// 获取当前族库的版本
        /// </summary>
        /// <returns></returns>
        string GetVersion();

        /// <summary>
        /// 设置当前族库的版本
        /// </summary>
        /// <param name="ver"></param>
        void SetVersion(string ver);
    }
}
