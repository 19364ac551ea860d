/*
 * Holds one command's name, shortcut key string and load path.
 */
namespace WelviVio.Plumbing
{
    public class Shortcuts
    {
        public string CommandName;//命令名称
        public string Shortcut;//快捷命令
        public string Paths;//程序加载路径
    }
}
