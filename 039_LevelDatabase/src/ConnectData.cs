/*
 * Holds server, user and password strings; the constructor stores sn as Password and server as IP.
 */
using System.Runtime.CompilerServices;

namespace LevelDatabase
{
	public class ConnectData
	{
		public string UserName;

		public string Password;

		public string IP;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ConnectData(string server, string user, string sn)
		{
			UserName = user;
			Password = sn;
			IP = server;
		}
	}
}
