/*
 * Stores and reads family records in a MySQL dimfamily table, turning DbFamily objects into rows
 * and rows back into DbFamily objects. Every member works through the one FamilyLibDatabase held
 * in _db. Most members open its connection if it is closed, run one SQL string with text values
 * passed through EscapeSql, close the connection again and hand the rows to ConvertTable. Add
 * instead runs inside a transaction the caller supplies and never opens or closes the connection.
 * Remove deletes the row and the family's entries in the file, image, parameter and type tables
 * under one transaction.
 */
using WeldeRex;
using Assist;
using Family = WeldeRex.MySqlColumns.Family;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Reflection;
using MySql.Data.MySqlClient;

namespace WeldeRex
{
    /// <summary>
    /// 族表Mysql数据库接口实现
    /// </summary>
    public class MySqlFamilyTable : IFamilyTable
    {
        #region -Field
        /// <summary>
        /// Shared database wrapper. It supplies the connection, the query and transaction helpers,
        /// and the related tables that Remove deletes from.
        /// </summary>
        private FamilyLibDatabase _db;
        #endregion

        #region -Constructor
        /// <summary>
        /// 将familytable的db类型设定为MYsql
        /// </summary>
        /// <param name="db"></param>
        public MySqlFamilyTable( FamilyLibDatabase db )
        {
            // The db is stored as given; nothing is checked here, so a null db first fails when a
            // member reads _db.Connection.
            _db = db;
        }
        #endregion

        #region -Method
        #region --New
        /// <summary>
        /// Inserts one family row under category inside tr. The caller must already have the
        /// connection open, and tr must be a MySqlTransaction, or the cast below throws. On success
        /// the family takes the category's KeyName and is bound to _db. The method returns true or
        /// throws; it never returns false.
        /// </summary>
        public bool Add( DbCategory category, DbFamily family, DbTransaction tr )
        {
            bool added = false;
            // Stays null when the family has no image; the same variable is bound to the Image
            // parameter below either way.
            byte[] imgSource = null;
            if (family.Image != null)
            {
                //image temporarily stored in MemoryStream
                MemoryStream ms = new MemoryStream();
                // The preview is re-encoded as JPEG whatever format the Image had in memory, and
                // ConvertTable later decodes these bytes back into a Bitmap.
                family.Image.Save( ms, System.Drawing.Imaging.ImageFormat.Jpeg );
                imgSource = ms.ToArray();
            }
            try
            {
                using (MySqlCommand cmd = (MySqlCommand)_db.Connection.CreateCommand())
                {
                    cmd.Transaction = (MySqlTransaction)tr;
                    int limit = 0;
                    // The Limit flag is stored as 1 or 0 in the Limits column; ConvertTable reads
                    // it back with Convert.ToBoolean.
                    if (true == family.Limit)
                    {
                        limit = 1;
                    }
                    else
                    {
                        limit = 0;
                    }

                    // Values are formatted straight into the SQL text. Strings go through
                    // EscapeSql, while the Guids, the two Eid values and the date (yyyy-MM-dd
                    // HH:mm:ss) are written as plain text. Slot {1} receives the literal word
                    // Image, so the text reads ?Image and is bound to the Blob parameter added
                    // next. FileKeyName takes the category's KeyName, not the family's.
                    cmd.CommandText = string.Format( @"insert into familylibdb.dimfamily (Name,Image,ParentId,Limits,Version,Description,Id,Date,FileKeyName,Eid1,Eid2,Tag1,Tag2) 
                                                        values ('{0}',?{1},'{2}',{3},'{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}')",
                        EscapeSql( family.Name ), @"Image", category.Guid.ToString(), limit, EscapeSql( family.Version ), EscapeSql( family.Description ), family.Guid.ToString(), family.Date.ToString( "yyyy-MM-dd HH:mm:ss" ),
                        EscapeSql( category.KeyName ), family.ExData.Eid1, family.ExData.Eid2, EscapeSql( family.ExData.Tag1 ), EscapeSql( family.ExData.Tag2 ) );
                    // The parameter name must match the ?Image placeholder in the command text, or
                    // the image bytes are not bound.
                    MySqlParameter param = new MySqlParameter( @"Image", MySqlDbType.Blob );
                    param.Value = imgSource;
                    cmd.Parameters.Add( param );
                    cmd.ExecuteNonQuery();
                    // KeyName and the database link change only after ExecuteNonQuery returns, so
                    // an insert that throws leaves the DbFamily object as it was.
                    family.KeyName = category.KeyName;
                    family.SetDatabase( _db );
                }
                added = true;
            }
            catch (Exception ex)
            {
                // Any failure propagates to the caller, so added is returned only as true.
                throw ex;
            }
            return added;
        }

