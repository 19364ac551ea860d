/*
 * Keeps an in-memory debug log as numbered, time-stamped records, each framed by dash lines, and
 * writes it to a file on request. Instances come from GetLogManger: either a shared one held in a
 * static field or a new independent one. The record counter and the text buffer belong to each
 * instance.
 */
using System;
using System.Text;
using System.IO;
namespace ZalreNor.LogSuite
{
    /// <summary>
    /// 超简单的Log系统（调试专用）！！！
    /// </summary>
    public class LogManger
    {
        /// <summary>
        /// 记录的内容
        /// </summary>
        StringBuilder Tlog;

        /// <summary>
        /// Created on the first shared request and reused by every later one.
        /// </summary>
        static LogManger _MusingLogMangerInstance;

        /// <summary>
        /// Sequence number shown in each record. It starts at 0, rises by one per record and is
        /// reset by Clear.
        /// </summary>
        int nLocTag;

        private LogManger()
        {
            Tlog = new StringBuilder();
            // The constructor logs its own start, so every new instance begins with record 0, and
            // a first shared request adds the "used" record as number 1.
            AddOneString(this.GetType().ToString() + " initialized.");
        }

        /// <summary>
        /// 获取自身对象(是否使用单例模式)
        /// </summary>
        /// <param name="ifUseSingeTag">True：使用单例</param>
        /// <returns></returns>
        public static LogManger GetLogManger(bool ifUseSingeTag = true)
        {
            LogManger res = null;
            if (!ifUseSingeTag)
            {
                res = new LogManger();
            }
            else
            {
                if (_MusingLogMangerInstance == null)
                    _MusingLogMangerInstance = new LogManger();
                res = _MusingLogMangerInstance;
                // Every shared request appends a "used" record, so the counter also grows with
                // each lookup.
                res.AddOneString(res.GetType().ToString() + " is used.");
            }
            return res;
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            Tlog.Clear();
            nLocTag = 0;
        }

        /// <summary>
        /// 增加一个单独的字符串
        /// </summary>
        /// <param name="input"></param>
        public void AddOneString(string input)
        {
            if (input == null)
            {
                input = string.Empty;
            }
            // The dash line built below has exactly as many characters as this text, so it frames
            // the record evenly above and below. For example, a 40-character record gets 40 dashes
            // on each side.
            string dstTexx = string.Format("Record --> ({0}) {1}  -->  {2} ", nLocTag, DateTime.Now.ToString(), input);

            string sTemp = string.Empty;
            for (int i = 0; i < dstTexx.Length; i++)
            {
                sTemp += "-";
            }

            try
            {
                Tlog.AppendLine(sTemp);
                Tlog.AppendLine(dstTexx);
                Tlog.AppendLine(sTemp);
            }
            catch (Exception)
            {
            }
            nLocTag++;
        }

        /// <summary>
        /// 输出log
        /// </summary>
        /// <param name="fullPath">输出地址</param>
        /// <param name="ifAppend">是否继续追加</param>
        /// <returns></returns>
        public bool OutPutLog(string fullPath, bool ifAppend = true)
        {
            try
            {
                // An existing file is appended to, or deleted and rewritten when ifAppend is
                // false, and a missing file is created. Any IO error makes the method return
                // false.
                if (File.Exists(fullPath))
                {
                    if (ifAppend)
                    {
                        _doWrite(fullPath, true);
                    }
                    else
                    {
                        File.Delete(fullPath);
                        _doWrite(fullPath, false);
                    }
                }
                else
                {
                    _doWrite(fullPath, false);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 日志写入
        /// </summary>
        /// <param name="fullpath"></param>
        /// <param name="ifAppend"></param>
        private void _doWrite(string fullpath, bool ifAppend)
        {
            // This marker is added before writing, so it appears in the file itself. The buffer is
            // not cleared afterwards, so a later append-mode output writes all earlier records
            // again unless Clear is called.
            AddOneString("Write Log File !!");

            using (StreamWriter sw = new StreamWriter(fullpath, ifAppend))
            {
                sw.WriteLine(Tlog); //写入字符串
            }
        }
    }
}
