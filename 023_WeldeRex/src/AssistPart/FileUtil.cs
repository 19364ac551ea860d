using System.IO;

namespace Assist
{
    /// <summary>
    /// Whole-file reads and writes for the family library's stored files and images.
    /// </summary>
    public static class FileUtil
    {
        /// <summary>The file's bytes.</summary>
        public static byte[] ReadFile(string fileName)
        {
            return File.ReadAllBytes(fileName);
        }

        /// <summary>Writes the bytes to the file, making its folder first; an existing file is replaced.</summary>
        public static void WriteFile(byte[] data, string fileName)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(fileName));
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllBytes(fileName, data);
        }
    }

    public static partial class AssistFunc
    {
        /// <summary>Millimetres to feet (Revit's internal length), as WelviVio.LIB.NumbericTools does it.</summary>
        public static double mmToFeet(this double mm)
        {
            return WelviVio.LIB.NumbericTools.mmToFeet(mm);
        }
    }
}
