/*
 * Declares the ADO.NET data-access contracts: IDatabase wraps a DbConnection with open, close,
 * command, query and transaction calls, while IDbObject lets an object add, update or remove
 * itself.
 */
using System.Data;
using System.Data.Common;

#pragma warning disable 1591

namespace DataBase
{
    /// <summary>
    ///     基本操作接口类
    /// </summary>
    public interface IDatabase
    {
        DbConnection Connection { get; set; }
        void Close();
        bool ExecuteCommand(string sql);
        /// <summary>
        /// Takes a DbTransaction, such as one from StartTransaction, so the statement runs inside
        /// it.
        /// </summary>
        bool ExecuteCommand(string sql, DbTransaction tr);
        DataTable ExecQuery(string sql);
        void Open();
        DbTransaction StartTransaction();
    }

    /// <summary>
    ///     基本数据库对象操作接口类（其中方法不建议使用）
    /// </summary>
    public interface IDbObject
    {
        void AddToDb(IDatabase db);
        void UpdateToDb();
        void RemoveFromDb();
    }
}

#pragma warning restore 1591
