using System.IO;
using System.Reflection;

namespace Assist
{
    /// <summary>
    /// Shared helpers the parts call as Assist.AssistFunc.
    /// </summary>
    public static partial class AssistFunc
    {
        /// <summary>
        /// The install root: the folder above the one holding the add-in assembly (Root\Bin\WelviVio.dll gives Root).
        /// </summary>
        public static string GetAppRootPath()
        {
            string binDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            return Path.GetDirectoryName(binDir);
        }
    }
}
