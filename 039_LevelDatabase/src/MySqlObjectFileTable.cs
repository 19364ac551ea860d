/*
 * Stores an object's file contents as a blob in FamilyData, keyed by the object's Guid. Add and
 * Remove take a transaction from the caller, and Add neither opens nor closes the connection, so
 * the caller must have it open and must finish the transaction. Replace starts and commits its own
 * transaction. The indexer goes the other way: it reads the blob and the object's name from
 * FamilyObject, then writes the bytes to a file in the running assembly's folder.
 */
using System;
using System.Data;
using System.IO;
using System.Data.Common;

using MySql.Data.MySqlClient;


namespace LevelDatabase
{
	public class MySqlObjectFileTable:IObjectFileTable
	{
		private MySqlDatabase database;
		
		#region 构造函数

		public MySqlObjectFileTable(MySqlDatabase db)
		{
			this.database = db;
		}

		#endregion

		#region 数据库操作函数
		public void Update()
		{
			
		}
		/// <summary>
		/// 在对象文件表中添加记录
		/// </summary>
		/// <param name="dbObject">对象</param>
		/// <param name="fi">文件</param>
		/// <param name="tr">事务</param>
		public bool Add(DbObject dbObject, FileInfo fi, DbTransaction tr)
		{
			// The whole file is read into memory first, and the blob parameter is sized to its
			// length.
			byte[] bytes = Assist.ReadFile(fi.FullName);
			MySqlConnection connection = this.database.dbCon as MySqlConnection;
			MySqlTransaction trans = tr as MySqlTransaction;
			try
			{
				using (MySqlCommand cmd = connection.CreateCommand())
				{
					cmd.Transaction = trans;
					cmd.CommandText = String.Format("INSERT INTO FamilyData (ObjectId,Data) VALUES('{0}',?{1})", dbObject.Guid.ToString(), "Data");
					MySqlParameter par = new MySqlParameter("Data", MySqlDbType.Blob, bytes.Length);
					par.Value = bytes;
					cmd.Parameters.Add(par);
					cmd.ExecuteNonQuery();
				}
				return true;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// 在对象文件表中移除记录
		/// </summary>
		/// <param name="dbObject">对象</param>
		/// <param name="tr">事务</param>
		/// <returns>成功返回true</returns>
		public bool Remove(DbObject dbObject, DbTransaction tr)
		{
			try
			{
				// Any exception is swallowed and reported as false, and the caller's transaction
				// is left for the caller to handle.
				this.database.ExecuteCommand("DELETE FROM FamilyData WHERE ObjectId = '" + dbObject.Guid.ToString() + "'", tr);
				return true;
			}
			catch
			{
				return false;
			}
			
		}

		#endregion

		/// <summary>
		/// Returns null unless both the FamilyData row and the FamilyObject row exist for the
		/// object.
		/// </summary>
		public FileInfo this[DbObject dbObject, string exeName]
		{
			get
			{
				string filePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
				// Cuts the assembly path after its last backslash to keep the folder, so
				// C:\app\bin\x.dll becomes C:\app\bin\.
				int lastSlash = filePath.LastIndexOf("\\");
				filePath = filePath.Substring(0, lastSlash + 1);
				byte[] bytes = null;
				FileInfo fileInfo = null;
				if (this.database.dbCon.State == ConnectionState.Closed)
				{
					this.database.dbCon.Open();
				}
				// Both queries run while the connection is open, and it is closed before the rows
				// are used.
				DataTable table = this.database.ExecQuery("SELECT Data FROM FamilyData WHERE ObjectId='" + dbObject.Guid.ToString() + "'");
				DataTable table2 = this.database.ExecQuery("SELECT Name FROM FamilyObject WHERE Id='" + dbObject.Guid.ToString() + "'");
				if (this.database.dbCon.State == ConnectionState.Open)
				{
					this.database.dbCon.Close();
				}
				if (table != null && table2 != null && table.Rows.Count > 0 && table2.Rows.Count > 0)
				{
					bytes = (byte[])table.Rows[0][0];
					// The file name is the object's Name plus a dot plus exeName, so exeName is
					// given without a dot: Name Door with exeName dat gives Door.dat.
					string path = filePath + "\\" + table2.Rows[0][0].ToString() + "." + exeName;
					Assist.WriteFile(bytes, path);
					fileInfo = new FileInfo(path);
				}
				return fileInfo;
			}
		}

		public bool Replace(DbObject dbObject, FileInfo fi)
		{
			// The file is read before the transaction starts, and the transaction is committed
			// only after the update has run.
			byte[] bytes = Assist.ReadFile(fi.FullName);
			
			DbTransaction tr = this.database.StartTransaction();
			
			MySqlConnection connection = this.database.dbCon as MySqlConnection;
			try
			{
				if (connection.State == ConnectionState.Closed)
				{
					connection.Open();
				}
				using (MySqlCommand cmd = connection.CreateCommand())
				{
					cmd.Transaction = tr as MySqlTransaction;
					cmd.CommandText = String.Format("UPDATE FamilyData SET Data=?{0} WHERE ObjectId='{1}'", "Data", dbObject.Guid.ToString());
					MySqlParameter par = new MySqlParameter("Data", MySqlDbType.Blob, bytes.Length);
					par.Value = bytes;
					cmd.Parameters.Add(par);
					cmd.ExecuteNonQuery();
				}
				this.database.CommitTransaction(tr);
				if (connection.State == ConnectionState.Open)
				{
					connection.Close();
				}
				return true;
			}
			catch (Exception ex)
			{
				// On failure the connection is closed and the exception is rethrown, and no commit
				// has happened.
				if (connection.State == ConnectionState.Open)
				{
					connection.Close();
				}
				throw ex;
			}
		}
	}
}
