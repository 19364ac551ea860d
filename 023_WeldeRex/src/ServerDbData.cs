/*
 * Describes a server database reached by address, user name and password, held in a ConnectData
 * and tagged with the Server type.
 */
using LampUseFactorManager;

namespace WeldeRex
{
    public class ServerDbData : DbData
    {
        ConnectData _connectData;

        public ConnectData ConnectData { get => _connectData; }


        public ServerDbData(string serverIp, string userName, string password)
        {
            _connectData = new ConnectData(serverIp, userName, password);
            this.type = DatabaseType.Server;
        }
    }
}