        #endregion


        /// <summary>
        /// Counts the families under parent by fetching every matching row and counting the rows.
        /// CheckType.All applies no Checked filter, UnCheck keeps rows with Checked = 1, and any
        /// other value keeps rows with Checked != 1. The connection is opened if it is closed and
        /// closed again before the count is returned.
        /// </summary>
        public int Count( Parent parent, CheckType checkType )
        {
            //保障连接者处于打开状态
            if (_db.Connection.State == ConnectionState.Closed)
            {
                _db.Connection.Open();
            }

            string selectCmd = "";
            if (checkType == CheckType.All)
            {
                selectCmd = string.Format( @"select * from familylibdb.dimfamily where ParentId = '{0}' ", parent.Guid.ToString() );
            }
            else if (checkType == CheckType.UnCheck)
            {
                selectCmd = string.Format( @"select * from familylibdb.dimfamily where ParentId = '{0}' and Checked = {1}",
                    parent.Guid.ToString(), 1 );
            }
            else
            {
                selectCmd = string.Format( @"select * from familylibdb.dimfamily where ParentId = '{0}' and Checked != {1}",
                    parent.Guid.ToString(), 1 );
            }

            DataTable myDataTable = _db.ExecQuery( selectCmd );

            //关闭连接
            if (_db.Connection.State == ConnectionState.Open)
            {
                _db.Connection.Close();
            }

            return myDataTable.Rows.Count;
        }

        /// <summary>
        /// Uses the same three Checked filters as the parent overload, applied to the whole table
        /// with no ParentId condition.
        /// </summary>
        public int Count( CheckType checkType )
        {
            //保障连接者处于打开状态
            if (_db.Connection.State == ConnectionState.Closed)
            {
                _db.Connection.Open();
            }

            string selectCmd = "";
            if (checkType == CheckType.All)
            {
                selectCmd = string.Format( @"select * from familylibdb.dimfamily" );
            }
            else if (checkType == CheckType.UnCheck)
            {
                selectCmd = string.Format( @"select * from familylibdb.dimfamily where Checked = {0}", 1 );
            }
            else
            {
                selectCmd = string.Format( @"select * from familylibdb.dimfamily where Checked != {0}", 1 );
            }

            DataTable myDataTable = _db.ExecQuery( selectCmd );
            
            //关闭连接
            if (_db.Connection.State == ConnectionState.Open)
            {
                _db.Connection.Close();
            }

            return myDataTable.Rows.Count;
        }

