/*
 * Reads a whole file into a byte array and writes a byte array out to a file. Reading reports
 * failures in a message box and returns an empty array, while writing reports them only through
 * its false result.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ZalreNor.IO
{
    /// <summary>
    /// 文件工具集
    /// </summary>
    public class FileUtilityMethod
    {
        /// <summary>
        /// 读取文件为字节数组
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static byte[] ReadFile(string fileName)
        {
            FileStream pFileStream = null;
            byte[] pReadByte = new byte[0];
            try
            {
                // FileShare.ReadWrite lets the file be opened even while another process has it
                // open for reading or writing.
                pFileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                BinaryReader r = new BinaryReader(pFileStream);
                r.BaseStream.Seek(0, SeekOrigin.Begin);    //将文件指针设置到文件开头
                pReadByte = r.ReadBytes((int)r.BaseStream.Length);
                return pReadByte;
            }
            catch (Exception ex)
            {
                // On any failure the caller gets a zero-length array, which is the same result as
                // reading an empty file.
                System.Windows.Forms.MessageBox.Show(ex.ToString());
                return pReadByte;
            }
            finally
            {
                // The stream is closed on both the return path and the error path. It is still
                // null if opening the file failed, so the check is needed.
                if (pFileStream != null)
                {
                    pFileStream.Close();
                }
            }
        }
        
        /// <summary>
        /// 字节数组写入文件
        /// </summary>
        /// <param name="pReadByte"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool WriteFile(byte[] pReadByte, string fileName)
        {
            FileStream pFileStream = null;
            try
            {
                // Create truncates an existing file, so writing shorter data over a longer file
                // leaves no old trailing bytes in place.
                pFileStream = new FileStream(fileName, FileMode.Create);
                pFileStream.Write(pReadByte, 0, pReadByte.Length);
            }
            catch
            {
                // Any exception turns into false, including one from a null byte array or a path
                // that cannot be written.
                return false;
            }
            finally
            {
                if (pFileStream != null)
                    pFileStream.Close();
            }
            return true;
        }




    }
}
