/*
 * Describes a user database given by its path and tagged with the User database type.
 */
namespace WeldeRex
{
    public class UserDbData : DbData
    {
        string _databasePath;

        public string DatabasePath { get => _databasePath; }

        public UserDbData(string dbPath)
        {
            this._databasePath = dbPath;
            this.type = LampUseFactorManager.DatabaseType.User;
        }
    }
}
