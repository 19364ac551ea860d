/*
 * Wraps an ADO.NET DbConnection, supplied by a subclass or through IDatabase, and runs plain-text
 * SQL on it. Callers set ConnStr and call Open, then run statements with ExecuteCommand or
 * ExecQuery. These run either standalone or inside a transaction from StartTransaction, which the
 * caller finishes with CommitTransaction or RollbackTransaction. Query results are copied into a
 * detached DataTable by CreateTable, so no reader stays open after a query returns. The finalizer
 * disposes the connection if one was assigned.
 */
using System;
using System.Data;
using System.Data.Common;
using DataBase;

namespace WeldeRex
{
	public abstract class Database : IDatabase
	{
		/// <summary>
		/// Null until a derived class or the IDatabase.Connection setter assigns it. The methods
		/// that open connections, run SQL or manage transactions dereference it without a null
		/// check.
		/// </summary>
		public DbConnection Connection;

		protected Database()
		{
		}

		/// <summary>
		/// 开始事务
		/// </summary>
		public DbTransaction StartTransaction()
		{
			// BeginTransaction needs an open connection, so a closed one is opened first; the
			// connection string must already be on the connection.
			if (Connection.State == ConnectionState.Closed)
			{
				Connection.Open();
			}
			return Connection.BeginTransaction();
		}
		/// <summary>
		/// 提交事务
		/// </summary>
		/// <param name="tr">事务</param>
		public void CommitTransaction(DbTransaction tr)
		{
			if (Connection.State == ConnectionState.Closed)
			{
				Connection.Open();
			}
			tr.Commit();
		}
		/// <summary>
		/// 回滚
		/// </summary>
		/// <param name="tr">事务</param>
		public void RollbackTransaction(DbTransaction tr)
		{
			if (Connection.State == ConnectionState.Closed)
			{
				Connection.Open();
			}
			tr.Rollback();
		}

		private string connStr;
		/// <summary>
		/// 连接字符串
		/// </summary>
		public virtual string ConnStr
		{
			set
			{
				connStr = value;
			}
			get
			{
				return connStr;
			}
		}
		/// <summary>
		/// 显式断掉连接
		/// </summary>
		public void Close()
		{
			Connection.Close();
		}
		/// <summary>
		/// 填入ConnStr再打开连接
		/// </summary>
		public void Open()
		{
			try
			{
				// The string is copied into the connection on every Open, so a ConnStr change
				// takes effect the next time Open runs. Any failure here surfaces as one generic
				// exception with a fixed message.
				Connection.ConnectionString = ConnStr;
				Connection.Open();
			}
			catch
			{
				throw new Exception("数据库没有连接");
			}
		}
		/// <summary>
		/// 执行一条增删改语句
		/// </summary>
		/// <param name="commandStr">SQL语句</param>
		/// <returns>返回执行状态</returns>
		public bool ExecuteCommand(string commandStr)
		{
			try
			{
				// Nothing here opens the connection, so Open or StartTransaction must have run
				// first.
				using (DbCommand mom = Connection.CreateCommand())
				{
					mom.CommandText = commandStr;
					mom.CommandType = CommandType.Text;
					mom.ExecuteNonQuery();
				}
				// The method either returns true or throws; it never returns false.
				return true;
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// 执行一条增删改查语句
		/// </summary>
		/// <param name="commandStr">SQL语句</param>
		/// <param name="tr">事务transaction</param>
		/// <returns>返回执行状态</returns>
		public bool ExecuteCommand(string commandStr, DbTransaction tr)
		{
			try
			{
				using (DbCommand mom = Connection.CreateCommand())
				{
					// Attaching tr makes the statement part of that transaction, so it commits or
					// rolls back with it.
					mom.Transaction = tr;
					mom.CommandText = commandStr;
					mom.CommandType = CommandType.Text;
					mom.ExecuteNonQuery();
				}
				return true;
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// 执行查询语句，返回一个数据表
		/// </summary>
		/// <param name="sqlStr">查询sql语句</param>
		/// <returns>查询结果</returns>
		public DataTable ExecQuery(string sqlStr)
		{
			try
			{
				DataTable dt = new DataTable();
				using (DbCommand mom = Connection.CreateCommand())
				{
					mom.CommandText = sqlStr;
					mom.CommandType = CommandType.Text;
					IDataReader IDR = mom.ExecuteReader();
					DataTable dataT = CreateTable(IDR);
					IDR.Close();
					IDR.Dispose();
					return dataT;
				}
			}
			catch
			{
				// Any failure, including SQL errors, yields null instead of an exception, so
				// callers must check the result for null.
				return null;
			}
		}
		/// <summary>
		/// 执行单条查询语句
		/// </summary>
		/// <param name="sqlStr">查询sql语句</param>
		/// <param name="tr">事务transaction</param>
		/// <returns>执行结果，返回装有查询结果的数据表</returns>
		public DataTable ExecQuery(string sqlStr, DbTransaction tr)
		{
			try
			{
				DataTable dt = new DataTable();
				// This overload disposes both the command and the reader once the table is built.
				using (DbCommand mom = Connection.CreateCommand())
				{
					mom.Transaction = tr;
					mom.CommandText = sqlStr;
					mom.CommandType = CommandType.Text;
					using (IDataReader IDR = mom.ExecuteReader())
					{
						return CreateTable(IDR);
					}
				}
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// 根据读取器创建数据表
		/// </summary>
		/// <returns>执行结果，返回装有所有查询结果的数据表</returns>
		private DataTable CreateTable(IDataReader IDR)
		{
			DataTable tempTable = new DataTable();
			DataTable schemaTable = IDR.GetSchemaTable();
			try
			{
				// Builds one column per schema row, in reader ordinal order, so that index k below
				// lines up. Each column is named by the trimmed ColumnName and typed from the name
				// of the DataType entry.
				for (int j = 1; j <= schemaTable.Rows.Count; j++)
				{
					string t = schemaTable.Rows[j - 1]["DataType"].ToString();
					tempTable.Columns.Add(schemaTable.Rows[j - 1]["ColumnName"].ToString().Trim(), System.Type.GetType(t));
				}
				while (IDR.Read())
				{
					DataRow myRow = tempTable.NewRow();
					for (int k = 0; k < schemaTable.Rows.Count; k++)
					{
						// Values are copied by ordinal; DBNull values pass through unchanged.
						myRow[k] = IDR[k];
					}
					tempTable.Rows.Add(myRow);
					myRow = null;
				}
				schemaTable = null;
				// The reader is disposed here on success and on failure.
				IDR.Dispose();
				return tempTable;
			}
			catch (Exception)
			{
				IDR.Dispose();
				throw;
			}
		}
		/// <summary>
		/// Runs on the finalizer thread. Exceptions from Dispose are swallowed because an exception
		/// escaping a finalizer terminates the process.
		/// </summary>
		~Database()
		{
			if (Connection != null)
			{
				try
				{
					Connection.Dispose();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Explicit interface implementation over the same public field, so setting it through
		/// IDatabase replaces the connection every method here uses.
		/// </summary>
		DbConnection IDatabase.Connection
		{
			get
			{
				return Connection;
			}
			set
			{
				Connection = value;
			}
		}
	}
}
