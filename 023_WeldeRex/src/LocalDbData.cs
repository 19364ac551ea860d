/*
 * Describes a local database given by its path and tagged with the Local database type.
 */
using LampUseFactorManager;

namespace WeldeRex
{
    public class LocalDbData : DbData
    {
        string _databasePath;

        public string DatabasePath { get => _databasePath; }

        public LocalDbData(string dbPath)
        {
            this._databasePath = dbPath;
            this.type = DatabaseType.Local;
        }
    }
}
