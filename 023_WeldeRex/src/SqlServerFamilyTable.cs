/*
 * Stores and reads family records in the SQL Server table Families through the FamilyLibDatabase
 * it is given, which supplies the connection, the ExecQuery helper, transactions and the related
 * tables. Add, Update and ReDateByNow build SqlCommand text with single quotes doubled by
 * EscapeSql. Add and Update send the family image as a VarBinary @image parameter holding JPEG
 * bytes. Every lookup and search that returns families passes its DataTable through ToFamilys, so
 * each such query must return all the columns ToFamilys reads. Remove deletes the family row and
 * has the file, image, parameter and type tables drop their data, all inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlClient;
using System.Data.Common;
using System.Windows.Forms;
using System.Reflection;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;


namespace WeldeRex
{
    /// <summary>
    /// 定义一个SQL型族表类
    /// 功能：
    /// 关于族表的数据常用操作：
    /// 添加族表  /// 遍历族表 /// 统计族表 /// 搜索族表 ///  查找族表 /// 是否存在族表 /// 删除族表
    /// </summary>
    public class SqlServerFamilyTable:IFamilyTable
    {
        /// <summary>
        /// Shared by every method: it gives the connection for SqlCommand, runs ExecQuery, starts
        /// the transaction used by Remove, and exposes the related tables that Remove clears.
        /// </summary>
        private FamilyLibDatabase database;

        /// <summary>
        /// SQL数据库族表构造函数
        /// </summary>
        /// <param name="db"></param>
        public SqlServerFamilyTable(FamilyLibDatabase db)
        {
            this.database = db as FamilyLibDatabase;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubling each quote keeps a value such as a'b inside its '...' literal as a''b. A
            // null comes back as null, and string.Format then writes it as an empty string, so a
            // null name is stored as ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 添加族
        /// </summary>
        /// <param name="category"></param>
        /// <param name="family"></param>
        /// <param name="tr"></param>
        /// <returns></returns>
        public bool Add(DbCategory category, DbFamily family, DbTransaction tr)
        {
            bool added = false;
            byte[] imgByte = null;
            // With no image, imgByte stays null and the @image parameter is sent as a database
            // null.
            if (family.Image != null)
            {
                // The image is always re-encoded as JPEG, whatever format it had in memory, so
                // reads in ToFamilys get JPEG bytes.
                MemoryStream stream = new MemoryStream();
                family.Image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                imgByte = stream.ToArray();
            }
            try
            {
                // The connection must be a SqlConnection; otherwise the as cast gives null and
                // CreateCommand throws.
                using (SqlCommand cmd = (this.database.Connection as SqlConnection).CreateCommand())
                {
                    // The command joins the caller's transaction, and this method neither commits
                    // nor rolls it back; the caller owns that step.
                    cmd.Transaction = tr as SqlTransaction;
                    int intConvert = 0;
                    if (family.Limit) intConvert = 1;
                    else intConvert = 0;
                    // Argument {1} is the bare text @image, with no quotes, so it becomes the
                    // parameter placeholder filled below. ParentId and KeyName come from the
                    // category rather than the family, and the date is written as yyyy-MM-dd
                    // HH:mm:ss.
                    cmd.CommandText = string.Format("INSERT INTO Families(Name,Image,ParentId,Limit,[Version],Description,Guid,Date,KeyName,EID1,EID2,TAG1,TAG2) VALUES('{0}',{1},'{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}')", EscapeSql(family.Name), "@image", category.Guid.ToString(), intConvert, EscapeSql(family.Version), EscapeSql(family.Description), family.Guid.ToString(), family.Date.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(category.KeyName), family.ExData.Eid1, family.ExData.Eid2, EscapeSql(family.ExData.Tag1), EscapeSql(family.ExData.Tag2));

                    SqlParameter param = new SqlParameter("@image", SqlDbType.VarBinary);
                    // A SqlParameter with a null Value is not sent at all, so a missing image must
                    // be passed as DBNull.Value to store a NULL.
                    param.Value = (object)imgByte ?? DBNull.Value;
                    cmd.Parameters.Add(param);
                    cmd.ExecuteNonQuery();
                    // The in-memory family takes the category's KeyName and this database only
                    // after the insert has run without an exception.
                    family.KeyName = category.KeyName;
                    family.SetDatabase(this.database);
                }  
                added = true;
            }
            catch (Exception ex)
            {
                // Because every exception is rethrown, the method either returns true or throws;
                // it never returns false.
                throw ex;

            }
            return added;
        }
        /// <summary>
        /// 统计族的数量
        /// </summary>
        public int Count(Parent parent, CheckType checkType)
        {
            // Unlike the other queries, this overload reads from a table named after the parent's
            // Guid text, not from Families. Checked filters on Limit = 1 and every other CheckType
            // filters on Check = 1. The count comes from loading all matching rows and taking
            // Rows.Count.
            string commondString = "";
            if (checkType == CheckType.All)
            {
                commondString = string.Format("SELECT * FROM {0}", parent.Guid.ToString());
            }
            else if (checkType == CheckType.Checked)
            {
                commondString = string.Format("SELECT * FROM {0} WHERE Limit='{1}'", parent.Guid.ToString(), 1);
            }
            else
            {
                commondString = string.Format("SELECT * FROM {0} WHERE [Check]='{1}'", parent.Guid.ToString(), 1);
            }
            return this.database.ExecQuery(commondString).Rows.Count;
        }

        /// <summary>
        /// 统计族的数量
        /// </summary>
        public int Count(CheckType checkType)
        {
            // Same filter choice as the overload above, applied to the whole Families table.
            string commondString = "";
            if (checkType == CheckType.All)
            {
                commondString = string.Format("SELECT * FROM Families");
            }
            else if (checkType == CheckType.Checked)
            {
                commondString = string.Format("SELECT * FROM Families WHERE Limit='{0}'", 1);
            }
            else
            {
                commondString = string.Format("SELECT * FROM Families WHERE [Check]='{0}'", 1);
            }
            return this.database.ExecQuery(commondString).Rows.Count;
        }

        /// <summary>
        /// 更新族的信息
        /// </summary>        
        /// <param name="family"></param>
        /// <returns></returns>
        public bool Update(DbFamily family)
        {
            // The boolean flags are written as 1 or 0 into quoted literals, the same way Add
            // writes Limit.
            int limit = 0;
            if (family.Limit) limit = 1;
            int check = 0;
            if (family.Check) check = 1;
            using (SqlCommand cmd = (this.database.Connection as SqlConnection).CreateCommand())
            {
                // The row is matched by Guid, and every listed column is overwritten, including
                // Check and Count, which Add does not set. The date is written here as yyyy/MM/dd,
                // while Add uses yyyy-MM-dd.
                cmd.CommandText = string.Format("UPDATE Families SET Name='{0}',ParentId='{1}',Limit='{2}',[Version]='{3}',Description='{4}',Image={5},KeyName='{6}',EID1='{7}',EID2='{8}',TAG1='{9}',TAG2='{10}',Date='{11}',[Check]='{12}',Count='{13}' WHERE Guid='{14}'",
                    EscapeSql(family.Name), family.ParentId.ToString(), limit, EscapeSql(family.Version), EscapeSql(family.Description), "@image", EscapeSql(family.KeyName), family.ExData.Eid1, family.ExData.Eid2, EscapeSql(family.ExData.Tag1), EscapeSql(family.ExData.Tag2), family.Date.ToString("yyyy/MM/dd HH:mm:ss"), check, family.Count, family.Guid.ToString());
                SqlParameter param = new SqlParameter("@image", SqlDbType.VarBinary);
                byte[] imgByte = null;
                if (family.Image != null)
                {
                    MemoryStream stream = new MemoryStream();
                    family.Image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    imgByte = stream.ToArray();
                }
                param.Value = (object)imgByte ?? DBNull.Value;
                cmd.Parameters.Add(param);
                // For an UPDATE, ExecuteNonQuery returns the number of rows affected, so it
                // returns 0 when no row has this Guid. That is not -1, so the method still returns
                // true; a failure shows up as an exception.
                if (cmd.ExecuteNonQuery() != -1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 通过当前日期对族重新记录日期
        /// </summary>
        /// <param name="family"></param>
        public void ReDateByNow(DbFamily family)
        {
            // Uses local time, stamping only the stored row; the in-memory family keeps its old
            // date.
            string strdate = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
            using (SqlCommand cmd = (this.database.Connection as SqlConnection).CreateCommand())
            {
                cmd.CommandText = string.Format("UPDATE Families SET Date='{0}' WHERE Guid='{1}'", strdate, family.Guid.ToString());
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 通过Id查询族
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DbFamily this[Guid id]
        {
            get
            {
                // Returns the first matching row turned into a family, or null when no row
                // matches.
                DataTable dt = this.database.ExecQuery("SELECT * FROM Families WHERE Guid='" + id.ToString() + "'");
                if (dt != null && dt.Rows.Count > 0)
                {
                    return ToFamilys(dt)[0];
                }
                return null;
            }
        }
        /// <summary>
        /// 通过族名查询族
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public DbFamily this[string name]
        {
            get
            {
                // When several rows share the name, the first row returned wins, and the query
                // sets no order.
                DataTable dt = this.database.ExecQuery("SELECT * FROM Families WHERE Name='" + EscapeSql(name) + "'");
                if (dt != null && dt.Rows.Count > 0)
                {
                    return ToFamilys(dt)[0];
                }
                return null;
            }
        }
        /// <summary>
        /// 通过分类查询族
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="checkType"></param>
        /// <returns></returns>
        public List<DbFamily> this[Parent parent, CheckType checkType]
        {
            get
            {
                // Filters on the ParentId column of Families, with the same Checked and other
                // split as Count.
                string commondString = "";
                if (checkType == CheckType.All)
                {
                    commondString = string.Format("SELECT * FROM Families WHERE ParentId='{0}'", parent.Guid.ToString());
                }
                else if (checkType == CheckType.Checked)
                {
                    commondString = string.Format("SELECT * FROM Families WHERE ParentId='{0}' AND Limit='{1}'", parent.Guid.ToString(), 1);
                }
                else
                {
                    commondString = string.Format("SELECT * FROM Families WHERE ParentId='{0}' AND [Check]='{1}'", parent.Guid.ToString(), 1);
                }
                DataTable dt = this.database.ExecQuery(commondString);
                return ToFamilys(dt);
            }
        }
        /// <summary>
        /// DataTable族类表转换成族模型列表
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private List<DbFamily> ToFamilys(DataTable dt)
        {
            // Always returns a list, which is empty for a null or empty table, so callers need no
            // null check.
            List<DbFamily> fils = new List<DbFamily>();
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // A row with a NULL image gives a null image.
                    System.Byte[] imgBytes = dt.Rows[i]["Image"] as System.Byte[];
                    // The MemoryStream is left open on purpose: GDI+ needs a Bitmap's source
                    // stream to stay readable for the Bitmap's lifetime.
                    Image img = imgBytes == null ? null : new Bitmap(new MemoryStream(imgBytes));
                    // Name is trimmed, but KeyName and the tags below are not. A Guid column that
                    // does not parse throws FormatException and stops the whole conversion.
                    DbFamily family = new DbFamily(dt.Rows[i]["Name"].ToString().Trim(), img, new Guid( dt.Rows[i]["Guid"].ToString()));
                    // Convert.ToBoolean on a string accepts only True or False text, which is what
                    // a bit column's ToString gives.
                    family.Limit = Convert.ToBoolean(dt.Rows[i]["Limit"].ToString());
                    family.Version = dt.Rows[i]["Version"].ToString().Trim();
                    // The date goes through its string form, so Convert.ToDateTime parses it with
                    // the current culture.
                    family.SetDate(Convert.ToDateTime(dt.Rows[i]["Date"].ToString()));
                    family.Description = dt.Rows[i]["Description"].ToString().Trim();
                    family.SetParentId(new Guid (dt.Rows[i]["ParentId"].ToString()));
                    family.SetDatabase(this.database);
                    family.KeyName = dt.Rows[i]["KeyName"].ToString();
                    // A NULL column gives DBNull, whose ToString is empty, so NULL EID values
                    // leave Eid1 and Eid2 at whatever DbFamily starts with.
                    if(dt.Rows[i]["EID1"].ToString() != "")
                    family.ExData.Eid1 = Convert.ToInt32((dt.Rows[i]["EID1"].ToString()));
                    if (dt.Rows[i]["EID2"].ToString() != "")
                    family.ExData.Eid2 = Convert.ToInt32( dt.Rows[i]["EID2"].ToString());
                    family.ExData.Tag1 = dt.Rows[i]["TAG1"].ToString();
                    family.ExData.Tag2 = dt.Rows[i]["TAG2"].ToString();
                    // A direct cast, so a NULL Check column throws InvalidCastException.
                    family.Check = (bool)dt.Rows[i]["Check"];
                    // A NULL Count gives an empty string, and Convert.ToInt32 of an empty string
                    // throws FormatException.
                    family.Count = Convert.ToInt32(dt.Rows[i]["Count"].ToString());
                    fils.Add(family);
                }
            }
            return fils;
        }
        /// <summary>
        /// 获取所有族
        /// </summary>
        /// <returns></returns>
        public List<DbFamily> GetAll()
        {
            string commondString = string.Format("SELECT * FROM Families");
            DataTable dt = this.database.ExecQuery(commondString);
            return ToFamilys(dt);
        }
        /// <summary>
        /// 删除族
        /// </summary>
        /// <param name="family"></param>
        /// <returns></returns>
        public bool Remove(DbFamily family)
        {
            // One transaction covers the row delete and every related table, so any failing step
            // rolls all of them back.
            DbTransaction trans = this.database.StartTransaction();
            try
            {
                // The Families row is deleted first, then file, image, parameter and type data are
                // removed, each through the same transaction.
                this.database.ExecuteCommand("DELETE FROM Families WHERE Guid='" + family.Guid.ToString() + "'", trans);
                this.database.FamilyFileTable.Remove(family, trans);
                this.database.FamilyImgTable.Remove(family, trans);
                this.database.FamilyParamTable.Remove(family, trans);
                this.database.TypeTable.Drop(family, trans);
                trans.Commit();
                return true;
            }
            catch (Exception ex)
            {
                trans.Rollback();
                // The error is shown to the user and reported as false instead of being thrown.
                MessageBox.Show(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 通过族构件查找族文件
        /// </summary>
        /// <param name="family"></param>
        /// <returns></returns>
        public FileInfo GetFamilyFile(DbFamily family)
        {
            // These steps keep the assembly's folder including the last backslash; for example,
            // C:\x\a.dll becomes C:\x\.
            string fileStr = Assembly.GetExecutingAssembly().Location;
            int pos = fileStr.LastIndexOf("\\");
            fileStr = fileStr.Substring(0, pos + 1);
            FileInfo info = null;
            // Rows in FF are keyed by ParentId equal to the family's Guid. Only the first row is
            // used: column 1 holds the file bytes and column 0 gives the file name. The file is
            // written under temp with an .rfa extension, and the method returns null when no row
            // exists.
            DataTable dt = this.database.ExecQuery("SELECT * FROM FF WHERE ParentId='" + family.Guid.ToString() + "'");
            if (dt != null && dt.Rows.Count > 0)
            {
                byte[] bytes = (byte[])dt.Rows[0][1];
                string path = fileStr + "temp\\" + dt.Rows[0][0].ToString() + ".rfa";
                Assist.FileUtil.WriteFile(bytes, path);
                info = new FileInfo(path);
            }
            return info;
        }
        /// <summary>
        /// 搜索族并返回族列表
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public List<DbFamily> SearchFamily(List<string> keys)
        {
            // keys must contain at least one item, or keys[0] throws. With keys ["a","b"] the
            // clause becomes: name like '%a%' or name like '%b%' or name like '%%'. The last
            // pattern matches every name, so more than one key returns all rows.
            string condition = "where name like '%" + EscapeSql(keys[0]);

            for (int i = 1; i < keys.Count; i++)
            {
                condition = condition + "%' or name like '%" + EscapeSql(keys[i]) + "%' or name like '%";
            }
            condition += "%'";
            List<DbFamily> result = new List<DbFamily>();
            // Any query or conversion exception is swallowed, and the caller gets an empty list.
            try
            {
                string d = "SELECT * FROM Families " + condition;
                DataTable dt = this.database.ExecQuery(d);
                return ToFamilys(dt);
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="checkType"></param>
        /// <returns></returns>
        public List<DbFamily> this[Parent parent, int start, int end,CheckType checkType]
        {
            get
            {
                string commondString = "";
                if (checkType == CheckType.All)
                {
                    // The ID bounds are inclusive: start 1 and end 20 give rows whose ID is 1
                    // through 20 under this parent. That can be fewer than 20 rows when IDs have
                    // gaps or belong to other parents.
                    commondString = string.Format("SELECT * FROM Families WHERE ParentID='{0}' AND ID>='{1}' AND ID<='{2}'", parent.Guid.ToString(), start, end);
                }
                else if (checkType == CheckType.Checked)
                {
                    commondString = string.Format("SELECT * FROM Families WHERE ParentID='{0}' AND Limit='{1}' AND ID>='{2}' AND ID<='{3}'", parent.Guid.ToString(), 1, start, end);
                }
                else
                {
                    commondString = string.Format("SELECT * FROM Families WHERE ParentID='{0}' AND [Check]='{1}' AND ID>='{2}' AND ID<='{3}'", parent.Guid.ToString(), 1, start, end);
                }
                DataTable dt = this.database.ExecQuery(commondString);
                return ToFamilys(dt);
            }
        }

        /// <summary>
        /// 搜索族
        /// </summary>
        /// <param name="familyName"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public List<DbFamily> SearchFamily(string familyName, int start,int end)
        {
            List<DbFamily> rt = new List<DbFamily>();
            try
            {
                // A substring match on Name in ascending ID order; an exception gives an empty
                // list.
                DataTable results = this.database.ExecQuery("SELECT * FROM Families WHERE Name LIKE " + "'%" + EscapeSql(familyName) + "%'" + " ORDER BY ID ASC");
                return ToFamilys(results);
            }
            catch
            {
            }
            return rt;
        }
        /// <summary>
        /// 搜索族
        /// </summary>
        /// <param name="familyName"></param>
        /// <returns></returns>
        public List<DbFamily> SearchFamily(string familyName)
        {
            List<DbFamily> rt = new List<DbFamily>();
            try
            {
                // Same query as the overload above; on an exception rt stays empty.
                DataTable results = this.database.ExecQuery("SELECT * FROM Families WHERE Name LIKE " + "'%" + EscapeSql(familyName) + "%'" + " ORDER BY ID ASC");
                rt=ToFamilys(results);
            }
            catch
            {
            }
            return rt;
        }
        /// <summary>
        /// 通过名字搜索族数量
        /// </summary>
        /// <param name="familyName"></param>
        /// <returns></returns>        
        public int SearchFamilyCount(string familyName)
        {
            int count = 0;
            try
            {
                // Counts by loading every matching row; the result is 0 when the query fails or
                // returns null.
                DataTable results = this.database.ExecQuery("SELECT * FROM Families WHERE Name LIKE " + "'%" + EscapeSql(familyName) + "%'" + " ORDER BY ID ASC");
                if (results != null)
                    count = results.Rows.Count;
            }
            catch
            {
            }

            return count;
        }

        /// <summary>
        /// 按日期搜索族
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public List<DbFamily> SearchFamily(DateTime startTime, DateTime endTime, int start, int end)
        {
            List<DbFamily> rt = new List<DbFamily>();
            try
            {
                // Both bounds are inclusive to the second, so an endTime at 00:00:00 leaves out
                // later times on that same day. An exception gives an empty list.
                DataTable results = this.database.ExecQuery(string.Format("SELECT * FROM Families WHERE Date>='{0}' AND Date<='{1}' ORDER BY ID ASC", startTime.ToString("yyyy-MM-dd HH:mm:ss"), endTime.ToString("yyyy-MM-dd HH:mm:ss")));
                rt = ToFamilys(results);
            }
            catch
            {
            }
            return rt;
        }
        /// <summary>
        /// 按日期搜索族
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public List<DbFamily> SearchFamily(DateTime startTime, DateTime endTime)
        {
            List<DbFamily> rt = new List<DbFamily>();
            try
            {
                // Same range and order as the overload above.
                DataTable results = this.database.ExecQuery(string.Format("SELECT * FROM Families WHERE Date>='{0}' AND Date<='{1}' ORDER BY ID ASC", startTime.ToString("yyyy-MM-dd HH:mm:ss"), endTime.ToString("yyyy-MM-dd HH:mm:ss")));
                rt = ToFamilys(results);
            }
            catch
            {
            }
            return rt;
        }
        /// <summary>
        /// 按日期搜索族数量
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>        
        public int SearchFamilyCount(DateTime startTime, DateTime endTime)
        {
            int count = 0;
            try
            {
                // Uses the same inclusive bounds and format as the date searches, so the count
                // matches the number of rows they return.
                DataTable results = this.database.ExecQuery("SELECT * FROM Families WHERE Date>='" + startTime.ToString("yyyy-MM-dd HH:mm:ss") + "' AND Date<='" + endTime.ToString("yyyy-MM-dd HH:mm:ss") + "' ORDER BY ID ASC");
                if (results != null)
                    count = results.Rows.Count;
            }
            catch
            {
            }
            return count;
        }              
    }

}
