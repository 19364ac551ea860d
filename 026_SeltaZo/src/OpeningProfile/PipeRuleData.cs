/*
 * Holds strDN, strD and strT strings, each starting empty rather than null.
 */
namespace SeltaZo.OpeningProfile
{
	public class PipeRuleData
	{
		public string strDN;

		public string strD;

		public string strT;

		public PipeRuleData()
		{
			strDN = string.Empty;
			strD = string.Empty;
			strT = string.Empty;
		}
	}
}
