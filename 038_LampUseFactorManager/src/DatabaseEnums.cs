/*
 * Four enums with explicit integer values name database engines, database kinds, an up/down
 * direction and edit actions.
 */
namespace LampUseFactorManager
{
    public enum DBType
    {
        SQLITE = 0,
        SQLSERVER = 1,
    }
    public enum DatabaseType
    {
        Local = 0,
        User = 1,
        Server = 2,
        LocalProject = 3,
        Company = 4,
    }
    public enum DatabaseUPDown
    {
        up = 0,
        down = 1,
    }
    public enum EditType
    {
        /// <summary>
        /// Being zero, None is the default value of any EditType that has not been assigned.
        /// </summary>
        None = 0,
        Add = 1,
        Edit = 2,
        Remove = 3,
    }
}
