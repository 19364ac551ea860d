/*
 * Sets up the ConfigurationPacker base for a SQLite database file. The constructor records the
 * file path, an optional password, the driver assembly name and two NHibernate properties. The
 * overrides then supply the connection string and a SQLiteDialect.
 */
namespace ZalreNor.SqlUtility.ORMSuit
{
    using NHibernate.Dialect;
    using System;
    using System.Runtime.CompilerServices;

    public class SqlliteConfigurationPacker : ConfigurationPacker
    {
        private string m_strDBFileFullName;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlliteConfigurationPacker(string inputDbFileFullName, string inputPassWord = null)
        {
            this.m_strDBFileFullName = inputDbFileFullName;
            base.m_usePassWord = inputPassWord;
            base.m_strUseDirverFileName = "System.Data.SQLite";
            base.m_dicUseProperties.Add("connection.driver_class", "NHibernate.Driver.SQLite20Driver");
            base.m_dicUseProperties.Add("connection.connection_string_name", "SyderoConnection");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override string MakeConnectionString()
        {
            string str = string.Empty;
            // A null, empty or whitespace password is treated as none. For example, "data.db" with
            // no password gives "Data Source=data.db;Version=3", and with password "pw" gives
            // "Data Source=data.db;Version=3;Password=pw".
            if (string.IsNullOrWhiteSpace(base.m_usePassWord))
            {
                return ("Data Source=" + this.m_strDBFileFullName + ";Version=3");
            }
            return ("Data Source=" + this.m_strDBFileFullName + ";Version=3;Password=" + base.m_usePassWord);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override Dialect CreateDialect()
        {
            return new SQLiteDialect();
        }
    }
}
