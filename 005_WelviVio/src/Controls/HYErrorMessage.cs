/*
 * Collects error text into one string and shows it through BelbeTec as an information, warning or
 * error box, picked by a type string.
 */
using System;
using System.Linq;

namespace WelviVio.Controls
{
    /// <summary>
    /// 错误信息对象
    /// </summary>
    public class HYErrorMessage
    {
        private string mErrorMsg;

        /// <summary>
        /// 构造函数
        /// </summary>
        public HYErrorMessage()
        {
            mErrorMsg = "";
        }


        /// <summary>
        /// 构造函数
        /// </summary>
        public HYErrorMessage(string msg)
        {
            mErrorMsg = "";
            mErrorMsg = msg;
        }

        /// <summary>
        /// 添加错误信息到当前信息列表
        /// </summary>
        /// <param name="msg">消息文本</param>
        public string AddMessage(string msg)
        {
            // Messages are joined with CRLF and skipped if already present as a substring. For
            // example, adding "a" then "b" gives "a\r\nb", and adding "a" again leaves it
            // unchanged.
            if ("" != mErrorMsg && !mErrorMsg.Contains(msg))
                mErrorMsg += "\r\n" + msg;
            else if (mErrorMsg == "")
                mErrorMsg = msg;

            return mErrorMsg;
        }

        /// <param name="messageType">information warning error</param>
        public void ShowMessage(string messageType = "information")
        {
            // Matching is case-sensitive, so "Error" or any unknown string falls to the default
            // and shows an information box.
            switch (messageType)
            {
                case "information":
                    BelbeTec.Information(mErrorMsg);
                    break;
                case "error":
                    BelbeTec.Error(mErrorMsg);
                    break;
                case "warning":
                    BelbeTec.Warning(mErrorMsg);
                    break;
                default:
                    BelbeTec.Information(mErrorMsg);
                    break;
            }
        }

        /// <summary>
        /// Same type mapping as the instance method, but it shows the given text without storing
        /// it. The Warning box's OK/Cancel result is not passed back to the caller.
        /// </summary>
        public static void ShowMessage(string msg, string messageType = "information")
        {
            switch (messageType)
            {
                case "information":
                    BelbeTec.Information(msg);
                    break;
                case "error":
                    BelbeTec.Error(msg);
                    break;
                case "warning":
                    BelbeTec.Warning(msg);
                    break;
                default:
                    BelbeTec.Information(msg);
                    break;
            }
        }
    }
}
