namespace WeldeRex
{
	/// <summary>
	/// Holds the server, user name and password used to build a connection; the constructor takes
	/// them as server, user, sn and stores them in a different order.
	/// </summary>
	public class ConnectData
	{
		/// <summary>
		/// 构造函数，创建一个填充服务器IP，用户名，密码的链接类
		/// </summary>
		/// <param name="server">服务器IP</param>
		/// <param name="user">用户名</param>
		/// <param name="sn">密码</param>
		public ConnectData(string server, string user, string sn)
		{
			UserName = user;
			Password = sn;
			IP = server;
		}
		/// <summary>
		/// 用户名
		/// </summary>
		public  string UserName;
		/// <summary>
		/// 密码
		/// </summary>
		public  string Password;
		/// <summary>
		/// 服务器IP
		/// </summary>
		public  string IP;
	}
}
