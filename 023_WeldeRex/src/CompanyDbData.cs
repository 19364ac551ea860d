/*
 * Describes a company database reached by server address, user name and password, held together in
 * a ConnectData and tagged with the Company type.
 */
using LampUseFactorManager;

namespace WeldeRex
{
    public class CompanyDbData : DbData
    {
        ConnectData _connectData;

        public ConnectData ConnectData { get => _connectData; }

        public CompanyDbData(string serverIp, string userName, string password)
        {
            _connectData = new ConnectData(serverIp, userName, password);
            this.type = DatabaseType.Company;
        }
    }
}
