/*
 * Reads and writes per-user settings in Config.xml under the user data folder, seeding it from the
 * default copy in the data folder on first use. Values are addressed by a parent element and a
 * child element under the document's second top-level node, and each write is saved to disk at
 * once.
 */
using System;
using System.Xml;
using WelviVio.LIB;
using System.IO;

namespace WelviVio.DataModel
{
    /// <summary>
    /// 全局用户设置
    /// </summary>
    public class UserSetting
    {
        private XmlDocument _doc;
        private string _xmlPath;
        /// <summary>
        /// The second top-level node, which is the root element when the file starts with an XML
        /// declaration. It stays null if construction failed, and then GetValue returns an empty
        /// string and WriteValue does nothing.
        /// </summary>
        private XmlNode _xn;

        public UserSetting()
        {
            try
            {
                _xmlPath = Path.Combine(Product.UserDataLocation, "Config.xml");
                // An existing user copy is never overwritten, so user edits survive. A failure
                // here, such as a missing default file, is swallowed and leaves the instance
                // unloaded.
                if (!File.Exists(_xmlPath))         //将原始文件拷贝到当前文件夹
                {
                    if (!Directory.Exists(Product.UserDataLocation))
                    {
                        Directory.CreateDirectory(Product.UserDataLocation);
                    }
                    string sourceFile = Path.Combine(Product.DataLocation, "Config.xml");
                    File.Copy(sourceFile, _xmlPath);
                }
                _doc = new XmlDocument();
                _doc.Load(_xmlPath);
                _xn = _doc.FirstChild.NextSibling;
            }
            catch
            {

            }
        }

        /// <summary>
        /// 读取Xml文件中的数据
        /// </summary>
        /// <param name="parentNode">父节点</param>
        /// <param name="subNode">子节点</param>
        /// <returns>返回内容信息</returns>
        public string GetValue(string parentNode, string subNode)
        {
            try
            {
                // A missing parent or child node makes SelectSingleNode return null, and the catch
                // then returns an empty string, the same as a stored empty value.
                return _xn.SelectSingleNode(parentNode).SelectSingleNode(subNode).InnerText;
            }
            catch (Exception)
            {
                
                return "";
            }
        }

        /// <summary>
        /// 写Xml文件
        /// </summary>
        /// <param name="parentNode">父节点</param>
        /// <param name="subNode">子节点</param>
        /// <param name="text">写入文本信息</param>
        public void WriteValue(string parentNode, string subNode, string text)
        {
            try
            {
                XmlNode xNode1 = _xn.SelectSingleNode(parentNode);

                // Missing parent and child elements are created, so a first write to new names
                // adds them under _xn.
                if (xNode1 == null)
                {
                    xNode1 = _doc.CreateElement(parentNode);
                    _xn.AppendChild(xNode1);
                }

                XmlNode xNode2 = xNode1.SelectSingleNode(subNode);

                if (xNode2 != null)
                {
                    xNode2.InnerText = text;
                }
                else
                {
                    XmlNode xNodeNew = _doc.CreateElement(subNode);
                    xNodeNew.InnerText = text;
                    xNode1.AppendChild(xNodeNew);
                }
                _doc.Save(_xmlPath);
            }
            catch (Exception)
            {

            }
        }

        public void ReloadFile()
        {
            try
            {
                // Re-reads the file from disk so that changes written there by other instances
                // show up; writes are already saved, so no pending edit is lost.
                _doc.Load(_xmlPath);
                _xn = _doc.FirstChild.NextSibling;
            }
            catch (Exception)
            {
            }
        }
    }
}
