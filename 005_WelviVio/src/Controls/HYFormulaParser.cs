/*
 * Creating any instance makes sure one shared, empty string-to-string dictionary exists; later
 * instances keep the existing one.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace WelviVio.Controls
{
    public class HYFormulaParser
    {

        private static Dictionary<string, string> list;
        private void StringDevideInit()
        {
            if (list != null)
                return;
            list = new Dictionary<string, string>();
        }
        
        public HYFormulaParser()
        {
            StringDevideInit();
        }
    }
}
