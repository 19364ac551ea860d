/*
 * Holds the settings for breaking a pipe: an integer break mode and two gap widths, one used for a
 * single-point break and one for a multi-point break, both stored as text.
 */
namespace WelviVio.LIB
{
    //断管参数
    public class BreakPipePara
    {
        //打断方式
        private int _breakType;

        //单点打断时断口宽度
        private string _onePtBreakGap;

        //多点打断时断口宽度
        private string _morePtBreakGap;

        //打断方式
        public int BreakType
        {
            get { return _breakType; }
            set { _breakType = value; }
        }

        //单点打断时断口宽度
        public string OnePtBreakGap
        {
            get { return _onePtBreakGap; }
            set { _onePtBreakGap = value; }
        }

        //多点打断时断口宽度
        public string MorePtBreakGap
        {
            get { return _morePtBreakGap; }
            set { _morePtBreakGap = value; }
        }

        public BreakPipePara()
        {
            // Each new instance starts with break mode 0 and both gap widths set to the text "0",
            // so neither gap starts null.
            BreakType = 0;
            OnePtBreakGap = "0";
            MorePtBreakGap = "0";
        }
    }
}
