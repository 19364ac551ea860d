/*
 * Plain public settings fields; a new instance leaves strings null and integers zero.
 */
namespace SeltaZo.OpeningProfile
{
	public class PageData
	{
		public int RuleWay;

		public string strPipeRule;

		public string strLevel;

		public string strCasingRule;

		public int CheckPipe;

		public string DNValue;

		public string PipeValue;

		public string DuctValue;

		public string CableTrayValue;
	}
}
