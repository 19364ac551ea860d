/*
 * Declares an empty utility class that has only a parameterless constructor.
 */
using System.Windows.Forms;

namespace Welvivio.UsrBase
{
    public class Utils
    {
        public Utils()
        {

        }
    }
}
