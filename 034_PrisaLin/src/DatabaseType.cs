using System.Windows.Forms;

namespace PrisaLin
{
    /// <summary>
    /// Where standard-room data is loaded from; members are per-machine, enterprise-wide and server
    /// databases.
    /// </summary>
    public enum DatabaseType
    {
        /// <summary>
        /// 本地数据库
        /// </summary>
        Local,

        /// <summary>
        /// 企业数据库
        /// </summary>
        User,

        /// <summary>
        /// 服务器数据库
        /// </summary>
        Server,
    }
}
