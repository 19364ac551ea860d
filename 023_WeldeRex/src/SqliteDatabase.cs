/*
 * Opens one SQLite file as a family library and hands out table objects that run their SQL over
 * its single open connection. The constructor loads the SQLite provider assembly from the add-in's
 * folder, builds its connection object by reflection from ConnStr and opens it. Connection stays
 * open until Dispose closes it. Every table property builds a fresh wrapper around this database
 * on each access.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Reflection;

namespace WeldeRex
{
    /// <summary>
    /// A family library held in one SQLite file (such as Architecture2018.db). The SQLite provider
    /// is reached through reflection: the table classes make their parameters from Sqlite.
    /// </summary>
    public class SqliteDatabase : FamilyLibDatabase, IDisposable
    {
        /// <summary>The SQLite provider's assembly, beside the add-in.</summary>
        public static string SqlitePath
        {
            // Resolved next to the executing assembly, so the provider DLL must sit in the same
            // folder.
            get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "System.Data.SQLite.dll"); }
        }
        public static string SQLiteConnection = "System.Data.SQLite.SQLiteConnection";
        public static string SQLiteParameter = "System.Data.SQLite.SQLiteParameter";
        public Assembly Sqlite;

        public override string ConnStr
        {
            // mName is the file path, so a file named Architecture2018.db gives Data
            // Source=Architecture2018.db;.
            get { return "Data Source=" + mName + ";"; }
        }

        public SqliteDatabase(string fileName)
        {
            mName = fileName;
            Sqlite = Assembly.LoadFrom(SqlitePath);
            object cnn = Sqlite.CreateInstance(SQLiteConnection, true, BindingFlags.CreateInstance, null,
                new object[] { this.ConnStr }, null, new object[0]);
            // Open is also invoked by reflection, so a missing or unopenable file surfaces as a
            // TargetInvocationException wrapping the provider's error.
            cnn.GetType().GetMethod("Open").Invoke(cnn, new object[0]);
            this.Connection = cnn as DbConnection;
        }

        public override ISubjectTable SubjectTable
        {
            // The wrappers hold no state beyond this database, so making a new one per access
            // changes nothing in what they read or write.
            get { return new SqliteSubjectTable(this); }
        }
        public override ICategoryTable CategoryTable
        {
            get { return new SqliteCategoryTable(this); }
        }
        public override ICategoryParamTable CategoryParamTable
        {
            get { return new SqliteCategoryParamTable(this); }
        }
        public override IFamilyTable FamilyTable
        {
            get { return new SqliteFamilyTable(this); }
        }
        public override IFamilyParamTable FamilyParamTable
        {
            get { return new SqliteFamilyParamTable(this); }
        }
        public override ITypeTable TypeTable
        {
            get { return new SqliteTypeTable(this); }
        }
        public override IFamilyFileTable FamilyFileTable
        {
            get { return new SqliteFamilyFileTable(this); }
        }
        public override IFamilyImgTable FamilyImgTable
        {
            get { return new SqliteFamilyImgTable(this); }
        }

        /// <summary>Closes the file's connection.</summary>
        public void Dispose()
        {
            Connection.Close();
            Connection.Dispose();
        }
    }
}
