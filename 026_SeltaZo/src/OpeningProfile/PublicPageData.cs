/*
 * Shared options: profiles compare selPage, parse poleAdd as a number, and treat checkWarm or
 * checkRound equal to 1 as on.
 */
namespace SeltaZo.OpeningProfile
{
	public class PublicPageData
	{
		public string selPage;

		public int checkLevel;

		public string strSelLevel;

		public string combineTolerance;

		public string poleAdd;

		public int checkTrans;

		public string transValue;

		public int checkRound;

		public string roundValue;

		public int checkWarm;

		public string strPoleType;
	}
}
