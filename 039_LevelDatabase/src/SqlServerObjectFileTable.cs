/*
 * Stores and retrieves an object's file bytes in an objectfile table keyed by the object's Guid,
 * using the SqlServerDatabase's connection. Add and Remove join a transaction supplied by the
 * caller, while Replace runs its own. The indexer writes the stored bytes to disk beside the
 * executing assembly and returns a FileInfo for the written file.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;

namespace LevelDatabase
{
    public class SqlServerObjectFileTable : IObjectFileTable
    {
        private SqlServerDatabase db;
        public SqlServerObjectFileTable( SqlServerDatabase db )
        {
            this.db = db;
        }

        public void Update()
        {

        }

        /// <summary>
        /// Reads the whole file into memory before the insert. tr is cast to SqlTransaction, so a
        /// transaction from another provider becomes null and the command runs outside it.
        /// </summary>
        public bool Add( DbObject dbObject, FileInfo fi, DbTransaction tr )
        {
            Byte[] buffer = Assist.ReadFile( fi.FullName );

            try
            {
                using ( SqlCommand cmd = ( this.db.dbCon as SqlConnection ).CreateCommand() )
                {
                    cmd.Transaction = tr as SqlTransaction;

                    cmd.CommandText = $"insert into objectfile (objectid,file) values ('{dbObject.Guid.ToString()}',@dtbf)";
                    SqlParameter parameter = new SqlParameter( "@dtbf", DbType.Binary );
                    parameter.Value = buffer;

                    cmd.Parameters.Add( parameter );
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch ( Exception e )
            {
                throw e;
            }
        }

        /// <summary>
        /// Returns true whenever the delete runs, even if no row matched. Any exception becomes
        /// false instead of propagating, so a caller sharing tr sees only the return value.
        /// </summary>
        public bool Remove( DbObject dbObject, DbTransaction tr )
        {
            try
            {
                this.db.ExecuteCommand( $"delete from objectfile where objectid='{dbObject.Guid.ToString()}'", tr );
                return true;
            }
            catch
            {
                return false;
            }
        }

        public FileInfo this[DbObject dbObject, string exeName]
        {
            get
            {
                // 当前执行的文件的主目录
                var fp = System.Reflection.Assembly.GetExecutingAssembly().Location;
                // Keeps the directory with its trailing backslash, so a location of
                // C:\app\Level.dll becomes C:\app\.
                var index = fp.LastIndexOf( "\\" );
                fp = fp.Substring( 0, index + 1 );

                Byte[] buffer = null;
                FileInfo fi = null;
                // Runs two queries: the file bytes from objectfile, and the folder name from the
                // object row with the same id.
                var dt = this.db.ExecQuery( $"select file from objectfile where objectid='{dbObject.Guid.ToString()}'" );
                var dtName = this.db.ExecQuery( $"select name from object where id='{dbObject.Guid.ToString()}'" );

                // Null or empty results give null.
                if ( dt != null && dtName != null && dt.Rows.Count > 0 && dtName.Rows.Count > 0 )
                {
                    buffer = (Byte[])dt.Rows[0][0];
                    // The path is a subfolder named after the object, with exeName as the file
                    // name, and Assist.WriteFile writes the buffer there.
                    string fileName = fp + "\\" + dtName.Rows[0][0] + "\\" + exeName;
                    Assist.WriteFile( buffer, fileName );
                    fi = new FileInfo( fileName );
                }
                return fi;
            }
        }

        /// <summary>
        /// Overwrites the stored bytes of an existing row. If no row has this object id, the update
        /// changes nothing, yet the transaction is still committed and true is returned.
        /// </summary>
        public bool Replace( DbObject dbObject, FileInfo fi )
        {
            // The transaction is committed on success; on an exception it is rolled back when
            // disposed.
            Byte[] buffer = Assist.ReadFile( fi.FullName );
            DbTransaction tr = this.db.StartTransaction();
            try
            {
                using ( SqlCommand cmd = ( this.db.dbCon as SqlConnection ).CreateCommand() )
                {
                    cmd.Transaction = tr as SqlTransaction;
                    // The interpolation only inserts the literal column name file.
                    cmd.CommandText = $"update objectfile set {"file"}=@creb where objectid='{dbObject.Guid.ToString()}'";
                    SqlParameter parameter = new SqlParameter( "@creb", DbType.Binary );
                    parameter.Value = buffer;

                    cmd.Parameters.Add( parameter );
                    cmd.ExecuteNonQuery();
                }
                tr.Commit();
                return true;
            }
            catch ( Exception e )
            {
                throw e;
            }
            finally
            {
                tr.Dispose();
            }
        }
    }
}
