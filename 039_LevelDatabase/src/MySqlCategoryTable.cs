/*
 * Stores, changes and reads category rows of the FamilyCategory table over the MySQL connection
 * held by the shared RelationDatabase. The write methods turn a category's image into JPEG bytes
 * and pass the name and image as parameters, while the ids, the parent id and the AddNew flag are
 * formatted into the SQL text. The readers run a query through the database helper and close the
 * connection, then build DbCategory objects from the returned DataTable. Every method opens the
 * shared connection only if it is closed, and closes it before returning, so callers need not
 * manage it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Data.SqlClient;

using MySql.Data.MySqlClient;


namespace LevelDatabase
{
	/// <summary>
	/// The only state is the database reference, so several instances over the same
	/// RelationDatabase share one connection and its open or closed state.
	/// </summary>
	public class MySqlCategoryTable:ICategoryTable
	{
		private RelationDatabase DataBase;
		public MySqlCategoryTable(RelationDatabase db)
		{
			this.DataBase = db;
		}
		/// <summary>
		/// 在分类表中插入根节点分类
		/// </summary>
		/// <param name="category">目标分类</param>
		public bool Add(DbCategory category)
		{
			// The image bytes are made before the connection opens, and a null image leaves the
			// Image parameter's value null rather than an empty array.
			byte[] image = null;
			if (category.Image != null)
			{
				MemoryStream str = new MemoryStream();
				category.Image.Save(str, System.Drawing.Imaging.ImageFormat.Jpeg);
				image = str.ToArray();
			}
			MySqlConnection connection = this.DataBase.dbCon as MySqlConnection;
			try
			{
				if (connection.State == ConnectionState.Closed)
				{
					connection.Open();
				}
				using (MySqlCommand cmd = connection.CreateCommand())
				{
					// Limit is stored in the AddNew column as 1 when true and 0 when false, so a
					// limited category is written with AddNew=1.
					int addNew = 0;
					if (category.Limit)
					{
						addNew = 1;
					}
					else
					{
						addNew = 0;
					}
					// The ?Name and ?Image placeholders are filled by the two parameters added
					// next, while the parent id and the category's own Guid are written into the
					// text as quoted strings.
					cmd.CommandText = String.Format("INSERT INTO FamilyCategory (Name,ParentId,AddNew,Id,Image) values(?{0},'{1}',{2},'{3}',?{4})", "Name", category.ParentId.ToString(), addNew, category.Guid.ToString(), "Image");
					cmd.Parameters.AddWithValue("Name", category.Name ?? String.Empty);
					MySqlParameter par = new MySqlParameter("Image", DbType.Binary);
					par.Value = image;
					cmd.Parameters.Add(par);
					cmd.ExecuteNonQuery();
					// The category is bound to this database only after the insert has run, so a
					// failed insert leaves it unbound.
					category.SetDatabase(this.DataBase);
					if (connection.State == ConnectionState.Open)
					{
						connection.Close();
					}
					return true;
				}
			}
			catch (Exception ex)
			{
				// Any failure closes the connection and is rethrown as a plain Exception that
				// carries only the original message, so the original exception type is not kept.
				if (connection.State == ConnectionState.Open)
				{
					connection.Close();
				}
				throw new Exception("往族类表插入记录失败:\n" + ex.Message);
			}
		}
		/// <summary>
		/// 在分类表中插入记录
		/// </summary>
		/// <param name="parent">族库中的父节点分类</param>
		/// <param name="category">目标分类</param>
		public bool Add(Parent parent, DbCategory category)
		{
			// This differs from the root insert in two ways: ParentId comes from the given parent
			// rather than from the category, and the category's ParentId is set to match once the
			// row is written.
			MySqlConnection connection = this.DataBase.dbCon as MySqlConnection;
			try
			{
				if (connection.State == ConnectionState.Closed)
				{
					connection.Open();
				}
				using (MySqlCommand cmd = connection.CreateCommand())
				{
					int addNew = 0;
					if (category.Limit)
					{
						addNew = 1;
					}
					else
					{
						addNew = 0;
					}
					cmd.CommandText = String.Format("INSERT INTO FamilyCategory (Name,ParentId,AddNew,Id,Image) values(?{0},'{1}',{2},'{3}',?{4})", "Name", parent.Guid.ToString(), addNew, category.Guid.ToString(), "Image");
					cmd.Parameters.AddWithValue("Name", category.Name ?? String.Empty);
					// Here the image goes in as a Blob parameter, and its value is assigned only
					// when the category has an image.
					MySqlParameter par = new MySqlParameter("Image", MySqlDbType.Blob);
					byte[] image = null;
					if (category.Image != null)
					{
						MemoryStream str = new MemoryStream();
						category.Image.Save(str, System.Drawing.Imaging.ImageFormat.Jpeg);
						image = str.ToArray();
						par.Value = image;
					}
					cmd.Parameters.Add(par);
					cmd.ExecuteNonQuery();
					category.SetParentId(parent.Guid);
					category.SetDatabase(this.DataBase);
					if (connection.State == ConnectionState.Open)
					{
						connection.Close();
					}
					return true;
				}
			}
			catch (Exception ex)
			{
				if (connection.State == ConnectionState.Open)
				{
					connection.Close();
				}
				throw new Exception("往族类表插入记录失败:\n" + ex.Message);
			}
		}

		/// <summary>
		/// A row is deleted only when both its Id and its ParentId match the category, so the
		/// category's ParentId must still agree with the stored row.
		/// </summary>
		public bool Remove(DbCategory category)
		{
			MySqlConnection connection = this.DataBase.dbCon as MySqlConnection;
			if (connection.State == ConnectionState.Closed)
			{
				connection.Open();
			}
			// Deletes the category's own row, as the SQLite and SQL Server tables do.
			int i = this.DataBase.ExecuteCommand(String.Format("DELETE FROM FamilyCategory WHERE Id='{0}' AND ParentId='{1}'", category.Guid.ToString(), category.ParentId));
			// Returns false when no row matched.
			if (i > 0)
			{
				if (connection.State == ConnectionState.Open)
				{
					connection.Close();
				}
				return true;
			}
			else
			{
				if (connection.State == ConnectionState.Open)
				{
					connection.Close();
				}
				return false;
			}
		}

		/// <summary>
		/// Overwrites the Name, ParentId, AddNew, Version, Description and Image of the row that
		/// has the category's Guid, and stores null strings as empty strings.
		/// </summary>
		public bool Update(DbCategory category)
		{
			MySqlConnection connection = this.DataBase.dbCon as MySqlConnection;
			try
			{
				int addNew = 0;
				if (category.Limit)
				{
					addNew = 1;
				}
				else
				{
					addNew = 0;
				}
				if (connection.State == ConnectionState.Closed)
				{
					connection.Open();
				}
				using (MySqlCommand cmd = connection.CreateCommand())
				{
					cmd.CommandText = String.Format("UPDATE FamilyCategory SET Name=?{0},ParentId='{1}',AddNew={2},Version=?{3},Description=?{4}, Image=?{5} WHERE Id='{6}'", "Name", category.ParentId.ToString(), addNew, "Version", "Description", "Image", category.Guid.ToString());
					cmd.Parameters.AddWithValue("Name", category.Name ?? String.Empty);
					cmd.Parameters.AddWithValue("Version", category.Version ?? String.Empty);
					cmd.Parameters.AddWithValue("Description", category.Description ?? String.Empty);
					MySqlParameter par = new MySqlParameter("Image", MySqlDbType.Blob);
					byte[] image = null;
					if (category.Image != null)
					{
						MemoryStream str = new MemoryStream();
						category.Image.Save(str, System.Drawing.Imaging.ImageFormat.Jpeg);
						image = str.ToArray();
						par.Value = image;
					}
					cmd.Parameters.Add(par);
					// ExecuteNonQuery gives the count of affected rows, which is compared only
					// with -1, so an Id that matches no row still returns true.
					if (cmd.ExecuteNonQuery() != -1)
					{
						if (connection.State == ConnectionState.Open)
						{
							connection.Close();
						}
						return true;
					}
					else
					{
						if (connection.State == ConnectionState.Open)
						{
							connection.Close();
						}
						return false;
					}
				}
			}
			catch(Exception ex)
			{
				if (connection.State == ConnectionState.Open)
				{
					connection.Close();
				}
				throw new Exception("更新数据库分类表失败："+ex.Message);
			}
		}

		/// <summary>
		/// Loads the single row with the given Id, or returns null when there is none.
		/// </summary>
		public DbCategory this[Guid id]
		{
			get
			{
				if (this.DataBase.dbCon.State == ConnectionState.Closed)
				{
					this.DataBase.dbCon.Open();
				}
				// Columns are read by position, so the indexes below depend on this SELECT order:
				// 0 AddNew, 1 Name, 2 ParentId, 3 Id, 4 Image.
				DataTable table = this.DataBase.ExecQuery(String.Format("SELECT AddNew,Name,ParentId,Id,Image,Description,Version FROM FamilyCategory WHERE Id='{0}'", id.ToString()));
				// The connection can be closed right after the query because the rows are already
				// held in the DataTable.
				if (this.DataBase.dbCon.State == ConnectionState.Open)
				{
					this.DataBase.dbCon.Close();
				}
				if (table != null && table.Rows.Count > 0)
				{
					// The constructor takes the trimmed name and the parent id, and the category's
					// own id is set afterwards from column 3.
					DbCategory category = new DbCategory(table.Rows[0][1].ToString().Trim(), new Guid(table.Rows[0][2].ToString()));
					byte[] image = table.Rows[0][4] as byte[];
					System.Drawing.Image img = null;
					if (image != null)
					{
						// A stored blob is decoded into a Bitmap, while a NULL column gives an
						// empty 200x200 bitmap, so a loaded category never has a null Image.
						img = new System.Drawing.Bitmap(new MemoryStream(image));
					}
					else
					{
						img = new System.Drawing.Bitmap(200, 200);
					}
					category.Image = img;
					category.SetId(new Guid(table.Rows[0][3].ToString()));
					// AddNew is turned back into Limit with Convert.ToBoolean, so 1 gives true and
					// 0 gives false.
					category.Limit = Convert.ToBoolean(table.Rows[0][0]);
					category.Description = table.Rows[0]["Description"].ToString();
					category.Version = table.Rows[0]["Version"].ToString();
					category.SetDatabase(this.DataBase);
					return category;
				}
				else
				{
					if (this.DataBase.dbCon.State == ConnectionState.Open)
					{
						this.DataBase.dbCon.Close();
					}
					return null;
				}
			}
		}

		/// <summary>
		/// Looks up a category by name: the name is escaped before it goes into the quoted SQL
		/// literal, and a null name searches for the empty string. When several rows share the
		/// name, only the first returned is used, and no match gives null.
		/// </summary>
		public DbCategory this[string name]
		{
			get
			{
				DbCategory category = null;
				if (this.DataBase.dbCon.State == ConnectionState.Closed)
				{
					this.DataBase.dbCon.Open();
				}
				DataTable table = this.DataBase.ExecQuery(String.Format("SELECT AddNew,Name,ParentId,Id,Image,Description,Version FROM FamilyCategory WHERE Name='{0}'", MySqlHelper.EscapeString(name ?? String.Empty)));
				if (this.DataBase.dbCon.State == ConnectionState.Open)
				{
					this.DataBase.dbCon.Close();
				}
				if (table != null && table.Rows.Count > 0)
				{
					category = new DbCategory(table.Rows[0][1].ToString().Trim(), new Guid(table.Rows[0][2].ToString()));
					byte[] image = table.Rows[0][4] as byte[];
					System.Drawing.Image img = null;
					if (image != null)
					{
						img = new System.Drawing.Bitmap(new MemoryStream(image));
					}
					else
					{
						img = new System.Drawing.Bitmap(200, 200);
					}
					category.Image = img;
					category.SetId(new Guid(table.Rows[0][3].ToString()));
					category.Limit = Convert.ToBoolean(table.Rows[0][0]);
					category.Description = table.Rows[0]["Description"].ToString();
					category.Version = table.Rows[0]["Version"].ToString();
					category.SetDatabase(this.DataBase);
				}
				return category;
			}
		}

		/// <summary>
		/// Returns the direct children of the parent: an empty list when there are none, never
		/// null.
		/// </summary>
		public List<DbCategory> this[Parent parent]
		{
			get
			{
				List<DbCategory> categoryList = new List<DbCategory>();
				if (this.DataBase.dbCon.State == ConnectionState.Closed)
				{
					this.DataBase.dbCon.Open();
				}
				// This SELECT puts Name first and AddNew second, the reverse of the single-row
				// lookups, so here column 0 is the name and column 1 the flag.
				DataTable table = this.DataBase.ExecQuery(String.Format("SELECT Name,AddNew,ParentId,Id,Image,Description,Version FROM FamilyCategory WHERE ParentId='{0}'", parent.Guid.ToString()));
				if (this.DataBase.dbCon.State == ConnectionState.Open)
				{
					this.DataBase.dbCon.Close();
				}
				if (table != null && table.Rows.Count > 0)
				{
					for (int i = 0; i < table.Rows.Count; i++)
					{
						DbCategory category = new DbCategory(table.Rows[i][0].ToString().Trim(), new Guid(table.Rows[i][2].ToString()));
						byte[] image = table.Rows[i][4] as byte[];
						System.Drawing.Image img = null;
						if (image != null)
						{
							img = new System.Drawing.Bitmap(new MemoryStream(image));
						}
						else
						{
							img = new System.Drawing.Bitmap(200, 200);
						}
						category.Image = img;
						category.SetId(new Guid(table.Rows[i][3].ToString()));
						category.Limit = Convert.ToBoolean(table.Rows[i][1]);
						category.Description = table.Rows[i]["Description"].ToString();
						category.Version = table.Rows[i]["Version"].ToString();
						category.SetDatabase(this.DataBase);
						categoryList.Add(category);
					}
				}
				return categoryList;
			}
		}

		/// <summary>
		/// Loads every category in the table in the order the database returns them, with the same
		/// column layout as the parent lookup.
		/// </summary>
		public List<DbCategory> GetAll()
		{
			List<DbCategory> categoryList = new List<DbCategory>();
			if (this.DataBase.dbCon.State == ConnectionState.Closed)
			{
				this.DataBase.dbCon.Open();
			}
			DataTable table = this.DataBase.ExecQuery("SELECT Name,AddNew,ParentId,Id,Image,Description,Version FROM FamilyCategory");
			if (this.DataBase.dbCon.State == ConnectionState.Open)
			{
				this.DataBase.dbCon.Close();
			}
			if (table != null && table.Rows.Count > 0)
			{
				for (int i = 0; i < table.Rows.Count; i++)
				{
					DbCategory category = new DbCategory(table.Rows[i][0].ToString().Trim(), new Guid(table.Rows[i][2].ToString()));
					byte[] image = table.Rows[i][4] as byte[];
					System.Drawing.Image img = null;
					if (image != null)
					{
						img = new System.Drawing.Bitmap(new MemoryStream(image));
					}
					else
					{
						img = new System.Drawing.Bitmap(200, 200);
					}
					category.Image = img;
					category.SetId(new Guid(table.Rows[i][3].ToString()));
					category.Limit = Convert.ToBoolean(table.Rows[i][1]);
					// Unlike the other readers, this one trims Description.
					category.Description = table.Rows[i]["Description"].ToString().Trim();
					category.Version = table.Rows[i]["Version"].ToString();
					category.SetDatabase(this.DataBase);
					categoryList.Add(category);
				}
			}
			return categoryList;
		}
	}
}
