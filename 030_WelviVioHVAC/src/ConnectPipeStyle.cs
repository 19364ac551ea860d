namespace WelviVio.HVAC
{
	/// <summary>
	/// Explicit values fix each style's integer, so stored or cast numbers keep meaning.
	/// </summary>
	public enum ConnectPipeStyle
	{
		Elbow = 0x0,
		Tee = 0x1,
		Cross = 0x2,
		Reduce = 0x3,
		Back = 0x4,
		/// <summary>
		/// The names the join commands read the same styles under: 弯管 elbow, 三通 tee, 四通 cross,
		/// 变径 and Transition reducer, 驳接 and Adapter butt joint (Back).
		/// </summary>
		弯管 = Elbow,
		三通 = Tee,
		四通 = Cross,
		变径 = Reduce,
		Transition = Reduce,
		驳接 = Back,
		Adapter = Back,
		/// <summary>
		/// The connection styles 040's ConnPipeFrom offers (arrow tee, C tee 120°, C connection, offset
		/// elbow, tee 120°).
		/// </summary>
		Straight = 0x5,
		CChanSan120 = 0x6,
		CHLei120 = 0x7,
		Reducing = 0x8,
		Three120 = 0x9
	}
}
