/*
 * Runs SQL text against one static DbConnection shared by every caller, either as a non-query that
 * returns the affected row count or as a query whose reader is copied into a DataTable by dr2dt.
 * dbCon must be assigned before any call. Both ExecuteCommand overloads pass exceptions on to the
 * caller, while both ExecQuery overloads turn any failure into a null result, so callers must test
 * for null. Only the transaction overload of ExecQuery is an instance method.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

namespace LampUseFactorManager
{
    public class Database
    {
        #region 变量定义
        public static DbConnection dbCon;

        #endregion

        #region 公共事件
        /// <summary>
        /// 执行更新、删除、添加命令
        /// </summary>
        public static int ExecuteCommand(string commandStr)
        {
            try
            {
                // Nothing opens the connection here, so it must already be open, for example left
                // open by an earlier ExecQuery.
                using (DbCommand comm = dbCon.CreateCommand())
                {
                    comm.CommandText = commandStr;
                    comm.CommandType = CommandType.Text;
                    return comm.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行更新、删除、添加命令
        /// </summary>
        public static int ExecuteCommand(string commandStr, DbTransaction tr)
        {
            try
            {
                using (DbCommand comm = dbCon.CreateCommand())
                {
                    // The connection stays open so the command runs on the given transaction.
                    if (dbCon.State != ConnectionState.Open)
                    {
                        dbCon.Open();
                    }
                    comm.Transaction = tr;
                    comm.CommandText = commandStr;
                    comm.CommandType = CommandType.Text;
                    return comm.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行查询命令
        /// </summary>
        public static DataTable ExecQuery(string sqlStr)
        {
            try
            {
                DataTable dt = new DataTable();
                // Closing and then opening gives a freshly opened connection whatever its state
                // was, and it stays open afterwards for later commands.
                dbCon.Close();
                dbCon.Open();
                using (DbCommand comm = dbCon.CreateCommand())
                {
                    comm.CommandText = sqlStr;
                    comm.CommandType = CommandType.Text;
                    DbDataReader dr = comm.ExecuteReader();
                    dt = dr2dt(dr);
                    dr.Close();
                    dr.Dispose();
                    return dt;
                }

            }
            catch
            {
                // Any error, including one rethrown from dr2dt, ends here as null rather than an
                // exception.
                return null;
            }
        }

        private static DataTable dr2dt(IDataReader dr)
        {
            DataTable dt = new DataTable();
            // Each schema row describes one result column, in ordinal order, with its name and CLR
            // type.
            DataTable schemaTable = dr.GetSchemaTable();
            try
            {
                //定义默认的datatable的字段名和数据类型
                for (int i = 1; i <= schemaTable.Rows.Count; i++)
                {
                    // The DataType cell holds a Type whose string is its full name, such as
                    // System.Int32, which Type.GetType turns back into the column type.
                    dt.Columns.Add(schemaTable.Rows[i - 1]["ColumnName"].ToString().Trim(),
                          Type.GetType(schemaTable.Rows[i - 1]["DataType"].ToString()));
                }

                while (dr.Read())
                {
                    DataRow row = dt.NewRow();
                    for (int j = 0; j < schemaTable.Rows.Count; j++)
                    {
                        // Values are copied by ordinal, so column j of the table holds column j of
                        // the reader.
                        row[j] = dr[j];
                    } //接下来是更改DataTable中相应记录的值:
                    dt.Rows.Add(row);
                    row = null;
                }
                schemaTable = null;
                return dt;
            }
            catch (Exception)
            {
                // The reader is disposed before the rethrow, which keeps the original exception
                // for the caller.
                dr.Dispose();
                throw;
            }

        }

        /// <summary>
        /// 执行查询命令
        /// </summary>
        public DataTable ExecQuery(string sqlStr, DbTransaction tr)
        {
            try
            {
                DataTable dt = new DataTable();
                using (DbCommand comm = dbCon.CreateCommand())
                {
                    // The command joins the given transaction but nothing opens the connection
                    // here, so it must already be open.
                    comm.Transaction = tr;
                    comm.CommandText = sqlStr;
                    comm.CommandType = CommandType.Text;
                    using (DbDataReader dr = comm.ExecuteReader())
                    {
                        dt = dr2dt(dr);
                    }
                    return dt;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// dbCon is static and shared by all callers, so collecting an instance leaves it open.
        /// </summary>
        ~Database()
        {
        }
        #endregion
    }
}
