/*
 * Appends timestamped, tagged text lines to a per-day log file, opening and closing the file on
 * every call. The static constructor fixes the folder and file name once. Info, Warning and Error
 * format each message with their tag and pass the lines to WriteLog, which writes nothing while
 * Enabled is false. Element and XYZ turn a Revit element or point into one Info line, or into a
 * Warning when given null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using Autodesk.Revit.DB;
using WelviVio.LIB;
using WelviVio.Revit;
using RevitAPIPro.Collections;

namespace System
{
    /// <summary>
    /// 调试输出类
    /// </summary>
    public static class Log
    {
        /// <summary>
        ///  工作目录
        /// </summary>
        private static readonly string _path;

        /// <summary>
        /// 事件日志文件
        /// </summary>
        private static readonly string _fileName;

        /// <summary>
        /// 是否输出调试信息
        /// </summary>
        private static bool _enabled;
        public static bool Enabled { get => _enabled; set => _enabled = value; }
        static Log()
        {
            // An empty WorkingLocation falls back to a folder under the user's temp directory.
            _path = string.IsNullOrEmpty(Product.WorkingLocation)
                ? Environment.ExpandEnvironmentVariables(@"%temp%\welvivio\revit\log\")
                : Product.WorkingLocation;
            // The name is the executing assembly's file name plus the date in yyyy-MM-dd; since it
            // is computed once, a session running past midnight keeps writing to the first day's
            // file.
            _fileName = Path.Combine(_path, string.Format("{0}_{1}.log",
               Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location),
               DateTime.Now.ToString(@"yyyy-MM-dd")));

            // Creates the folder up front so later file writes don't fail on a missing directory;
            // logging starts enabled.
            Directory.CreateDirectory(Path.GetDirectoryName(_fileName));
            Enabled = true;
        }

        /// <summary>
        /// 输出Revit中元素信息
        /// </summary>
        public static void Element(Element element)
        {
            if (element == null)
            {
                Warning(@"元素为null");
                return;
            }

            Info(string.Format(@"《{0}》【{1}】[{2}]<ID:{3}>",
                element.Name,
                element.GetMark(),
                element.GetType(),
                element.Id.IntegerValue));
        }


        /// <summary>
        /// 输出XYZ坐标
        /// </summary>
        public static void XYZ(XYZ point)
        {
            if (point == null)
            {
                Warning("XYZ点坐标为null");
                return;
            }
            Info(string.Format("【X:{0},Y:{1},Z:{2}】", point.X, point.Y, point.Z));
        }


        /// <summary>
        /// 输出日志
        /// </summary>
        private static void WriteLog(IEnumerable<string> mgs)
        {
            if (!Enabled)
            {
                return;
            }


            // The writer is opened before the lines are checked, so even an empty message list
            // creates the file when it is absent; the null sequence that an empty input produces
            // is skipped by ForEach.
            var logger = File.Exists(_fileName)
                ? File.AppendText(_fileName)
                : File.CreateText(_fileName);

            mgs.ForEach(item => logger.WriteLine(item));

            logger.Close();
        }
        /// <summary>
        /// 格式化输出
        /// </summary>
        private static string GetMsg(string tag, string msg)
        {
            // Produces lines such as 08:15:30 [WARN]:元素为null.
            return string.Format(@"{0} [{1}]:{2}", DateTime.Now.ToString(@"HH:mm:ss"), tag, msg);
        }


        /// <summary>
        /// 日志信息
        /// </summary>
        public static void Info(params string[] msgs)
        {
            Info(msgs.AsEnumerable());
        }
        public static void Info(IEnumerable<string> msgs)
        {
            // The lambda returns a string, so the projecting ForEach overload is chosen; its lazy
            // Select means GetMsg stamps the time as WriteLog writes each line.
            WriteLog(msgs.ForEach(m => GetMsg("INFO", m)));
        }


        /// <summary>
        /// 警告信息
        /// </summary>
        public static void Warning(params string[] msgs)
        {
            Warning(msgs.AsEnumerable());
        }
        public static void Warning(IEnumerable<string> msgs)
        {
            WriteLog(msgs.ForEach(m => GetMsg("WARN", m)));
        }

        /// <summary>
        /// 错误信息
        /// </summary>
        public static void Error(params string[] msgs)
        {
            Error(msgs.AsEnumerable());
        }
        public static void Error(IEnumerable<string> msgs)
        {
            WriteLog(msgs.ForEach(m => GetMsg("ERR", m)));
        }
    }
}
