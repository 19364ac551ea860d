/*
 * Declares storage of family files per object, where add and remove join a database transaction
 * supplied by the caller.
 */
using System.IO;

namespace LevelDatabase
{
    /// <summary>
    /// 族文件表
    /// </summary>
    public interface IObjectFileTable
    {
        bool Add(DbObject dbObject, FileInfo fi, System.Data.Common.DbTransaction tr);
        bool Remove(DbObject dbObject, System.Data.Common.DbTransaction tr);

        /// <summary>
        /// Takes an object and an exeName and returns a FileInfo.
        /// </summary>
        FileInfo this[DbObject dbObject, string exeName] { get; }

        /// <summary>
        /// 更新数据库中的文件
        /// </summary>
        /// <param name="dbObject"></param>
        /// <param name="fi"></param>
        /// <returns></returns>
        bool Replace(DbObject dbObject, FileInfo fi);
    }
}
