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
		Back = 0x4
	}
}
