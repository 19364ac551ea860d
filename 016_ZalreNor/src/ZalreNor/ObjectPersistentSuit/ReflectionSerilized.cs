using System.IO;

namespace ZalreNor.ObjectPersistentSuit
{
    /// <summary>
    /// 程序集文件过滤
    /// </summary>
    /// <param name="inputFile"></param>
    /// <returns></returns>
    public delegate bool AssemblyFileFilterDelegate(FileInfo inputFile);
}
