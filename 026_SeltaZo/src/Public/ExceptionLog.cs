/*
 * Writes timestamped messages to a log file in the user data folder through one shared static
 * writer, which the first WriteLog call opens and CloseLogFile releases; a later WriteLog reopens
 * it.
 */
using System;
using System.IO;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using WelviVio.LIB;
using WelviVio.Revit;

namespace SeltaZo.Public
{
    /// <summary>
    /// 日志
    /// </summary>
    public class ExceptionLog
    {
        private static readonly string m_strFilePath;
        private static StreamWriter m_sw;

        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="strMsg">字段</param>
        /// <param name="isAppend">是否追加子段</param>
        public static void WriteLog(string strMsg, bool isAppend)
        {
            // isAppend matters only when the writer is being opened, and later calls reuse the
            // open writer whatever they pass.
            if (m_sw == null)
            {
                m_sw = new StreamWriter(m_strFilePath, isAppend);
            }

            if (m_sw == null)
            {
                return;
            }

            LogMsg(strMsg);
        }

        private static void LogMsg(string tmpStr)
        {
            //写入的字符串
            string strTemp = DateTime.Now.ToString() + "  ";
            strTemp = strTemp + tmpStr + "\r\n";
            // The entry already ends with "\r\n" and WriteLine adds another line break, so entries
            // are separated by a blank line.
            m_sw.WriteLine(strTemp);
        }

        /// <summary>
        /// 关闭日志文件
        /// </summary>
        public static void CloseLogFile()
        {
            if (m_sw != null)
            {
                // Closing flushes buffered text to the file, so entries may stay in the writer's
                // buffer until then.
                m_sw.Close();
                m_sw = null;
            }
        }

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static ExceptionLog()
        {
            m_strFilePath = Product.UserDataLocation + "\\BORP_Log.txt";
            m_sw = null;
        }
    }

    /// <inheritdoc />
    public class Exception1 : Exception
    {
        /// <summary>
        /// The only constructor is private, so the type cannot be created from outside itself.
        /// </summary>
        private Exception1()
        {
        }
    }
}
