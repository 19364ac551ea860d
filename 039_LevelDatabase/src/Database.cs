/*
 * Wraps one DbConnection to run text SQL, alone or inside a transaction, and turns query results
 * into a DataTable. Only the transaction methods open the connection when it is closed; the plain
 * command and query methods use it in whatever state it is in. Command methods pass errors up,
 * while query methods return null on any failure, including errors raised while copying rows. The
 * finalizer disposes the connection.
 */
using OqHOZm4N4LGWwXyIuB;
using System;
using System.Data;
using System.Data.Common;
using System.Runtime.CompilerServices;

namespace LevelDatabase
{
	public abstract class Database
	{
		/// <summary>
		/// Public and dereferenced by every method, so it must be assigned before any call.
		/// </summary>
		public DbConnection dbCon;

		private string mConnStr;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DbTransaction StartTransaction()
		{
			// Opening first lets a transaction start after the connection was closed, since
			// BeginTransaction needs an open connection.
			if (dbCon.State == ConnectionState.Closed)
			{
				dbCon.Open();
			}
			return dbCon.BeginTransaction();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CommitTransaction(DbTransaction tr)
		{
			if (dbCon.State == ConnectionState.Closed)
			{
				dbCon.Open();
			}
			tr.Commit();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RollbackTransaction(DbTransaction tr)
		{
			if (dbCon.State == ConnectionState.Closed)
			{
				dbCon.Open();
			}
			tr.Rollback();
		}

		public virtual string ConnStr
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mConnStr;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				mConnStr = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int ExecuteCommand(string commandStr)
		{
			int result;
			try
			{
				using (DbCommand dbCommand = dbCon.CreateCommand())
				{
					dbCommand.CommandText = commandStr;
					dbCommand.CommandType = CommandType.Text;
					result = dbCommand.ExecuteNonQuery();
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int ExecuteCommand(string commandStr, DbTransaction tr)
		{
			int result;
			try
			{
				using (DbCommand dbCommand = dbCon.CreateCommand())
				{
					dbCommand.Transaction = tr;
					dbCommand.CommandText = commandStr;
					dbCommand.CommandType = CommandType.Text;
					result = dbCommand.ExecuteNonQuery();
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataTable ExecQuery(string sqlStr)
		{
			try
			{
				using (DbCommand dbCommand = dbCon.CreateCommand())
				{
					dbCommand.CommandText = sqlStr;
					dbCommand.CommandType = CommandType.Text;
					// An empty result gives an empty table; only a failure, here or while copying
					// rows, gives null.
					IDataReader dataReader = dbCommand.ExecuteReader();
					DataTable result2 = ReaderToTable(dataReader);
					dataReader.Close();
					dataReader.Dispose();
					return result2;
				}
			}
			catch
			{
				return null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataTable ExecQuery(string sqlStr, DbTransaction tr)
		{
			try
			{
				// This overload disposes both the command and the reader once the table is built.
				using (DbCommand dbCommand = dbCon.CreateCommand())
				{
					dbCommand.Transaction = tr;
					dbCommand.CommandText = sqlStr;
					dbCommand.CommandType = CommandType.Text;
					using (IDataReader o = dbCommand.ExecuteReader())
					{
						return ReaderToTable(o);
					}
				}
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Builds one column per schema row, named from one schema field (trimmed) and typed with
		/// Type.GetType on another, then copies each reader row into a new DataRow by ordinal. It
		/// disposes the reader on both paths and rethrows failures to the calling ExecQuery.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private DataTable ReaderToTable(IDataReader o)
		{
			DataTable dataTable = new DataTable();
			DataTable schemaTable = o.GetSchemaTable();
			try
			{
				// i runs from 1 to Count and indexes i - 1, so a schema with 3 rows adds columns
				// from rows 0, 1 and 2.
				for (int i = 1; i <= schemaTable.Rows.Count; i++)
				{
					dataTable.Columns.Add(schemaTable.Rows[i - 1][qAjWyAy0ZDyAkXXVMk.xc1BVZRu0Y(0)].ToString().Trim(), Type.GetType(schemaTable.Rows[i - 1][qAjWyAy0ZDyAkXXVMk.xc1BVZRu0Y(24)].ToString()));
				}
				while (o.Read())
				{
					DataRow dataRow = dataTable.NewRow();
					for (int j = 0; j < schemaTable.Rows.Count; j++)
					{
						// Column j of the table matches ordinal j of the reader because both
						// follow schema row order.
						dataRow[j] = o[j];
					}
					dataTable.Rows.Add(dataRow);
					dataRow = null;
				}
				schemaTable = null;
				o.Dispose();
				return dataTable;
			}
			catch (Exception)
			{
				o.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Dispose errors are swallowed because an exception escaping a finalizer ends the process.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		~Database()
		{
			if (dbCon != null)
			{
				try
				{
					dbCon.Dispose();
				}
				catch
				{
				}
			}
		}
	}
}
