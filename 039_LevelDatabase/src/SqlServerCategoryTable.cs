/*
 * Maps rows of a SQL Server category table to DbCategory objects and back, running each statement
 * on the SqlConnection held by the RelationDatabase passed to the constructor. Writes encode the
 * category image as JPEG bytes in a binary parameter and store Limit as 1 or 0. Reads rebuild each
 * object by column position, decode the stored bytes into a Bitmap and attach the same database
 * through SetDatabase. Insert and update failures are rethrown as a new Exception carrying the
 * original message, while lookups return null or an empty list when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;


namespace LevelDatabase
{
    public class SqlServerCategoryTable : ICategoryTable
    {
        /// <summary>
        /// Shared by every call. Add and Update cast its dbCon to SqlConnection to create commands,
        /// so it must hold an open SqlConnection by then; reads and deletes go through ExecQuery
        /// and ExecuteCommand instead.
        /// </summary>
        RelationDatabase db;

        public SqlServerCategoryTable( RelationDatabase db )
        {
            this.db = db;
        }

        /// <summary>
        /// Inserts using the category's own ParentId and returns true once the insert has run. It
        /// never returns false, because every failure surfaces as an exception.
        /// </summary>
        public bool Add( DbCategory category )
        {
            // Stays null when there is no image, and the @creb parameter then turns it into
            // DBNull, so the image column is stored as NULL.
            Byte[] buffer = null;
            if ( category.Image != null )
            {
                MemoryStream memoryStream = new MemoryStream();
                category.Image.Save( memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg );
                buffer = memoryStream.ToArray();
            }

            try
            {
                using ( SqlCommand cmd = ( db.dbCon as SqlConnection ).CreateCommand() )
                {
                    // Limit is written as 1 for true and 0 for false, and the readers map it back
                    // with Convert.ToBoolean.
                    int limit = 0;
                    if ( category.Limit )
                    {
                        limit = 1;
                    }
                    else
                    {
                        limit = 0;
                    }

                    // Name and image go through parameters. Parent id, limit and id are formatted
                    // into the text as quoted literals, for example '1' for a limited category.
                    cmd.CommandText = $"insert into category (name,parentId,limit,id,image) values (@name,'" +
                                      $"{category.ParentId.ToString()}','" +
                                      $"{limit}','" +
                                      $"{category.Guid.ToString()}',@creb)";
                    cmd.Parameters.AddWithValue( "@name", category.Name ?? "" );
                    SqlParameter parameter = new SqlParameter( "@creb", DbType.Binary );
                    parameter.Value = (object)buffer ?? DBNull.Value;
                    cmd.Parameters.Add( parameter );
                    cmd.ExecuteNonQuery();
                    // The category is attached to the database only after the insert succeeds; if
                    // ExecuteNonQuery throws, it stays unattached.
                    category.SetDatabase( this.db );

                    return true;
                }
            }
            catch ( Exception e )
            {
                // Only the message of the original exception is copied into the new one.
                throw new Exception( "数据库操作异常，详细信息：" + e.Message );
            }
        }

        /// <summary>
        /// Runs the same insert as the single-argument overload, except that the parent's Guid is
        /// stored instead of category.ParentId. On success the category's ParentId is set to that
        /// Guid, so the object matches the row just written.
        /// </summary>
        public bool Add( Parent parent, DbCategory category )
        {
            try
            {
                using ( SqlCommand cmd = ( db.dbCon as SqlConnection ).CreateCommand() )
                {
                    int limit = 0;
                    if ( category.Limit )
                    {
                        limit = 1;
                    }
                    else
                    {
                        limit = 0;
                    }
                    cmd.CommandText = $"insert into category (name,parentId,limit,id,image) values (@name,'" +
                                      $"{parent.Guid.ToString()}','" +
                                      $"{limit}','" +
                                      $"{category.Guid.ToString()}',@creb)";
                    cmd.Parameters.AddWithValue( "@name", category.Name ?? "" );
                    SqlParameter parameter = new SqlParameter( "@creb", DbType.Byte );
                    Byte[] buffer = null;

                    if ( category.Image != null )
                    {
                        MemoryStream memoryStream = new MemoryStream();
                        category.Image.Save( memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg );
                        buffer = memoryStream.ToArray();
                        parameter.Value = buffer;
                    }
                    // Covers the no-image case, so the parameter always has a value before it is
                    // added.
                    if ( buffer == null )
                    {
                        parameter.Value = DBNull.Value;
                    }

                    cmd.Parameters.Add( parameter );
                    cmd.ExecuteNonQuery();

                    category.SetParentId( parent.Guid );
                    category.SetDatabase( this.db );
                    return true;
                }
            }
            catch ( Exception e )
            {
                throw new Exception( "数据库操作异常，详细信息：" + e.Message );
            }
        }

        /// <summary>
        /// Deletes only when both the id and the category's current ParentId match, so a category
        /// whose ParentId differs from the stored value is not removed and false is returned. True
        /// means at least one row was deleted.
        /// </summary>
        public bool Remove( DbCategory category )
        {
            if ( this.db.ExecuteCommand( $"delete from category where id='{category.Guid.ToString()}' and parentId='{category.ParentId}'" ) > 0 )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rewrites every editable column of the row matching the category's Guid: ParentId, Limit,
        /// Version, Description and the image. Null strings are stored as empty strings and a null
        /// image as NULL.
        /// </summary>
        public bool Update( DbCategory category )
        {
            try
            {
                int limit = 0;
                if ( category.Limit )
                {
                    limit = 1;
                }
                else
                {
                    limit = 0;
                }
                using ( SqlCommand cmd = ( db.dbCon as SqlConnection ).CreateCommand() )
                {
                    cmd.CommandText = $"update category set name=@name, parentId='{category.ParentId.ToString()}',limit='{limit}',version=@version,description=@description,image=@creb where id='{category.Guid.ToString()}'";
                    cmd.Parameters.AddWithValue( "@name", category.Name ?? "" );
                    cmd.Parameters.AddWithValue( "@version", category.Version ?? "" );
                    cmd.Parameters.AddWithValue( "@description", category.Description ?? "" );

                    SqlParameter para = new SqlParameter( "@creb", DbType.Binary );
                    Byte[] buffer = null;
                    if ( category.Image != null )
                    {
                        MemoryStream memoryStream = new MemoryStream();
                        category.Image.Save( memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg );
                        buffer = memoryStream.ToArray();
                        para.Value = buffer;
                    }
                    if ( buffer == null )
                    {
                        para.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add( para );

                    var count = cmd.ExecuteNonQuery();
                    // For an UPDATE, ExecuteNonQuery returns the affected row count, so a count of
                    // 0 (no such id) still yields true; only -1 yields false.
                    if ( count != -1 )
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch ( Exception e )
            {
                throw new Exception( "数据库操作异常:" + e.Message );
            }
        }

        /// <summary>
        /// Returns null when the id has no row. The positional indexes below rely on the column
        /// order of the select: limit, name, id, parentId, image.
        /// </summary>
        public DbCategory this[Guid id]
        {
            get
            {
                var dt = this.db.ExecQuery( $"select limit,name,id,parentId,image,Version,description from category where id='{id.ToString()}'" );
                if ( dt != null && dt.Rows.Count > 0 )
                {
                    // The Guid built from column 3 is given as the parent id, then SetId below is
                    // called with the id column.
                    var category = new DbCategory( dt.Rows[0][1].ToString().Trim(), new Guid( dt.Rows[0][3].ToString() ) );
                    var bs = dt.Rows[0][4] as byte[];
                    Image image = null;
                    if ( bs != null )
                    {
                        // Stored bytes are decoded into a Bitmap, and rows without image bytes get
                        // a blank 200 by 200 bitmap, so a loaded category's Image is never null.
                        image = new Bitmap( new MemoryStream( bs ) );
                    }
                    else
                    {
                        image = new Bitmap( 200, 200 );
                    }
                    category.Image = image;
                    category.SetId( new Guid( dt.Rows[0][2].ToString() ) );
                    category.Limit = Convert.ToBoolean( dt.Rows[0][0] );
                    category.Description = dt.Rows[0]["description"].ToString();
                    category.Version = dt.Rows[0]["Version"].ToString();
                    category.SetDatabase(this.db);
                    return category;
                }
                return null;
            }
        }

        /// <summary>
        /// Matches the name exactly, doubling single quotes so that a name like O'Neil becomes
        /// O''Neil in the literal. When several rows share a name, only the first returned row is
        /// used; no match returns null.
        /// </summary>
        public DbCategory this[string name]
        {
            get
            {
                DbCategory category = null;
                var dt = this.db.ExecQuery( $"select limit,name,id,parentId,image,Version,description from category where name ='{name?.Replace( "'", "''" )}'" );
                if ( dt != null && dt.Rows.Count > 0 )
                {
                    category = new DbCategory( dt.Rows[0][1].ToString().Trim(), new Guid( dt.Rows[0][3].ToString() ) );
                    var bs = dt.Rows[0][4] as byte[];
                    Image image = null;
                    if ( bs != null )
                    {
                        image = new Bitmap( new MemoryStream( bs ) );
                    }
                    else
                    {
                        image = new Bitmap( 200, 200 );
                    }
                    category.Image = image;
                    category.SetId( new Guid( dt.Rows[0][2].ToString() ) );
                    category.Limit = Convert.ToBoolean( dt.Rows[0][0] );
                    category.Description = dt.Rows[0]["description"].ToString();
                    category.Version = dt.Rows[0]["Version"].ToString();
                    category.SetDatabase(this.db);
                }
                return category;
            }
        }

        /// <summary>
        /// Returns every child whose parentId equals the parent's Guid, or an empty list when there
        /// are none or the query result is null.
        /// </summary>
        public List<DbCategory> this[Parent parent]
        {
            get
            {
                var list = new List<DbCategory>();
                var dt = this.db.ExecQuery( $"select limit,name,id,parentId,image,Version,description from category where parentId ='{parent.Guid.ToString()}'" );

                if ( dt != null && dt.Rows.Count > 0 )
                {
                    for ( int i = 0; i < dt.Rows.Count; i++ )
                    {
                        var category = new DbCategory( dt.Rows[i][1].ToString().Trim(), new Guid( dt.Rows[i][3].ToString() ) );
                        var bs = dt.Rows[i][4] as byte[];
                        Image image = null;
                        if ( bs != null )
                        {
                            image = new Bitmap( new MemoryStream( bs ) );
                        }
                        else
                        {
                            image = new Bitmap( 200, 200 );
                        }
                        category.Image = image;
                        category.SetId( new Guid( dt.Rows[i][2].ToString() ) );
                        category.Limit = Convert.ToBoolean( dt.Rows[i][0] );
                        category.Description = dt.Rows[i]["description"].ToString();
                        category.Version = dt.Rows[i]["Version"].ToString();
                        category.SetDatabase(this.db);

                        list.Add( category );
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Loads every row the same way as the indexers, except that the description is trimmed
        /// here.
        /// </summary>
        public List<DbCategory> GetAll()
        {
            var list = new List<DbCategory>();
            var dt = this.db.ExecQuery( $"select limit,name,id,parentId,image,Version,description from category" );
            if ( dt != null && dt.Rows.Count > 0 )
            {
                for ( int i = 0; i < dt.Rows.Count; i++ )
                {
                    var category = new DbCategory( dt.Rows[i][1].ToString().Trim(), new Guid( dt.Rows[i][3].ToString() ) );
                    var bs = dt.Rows[i][4] as byte[];
                    Image image = null;
                    if ( bs != null )
                    {
                        image = new Bitmap( new MemoryStream( bs ) );
                    }
                    else
                    {
                        image = new Bitmap( 200, 200 );
                    }
                    category.Image = image;
                    category.SetId( new Guid( dt.Rows[i][2].ToString() ) );
                    category.Limit = Convert.ToBoolean( dt.Rows[i][0] );
                    category.Description = dt.Rows[i]["description"].ToString().Trim();
                    category.Version = dt.Rows[i]["Version"].ToString();
                    category.SetDatabase(this.db);
                    list.Add( category );
                }
            }
            return list;
        }
    }
}
