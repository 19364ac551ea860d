/*
 * Supplies the MySQL specifics to the ConfigurationPacker base. The constructor stores the
 * database location and credentials in fields and registers the MySQL driver, dialect and keyword
 * settings. The overrides then build the connection string from those stored values and return the
 * matching dialect object.
 */
using System;

namespace ZalreNor.SqlUtility.ORMSuit
{
    public class MysqlConfigurationPacker : ConfigurationPacker
    {
        /// <summary>
        ///数据库名
        /// </summary>
        string m_strDbName = null;

        /// <summary>
        /// 数据库ip  
        /// </summary>
        string m_strDbIP = null;

        /// <summary>
        /// 数据库端口
        /// </summary>
        string m_strDbPort = null;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MysqlConfigurationPacker(string inputDbName, string inputDbIP,
            string inputUserName, string inputPassWord = null, string inputPort = "3306")
        {
            // The port is 3306 unless the caller passes another value.
            this.m_strDbName = inputDbName;
            this.m_strDbIP = inputDbIP;
            this.m_strDbPort = inputPort;

            // Credentials go into inherited fields that MakeConnectionString reads back.
            this.m_usePassWord = inputPassWord;
            this.m_useRootName = inputUserName;

            this.m_strUseDirverFileName = "MySqlData.dll";

            this.m_dicUseProperties.Add("connection.driver_class", "NHibernate.Driver.MySqlDataDriver");
            this.m_dicUseProperties.Add("dialect", "NHibernate.Dialect.MySQLDialect");
            // A value of none turns off NHibernate's automatic handling of reserved keywords when
            // building SQL.
            this.m_dicUseProperties.Add("hbm2ddl.keywords", "none");
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override string MakeConnectionString()
        {
            string strConnection = System.String.Empty;
            // With both user and password set, db1, host h1, user app, password pw and the default
            // port give "Database=db1; Data Source=h1; User Id=app; Password=pw; port=3306; ", and
            // the port is appended even when blank.
            if (!System.String.IsNullOrWhiteSpace(m_usePassWord) && !string.IsNullOrWhiteSpace(m_useRootName))
            {
                strConnection =
                    "Database="
                   + m_strDbName + "; "
                   + "Data Source="
                   + m_strDbIP + "; "
                   + "User Id="
                   + m_useRootName + "; "
                   + "Password="
                   + m_usePassWord + "; "
                   + "port="
                   + m_strDbPort + "; ";

            }
            else if (!String.IsNullOrWhiteSpace(m_useRootName) && string.IsNullOrWhiteSpace(m_usePassWord))
            {
                // Without a password, the Password key is left out and the port is added only when
                // it is not blank.
                strConnection =
                    "Database="
                    + m_strDbName + "; "
                    + "Data Source="
                    + m_strDbIP + "; "
                    + "User Id="
                    + m_useRootName;
                if (!string.IsNullOrWhiteSpace(m_strDbPort))
                {
                    strConnection += "; " + "port=" + m_strDbPort + "; ";
                }
            }
            // When the user name is blank, neither branch runs and an empty string is returned.
            return strConnection;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override NHibernate.Dialect.Dialect CreateDialect()
        {
            // Matches the dialect property registered in the constructor.
            return new NHibernate.Dialect.MySQLDialect();
        }

    }
}
