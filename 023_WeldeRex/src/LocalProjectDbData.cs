/*
 * Describes a local project database given by its path and tagged with the LocalProject database
 * type.
 */
using LampUseFactorManager;

namespace WeldeRex
{
    public class LocalProjectDbData : DbData
    {
        string _databasePath;

        public string DatabasePath { get => _databasePath; }

        public LocalProjectDbData(string dbPath)
        {
            this._databasePath = dbPath;
            this.type = DatabaseType.LocalProject;
        }
    }
}