        #region --Update
        /// <summary>
        /// Rewrites every stored column of the row whose Id equals family.Guid, including Checked,
        /// Count and UseDate, which Add does not write. It returns true for any result of
        /// ExecuteNonQuery other than -1, so an update that matches no row (0 affected) still
        /// reports true. On an exception it closes the connection and returns false. If the
        /// exception message contains "duplicate", it first shows the user a message box.
        /// </summary>
        public bool Update( DbFamily family )
        {
            //保障连接者处于打开状态
            if (_db.Connection.State == ConnectionState.Closed)
            {
                _db.Connection.Open();
            }

            // Limit and Check are turned into 0/1 in the same way as in Add.
            int limit = 0;
            if (true == family.Limit)
            {
                limit = 1;
            }

            int check = 0;
            if (true == family.Check)
            {
                check = 1;
            }

            try
            {
                using (MySqlCommand cmd = (MySqlCommand)_db.Connection.CreateCommand())
                {
                    // Unlike Add, FileKeyName takes family.KeyName. Image is always in the SET
                    // list, so the stored preview is replaced by whatever family.Image holds at
                    // this call.
                    cmd.CommandText = string.Format( @"update familylibdb.dimfamily set Name='{0}',ParentId='{1}',Limits={2},Version='{3}',Description='{4}',Image=?{5},FileKeyName='{6}',
                                                        Eid1='{7}',Eid2='{8}',Tag1='{9}',Tag2='{10}',Date='{11}',Checked={12},Count={13},UseDate='{14}'
                                                        where Id='{15}'", EscapeSql( family.Name ), family.ParentId.ToString(), limit, EscapeSql( family.Version ), EscapeSql( family.Description ), @"Image", EscapeSql( family.KeyName ),
                                                        family.ExData.Eid1, family.ExData.Eid2, EscapeSql( family.ExData.Tag1 ), EscapeSql( family.ExData.Tag2 ), family.Date.ToString( "yyyy-MM-dd HH:mm:ss" ),
                                                        check, family.Count, family.UseDate.ToString( "yyyy-MM-dd HH:mm:ss" ), family.Guid.ToString() );

                    MySqlParameter param = new MySqlParameter( @"Image", MySqlDbType.Blob );
                    byte[] imgSource = null;
                    //image temporarily kept in MemoryStream
                    if (family.Image != null)
                    {
                        MemoryStream ms = new MemoryStream();
                        family.Image.Save( ms, System.Drawing.Imaging.ImageFormat.Jpeg );
                        imgSource = ms.ToArray();
                    }

                    param.Value = imgSource;
                    cmd.Parameters.Add( param );

                    // Both branches close the connection before returning, so a successful update
                    // leaves it closed, as the read members do.
                    if (-1 != cmd.ExecuteNonQuery())
                    {
                        //关闭连接
                        if (_db.Connection.State == ConnectionState.Open)
                        {
                            _db.Connection.Close();
                        }
                        return true;
                    }
                    else
                    {
                        //关闭连接
                        if (_db.Connection.State == ConnectionState.Open)
                        {
                            _db.Connection.Close();
                        }
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains( "duplicate" ))
                {
                    System.Windows.Forms.MessageBox.Show( "在同一类别下不允许有重复的族！" );
                }
                // Close is called whatever the state; on an ADO.NET connection that is already
                // closed it does nothing.
                _db.Connection.Close();
                return false;
            }
        }

        /// <summary>
        /// Sets the stored Date of the family's row to the local current time, to the second. The
        /// Date of the DbFamily object in memory is not changed.
        /// </summary>
        public void ReDateByNow( DbFamily family )
        {
            //保障连接者处于打开状态
            if (_db.Connection.State == ConnectionState.Closed)
            {
                _db.Connection.Open();
            }
            string now = DateTime.Now.ToString( "yyyy-MM-dd HH:mm:ss" );
            using (MySqlCommand cmd = (MySqlCommand)_db.Connection.CreateCommand())
            {
                cmd.CommandText = string.Format( @"update familylibdb.dimfamily set Date = '{0}' where Id = '{1}' ", now, family.Guid.ToString() );
                cmd.ExecuteNonQuery();
            }
            //关闭连接
            if (_db.Connection.State == ConnectionState.Open)
            {
                _db.Connection.Close();
            }
        }
        #endregion

        #region --Read
        /// <summary>
        /// Looks a family up by Id. All matching rows go through ConvertTable and the first one is
        /// returned; the result is null when the query gives a null table or no rows.
        /// </summary>
        public DbFamily this[ Guid id ]
        {
            get
            {
                //保障连接者处于打开状态
                if (_db.Connection.State == ConnectionState.Closed)
                {
                    _db.Connection.Open();
                }

                //执行查询
                DataTable myDataTable = _db.ExecQuery( @"select * from familylibdb.dimfamily where Id='"+id.ToString()+@"'" );

                //关闭连接
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }

                if (null != myDataTable && myDataTable.Rows.Count > 0)
                {
                    return ConvertTable( myDataTable )[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Exact match on the escaped name. When several rows share the name, the first row in the
        /// order the server returns is used; when none match, the result is null.
        /// </summary>
        public DbFamily this[ string name ]
        {
            get
            {
                //保障连接者处于打开状态
                if (_db.Connection.State == ConnectionState.Closed)
                {
                    _db.Connection.Open();
                }

                //执行查询
                DataTable myDataTable = _db.ExecQuery( @"select * from familylibdb.dimfamily where Name = '" + EscapeSql( name ) + @"'" );

                //关闭连接
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }
                //获得族
                if (null != myDataTable && myDataTable.Rows.Count > 0)
                {
                    return ConvertTable( myDataTable )[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Lists the families under parent with the same Checked filters as Count(parent,
        /// checkType). The result is an empty list, not null, when nothing matches.
        /// </summary>
        public List<DbFamily> this[ Parent parent, CheckType checkType ]
        {
            get
            {
                //保障连接者处于打开状态
                if (_db.Connection.State == ConnectionState.Closed)
                {
                    _db.Connection.Open();
                }

                string selectCmd = "";
                if (checkType == CheckType.All)
                {
                    selectCmd = string.Format( @"select * from familylibdb.dimfamily where ParentId = '{0}' ", parent.Guid.ToString() );
                }
                else if (checkType == CheckType.UnCheck)
                {
                    selectCmd = string.Format( @"select * from familylibdb.dimfamily where ParentId = '{0}' and Checked = {1}",
                        parent.Guid.ToString(), 1 );
                }
                else
                {
                    selectCmd = string.Format( @"select * from familylibdb.dimfamily where ParentId = '{0}' and Checked != {1}",
                        parent.Guid.ToString(), 1 );
                }
                //执行查询
                DataTable myDataTable = _db.ExecQuery( selectCmd );
                //关闭连接
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }

                return ConvertTable( myDataTable );
            }
        }
        #endregion

        /// <summary>
        /// Converts every dimfamily row to a DbFamily, in the order the server returns them.
        /// </summary>
        public List<DbFamily> GetAll()
        {
            //保障连接者处于打开状态
            if (_db.Connection.State == ConnectionState.Closed)
            {
                _db.Connection.Open();
            }

            //执行查询
            DataTable myDataTable = _db.ExecQuery( @"select * from familylibdb.dimfamily" );

            //关闭连接
            if (_db.Connection.State == ConnectionState.Open)
            {
                _db.Connection.Close();
            }
            //获得族
            return ConvertTable( myDataTable );
        }

        #region Utility
        //转换DataTable为DbFamily
        private List<DbFamily> ConvertTable( DataTable myDataTable )
        {
            // Builds one DbFamily per row, reading each column by the names in
            // MySqlColumns.Family. A null table or a table with no rows gives an empty list, never
            // null. Any conversion error below throws out of the loop, so none of the rows are
            // returned.
            List<DbFamily> families = new List<DbFamily>();
            if (null != myDataTable && myDataTable.Rows.Count > 0)
            {
                for (int i = 0; i < myDataTable.Rows.Count; i++)
                {
                    // A row with a NULL preview gives a null image.
                    object imgData = myDataTable.Rows[i][Family.Image];
                    // The MemoryStream is left open because a GDI+ Bitmap created from a stream
                    // needs that stream for as long as the bitmap lives.
                    Image img = imgData == DBNull.Value ? null : new Bitmap( new MemoryStream( (byte[])imgData ) ); //将DataTable中照片数据转换为照片  

                    // Name is trimmed, and the Id text is parsed into a Guid; text that is not a
                    // valid Guid throws FormatException.
                    DbFamily family = new DbFamily( myDataTable.Rows[i][Family.Name].ToString().Trim(), img,
                        new Guid( myDataTable.Rows[i][Family.Guid].ToString() ) );
                    //Limit
                    family.Limit = Convert.ToBoolean( myDataTable.Rows[i][Family.Limit].ToString() );
                    // Version and Description are trimmed like Name; KeyName, Tag1 and Tag2 are
                    // kept as read.
                    family.Version = myDataTable.Rows[i][Family.Version].ToString().Trim();
                    // Date is parsed from its string form by Convert.ToDateTime, which follows the
                    // current culture.
                    family.SetDate( Convert.ToDateTime( myDataTable.Rows[i][Family.Date].ToString() ) );
                    family.Description = myDataTable.Rows[i][Family.Description].ToString().Trim();
                    // The parent Guid comes from ParentId, so a row with a NULL or malformed
                    // ParentId throws here.
                    family.SetParentId( new Guid( myDataTable.Rows[i][Family.ParentId].ToString() ) );
                    family.SetDatabase( _db );
                    family.KeyName = myDataTable.Rows[i][Family.KeyName].ToString();
                    // A NULL column turns into "" through DBNull.ToString(), so Eid1 and Eid2 are
                    // set only when the column holds a value. Otherwise they keep whatever
                    // DbFamily starts with.
                    if (myDataTable.Rows[i][Family.Eid1].ToString() != "")
                    {
                        family.ExData.Eid1 = Convert.ToInt32( myDataTable.Rows[i][Family.Eid1].ToString() );
                    }
                    if (myDataTable.Rows[i][Family.Eid2].ToString() != "")
                    {
                        family.ExData.Eid2 = Convert.ToInt32( myDataTable.Rows[i][Family.Eid2].ToString() );
                    }
                    family.ExData.Tag1 = myDataTable.Rows[i][Family.Tag1].ToString();
                    family.ExData.Tag2 = myDataTable.Rows[i][Family.Tag2].ToString();
                    // A direct unboxing cast: the Checked value must arrive as a boxed bool. A
                    // DBNull or an integer value throws InvalidCastException.
                    family.Check = (bool)myDataTable.Rows[i][Family.Check];
                    // Count has no empty-string check like Eid1 and Eid2, so a NULL Count becomes
                    // "" and Convert.ToInt32 throws FormatException.
                    family.Count = Convert.ToInt32( myDataTable.Rows[i][Family.Count].ToString() );
                    // UseDate is set only when the column is not NULL, in the same way as the Eid
                    // values.
                    if (myDataTable.Rows[i][Family.UseDate].ToString() != "")
                    {
                        family.SetUseDate( Convert.ToDateTime( myDataTable.Rows[i][Family.UseDate].ToString() ) );
                    }

                    //将每个对象加入list
                    families.Add( family );
                }
            }
            return families;
        }

        /// <summary>
        /// A null string passes through as null, which string.Format and concatenation both write
        /// as empty text, so the SQL gets ''. Any other string goes through
        /// MySqlHelper.EscapeString, which escapes quote and backslash characters for use inside a
        /// quoted literal.
        /// </summary>
        private static string EscapeSql( string value )
        {
            return value == null ? null : MySqlHelper.EscapeString( value );
        }

        /// <summary>
        /// 移除族
        /// </summary>
        /// <param name="family"></param>
        /// <returns></returns>
        public bool Remove( DbFamily family )
        {
            //保障连接者处于打开状态
            if (_db.Connection.State == ConnectionState.Closed)
            {
                _db.Connection.Open();
            }

            //获取事务
            DbTransaction tr = _db.StartTransaction();
            // The dimfamily row is deleted first, then the family's file, image, parameter and
            // type entries, all under tr. The transaction is committed only after the last step.
            // Any exception rolls the whole transaction back and returns false, so the exception
            // is not passed to the caller.
            try
            {
                //执行查询
                _db.ExecuteCommand( @"delete from familylibdb.dimfamily where Id='" + family.Guid.ToString() + @"'", tr );
                _db.FamilyFileTable.Remove( family, tr ); //移除族文件
                _db.FamilyImgTable.Remove( family, tr ); //移除族图片
                _db.FamilyParamTable.Remove( family, tr ); //移除族参数
                _db.TypeTable.Drop( family, tr ); //移除族类型
                _db.CommitTransaction( tr );
                //关闭连接
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }
                return true;
            }
            catch
            {
                _db.RollbackTransaction( tr );
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }
                return false;
            }
        }

        /// <summary>
        /// Copies the family's stored file bytes from dimfile to disk and returns a FileInfo for
        /// the written file. Returns null when the family has no dimfile row. When there are
        /// several rows, only the first is used.
        /// </summary>
        public FileInfo GetFamilyFile( DbFamily family )
        {
            //保障连接者处于打开状态
            if (_db.Connection.State == ConnectionState.Closed)
            {
                _db.Connection.Open();
            }

            string assemblyname = Assembly.GetExecutingAssembly().Location;
            // Cuts the path after its last backslash to keep the assembly's folder; for example
            // ...\bin\Lib.dll becomes ...\bin\, and the subfolder name is appended to it.
            int index = assemblyname.LastIndexOf( @"\" );
            assemblyname = assemblyname.Substring( 0, index + 1 );
            FileInfo file = null;

            DataTable myDataTable = _db.ExecQuery( @"select FileName,FileSource from familylibdb.dimfile
                                                        where FamilyId = '" + family.Guid.ToString() + @"'" );

            //关闭连接
            if (_db.Connection.State == ConnectionState.Open)
            {
                _db.Connection.Close();
            }

            if (null != myDataTable && myDataTable.Rows.Count > 0)
            {
                // Column 1 is FileSource and column 0 is FileName, following the order of the
                // select list. The file is named FileName plus .rfa.
                byte[] imgSource = (byte[])myDataTable.Rows[0][1];
                string familyFilePath = assemblyname + @"HYTemporaryFamilySaveDirectory\" + myDataTable.Rows[0][0].ToString() + @".rfa";
                Assist.FileUtil.WriteFile( imgSource, familyFilePath );
                file = new FileInfo( familyFilePath );
            }

            return file;
        }

        /// <summary>
        /// Builds one LIKE pattern in which every key must appear, in the given order, inside the
        /// lowercased text of Name, Tag1, Tag2 and Summary joined together. For example, keys
        /// ["steel","beam"] give like '%steel%beam%'. The keys are not lowercased here. An empty
        /// list throws ArgumentOutOfRangeException at keys[0] before the try. In MySQL, CONCAT
        /// returns NULL if any argument is NULL, so such rows never match.
        /// </summary>
        public List<DbFamily> SearchFamily( List<string> keys )
        {
            #region construct command
            string parStr = @"lower(concat(Name,Tag1,Tag2,Summary)) like '%" + EscapeSql( keys[0] );
            for (int i = 1; i < keys.Count; i++)
            {
                parStr = parStr + @"%" + EscapeSql( keys[i] );
            }
            parStr += @"%'";
            #endregion

            List<DbFamily> result = new List<DbFamily>();
            try
            {
                //保障连接者处于打开状态
                if (_db.Connection.State == ConnectionState.Closed)
                {
                    _db.Connection.Open();
                }

                // This method and all the overloads below query the hyfamilylibdb schema; the
                // members above use familylibdb. Any error inside the try returns the empty list.
                string cmd = @"select * from hyfamilylibdb.dimfamily where " + parStr;
                //执行查询
                DataTable myDataTable = _db.ExecQuery( cmd );
                //关闭连接
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }
                //提取DataTable数据 
                result = ConvertTable( myDataTable );
                return result;
            }
            catch
            {
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns one page: limit end - start offset start. For example, start 20 and end 30 give
        /// limit 10 offset 20, which are rows 20 to 29. There is no order by, so which rows fall on
        /// a page follows the server's order. The Checked filters match the other Parent members.
        /// </summary>
        public List<DbFamily> this[ Parent parent, int start, int end, CheckType checkType ]
        {
            get
            {
                //保障连接者处于打开状态
                if (_db.Connection.State == ConnectionState.Closed)
                {
                    _db.Connection.Open();
                }

                //结构查询指令
                string cmd = "";
                if (checkType == CheckType.All)
                {
                    cmd = string.Format( @"select * from familylibdb.dimfamily where ParentId = '{0}'  limit {1} offset {2}",
                        parent.Guid.ToString(), end - start, start );
                }
                else if (checkType == CheckType.UnCheck)
                {
                    cmd = string.Format( @"select * from familylibdb.dimfamily where ParentId = '{0}' and Checked = {1} limit {2} offset {3}",
                        parent.Guid.ToString(), 1, end - start, start );
                }
                else
                {
                    cmd = string.Format( @"select * from familylibdb.dimfamily where ParentId = '{0}' and Checked != {1} limit {2} offset {3}",
                        parent.Guid.ToString(), 1, end - start, start );
                }
                //执行查询
                DataTable myDataTable = _db.ExecQuery( cmd );
                //关闭连接
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }

                //获得族
                return ConvertTable( myDataTable );
            }
        }


        /// <summary>
        /// Paged name search. It compares lower(Name) with familyName exactly as given, orders by
        /// Date ascending and pages with end - start and start as above. The connection is opened
        /// before the try, so an error while opening reaches the caller. An error during the query
        /// returns the empty list.
        /// </summary>
        public List<DbFamily> SearchFamily( string familyName, int start, int end )
        {
            if (_db.Connection.State == ConnectionState.Closed)
            {
                _db.Connection.Open();
            }

            List<DbFamily> result = new List<DbFamily>();
            try
            {
                DataTable myDataTable = _db.ExecQuery( @"select * from hyfamilylibdb.dimfamily" + @" where lower(Name) = '" + EscapeSql( familyName ) +
                                                        @"' order by Date limit " + ( end - start ).ToString() + @" offset " + start.ToString() );

                //关闭连接
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }
                //提取DataTable数据 
                result = ConvertTable( myDataTable );
            }
            catch
            {
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Same query as the paged overload, without limit and offset.
        /// </summary>
        public List<DbFamily> SearchFamily( string familyName )
        {
            if (_db.Connection.State == ConnectionState.Closed)
            {
                _db.Connection.Open();
            }

            List<DbFamily> result = new List<DbFamily>();
            try
            {
                DataTable myDataTable = _db.ExecQuery( @"select * from hyfamilylibdb.dimfamily" +
                                                        @" where lower(Name) = '" + EscapeSql( familyName ) + @"' order by Date" );

                //关闭连接
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }
                //提取DataTable数据 
                result = ConvertTable( myDataTable );
            }
            catch
            {
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Counts the rows of the unpaged name search by fetching them all. It returns 0 when the
        /// table is null or when any error occurs, including one while opening the connection.
        /// </summary>
        public int SearchFamilyCount( string familyName )
        {
            int count = 0;

            try
            {
                if (_db.Connection.State == ConnectionState.Closed)
                {
                    _db.Connection.Open();
                }

                DataTable myDataTable = _db.ExecQuery( @"select * from hyfamilylibdb.dimfamily" +
                                                        @" where lower(Name) = '" + EscapeSql( familyName ) + @"' order by Date" );

                //关闭连接
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }

                if (myDataTable != null)
                {
                    count = myDataTable.Rows.Count;
                }
            }
            catch
            {
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }
            }

            return count;
        }

        /// <summary>
        /// BETWEEN includes both ends, so a row dated exactly at startTime or endTime is returned.
        /// Paging works as above: limit end - start offset start. There is no order by.
        /// </summary>
        public List<DbFamily> SearchFamily( DateTime startTime, DateTime endTime, int start, int end )
        {
            List<DbFamily> result = new List<DbFamily>();

            try
            {
                if (_db.Connection.State == ConnectionState.Closed)
                {
                    _db.Connection.Open();
                }

                DataTable myDataTable = _db.ExecQuery( string.Format( @"select * from hyfamilylibdb.dimfamily where Date between '{0}' and '{1}'
                                                                         limit {2} offset {3}", startTime.ToString( "yyyy-MM-dd HH:mm:ss" ),
                                                                        endTime.ToString( "yyyy-MM-dd HH:mm:ss" ), ( end - start ).ToString(), start.ToString() ) );

                //关闭连接
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }
                //提取DataTable数据 
                result = ConvertTable( myDataTable );
            }
            catch
            {
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }
            }
            return result;
        }


        /// <summary>
        /// Same date range as the paged overload, with every matching row returned in server order.
        /// </summary>
        public List<DbFamily> SearchFamily( DateTime startTime, DateTime endTime )
        {
            List<DbFamily> result = new List<DbFamily>();

            try
            {
                if (_db.Connection.State == ConnectionState.Closed)
                {
                    _db.Connection.Open();
                }

                DataTable myDataTable = _db.ExecQuery( string.Format( @"select * from hyfamilylibdb.dimfamily where Date between '{0}' and '{1}'",
                    startTime.ToString( "yyyy-MM-dd HH:mm:ss" ), endTime.ToString( "yyyy-MM-dd HH:mm:ss" ) ) );

                //关闭连接
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }
                //提取DataTable数据 
                result = ConvertTable( myDataTable );
            }
            catch
            {
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Counts the rows of the unpaged date-range query by fetching them. It returns 0 on a null
        /// table or any error.
        /// </summary>
        public int SearchFamilyCount( DateTime startTime, DateTime endTime )
        {
            int count = 0;

            try
            {
                if (_db.Connection.State == ConnectionState.Closed)
                {
                    _db.Connection.Open();
                }

                DataTable myDataTable = _db.ExecQuery( string.Format( @"select * from hyfamilylibdb.dimfamily where Date between '{0}' and '{1}'",
                    startTime.ToString( "yyyy-MM-dd HH:mm:ss" ), endTime.ToString( "yyyy-MM-dd HH:mm:ss" ) ) );

                //关闭连接
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }

                if (myDataTable != null)
                {
                    count = myDataTable.Rows.Count;
                }
            }
            catch
            {
                if (_db.Connection.State == ConnectionState.Open)
                {
                    _db.Connection.Close();
                }
            }

            return count;
        }

        #endregion

        #endregion
    }
}
