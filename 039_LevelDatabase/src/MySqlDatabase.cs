/*
 * Binds a named library to a MySQL database. The name and the connection settings build the
 * connection string, which is set on the shared connection at construction. Each table property
 * hands out a new table object over that same connection. A static helper checks a set of settings
 * separately by opening a SqlConnection.
 */
using System;
using System.Data.SqlClient;

using MySql.Data.MySqlClient;


namespace LevelDatabase
{
	public class MySqlDatabase:RelationDatabase,IDisposable
	{
		private ConnectData connectData;
		public ConnectData ConnectData
		{
			get { return connectData; }
		}
		/// <summary>
		/// dbCon receives this string only once, in the constructor, so the value it uses is the
		/// one computed then.
		/// </summary>
		public override string ConnStr
		{
			get
			{
				// The library's name is the database (Initial Catalog).
				return String.Format("Data Source={0};Persist Security Info=yes;Initial Catalog={1};User ID={2};PWD={3}", this.connectData.IP, this.mName, this.connectData.UserName, this.connectData.Password);
			}
		}
		public MySqlDatabase(string name, ConnectData cd)
		{
			this.connectData = cd;
			this.mName = name;
			this.dbCon = new MySqlConnection();
			this.dbCon.ConnectionString = this.ConnStr;
		}

		/// <summary>
		/// Each access builds a new table object over this database rather than returning a cached
		/// one.
		/// </summary>
		public override ISubjectTable SubjectTable
		{
			get { return new MySqlSubjectTable(this); }
		}

		public override ICategoryTable CategoryTable
		{
			get { return new MySqlCategoryTable(this); }
		}

		public override IObjectTable ObjectTable
		{
			get { return new MySqlObjectTable(this); }
		}

		public override IObjectFileTable ObjectFileTable
		{
			get { return new MySqlObjectFileTable(this); }
		}

		public void Download(string fileName)
		{

		}

		#region 检查连接是否有效
		private static SqlConnection connection = new SqlConnection();
		/// <summary>
		/// 检查连接是否有效
		/// </summary>
		/// <param name="server">服务器</param>
		/// <param name="dbName">数据库</param>
		/// <param name="uId">用户ID</param>
		/// <param name="pwd">密码</param>
		/// <returns>成功返回true</returns>
		public static bool TestConnect(string server, string dbName, string uId, string pwd)
		{
			try
			{
				string connectString = String.Format("Data Source={0};Persist Security Info=False;Initial Catalog={1};User ID={2};PWD={3}", server, dbName, uId, pwd);
				connection.ConnectionString = connectString;
				connection.Open();
				connection.Close();
				connection.Dispose();
				return true;
			}
			catch
			{
				return false;
			}
		}
		#endregion

		public void Dispose()
		{
		}
	}
}
