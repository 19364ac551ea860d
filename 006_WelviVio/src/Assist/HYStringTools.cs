namespace Assist
{
    public static class HYStringTools
    {
        /// <summary>
        /// SQL Server 系统数据库名
        /// </summary>
        public static string GetSqlServerSystemDatabase()
        {
            return "master";
        }
    }
}
