using System;
using System.Runtime.CompilerServices;

namespace hN57rn1PxiwMr6nT1d
{
	/// <summary>
	/// Base for license checkers. Derived classes implement initialization, checking and shutdown,
	/// and this class holds the type, name, status and error text.
	/// </summary>
	abstract class lS36rDSXmZfxdcZhvx
	{
		/// <summary>
		/// 当授权错误时发射
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void asPhJJcgWe()
		{
			// The event is raised with null EventArgs, so handlers must not read e.
			if (fMJ2R47xZq != null)
				fMJ2R47xZq(this,null);
		}
		/// <summary>
		/// 授权服务初始化，请在初始化软件之后调用
		/// </summary>
		public abstract bool fVWySbuEj0();
		/// <summary>
		/// 是否授权成功
		/// </summary>
		public abstract bool vyjyMI0HE9();
		/// <summary>
		/// 退出程序时，请调用本函数
		/// </summary>
		public abstract void MfCyTcDdJh();
		#region 属性
		/// <summary>
		/// 用于定义软件类型,请不要变动本参数
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public uint sYihO35A3g()
		{
			return softwareType;
		}
		/// <summary>
		/// 用于定义软件类型,请不要变动本参数
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void wjvhfN4ixX(uint value)
		{
			// Set this before fVWySbuEj0 runs. The value is stored without any check.
			softwareType = value;
		}
		/// <summary>
		/// 程序名称，不可以为空
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string Te2h1S0PjF()
		{
			return programName;
		}
		/// <summary>
		/// 程序名称，不可以为空
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void HuGht4FbiY(string value)
		{
			// The name must not be empty. No check is made here.
			programName = value;
		}
		/// <summary>
		/// 返回是否授权服务初始化成功,如果返回true，说明可以正常操作软件
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool P8OhzL6DLS()
		{
			// This stays false until a derived class sets Am82uKCW93.
			return Am82uKCW93;
		}
		/// <summary>
		/// 返回错误信息
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string SYF2TgCABb()
		{
			// Null until a derived class assigns hdm2nLJfdQ.
			return hdm2nLJfdQ;
		}
		#endregion
		/// <summary>
		/// 定义软件类型,请不要变动本参数
		/// </summary>
		uint softwareType;
		/// <summary>
		/// 程序名称，不可以为空
		/// </summary>
		string programName;
		/// <summary>
		/// 是否授权服务初始化成功,如果返回true，说明可以正常操作软件
		/// </summary>
		protected bool Am82uKCW93;
		/// <summary>
		/// 返回错误信息
		/// </summary>
		protected string hdm2nLJfdQ;
		/// <summary>
		/// 当授权错误时发射
		/// </summary>
		public EventHandler fMJ2R47xZq;
	}
}
