/*
 * Declares raw SQL access: commands return an int, and queries return a DataTable.
 */
using System.Data;
using System.Windows.Forms;

namespace LevelDatabase
{
    /// <summary>
    /// 数据库
    /// </summary>
    public interface IDatabase
    {
        int ExecuteCommand(string commandStr);

        DataTable ExecQuery(string sqlStr);
    }
}
