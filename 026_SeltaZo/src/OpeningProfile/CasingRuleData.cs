/*
 * Holds two strings, strDN and strD, each starting empty.
 */
namespace SeltaZo.OpeningProfile
{
	public class CasingRuleData
	{
		public string strDN;

		public string strD;

		public CasingRuleData()
		{
			strDN = string.Empty;
			strD = string.Empty;
		}
	}
}
