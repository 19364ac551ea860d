/*
 * Keeps per-user settings in a set.xml file under the user data folder, and seeds that file from a
 * copy in the program's data folder the first time. The constructor resolves the path and loads
 * the document once. Read methods then take values from that loaded document. Write methods
 * instead pass the file path, a parent node name and each child name and text to XMLOperating.
 * Dictionary helpers group fixed setting keys, and GetValueFromDic supplies a default when a
 * stored value is absent or empty.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml;
using WelviVio.LIB;



namespace WelviVio.Controls
{
    /// <summary>
    /// 工程用户数据类
    /// </summary>
    public  class XMLUserSetting
    {
        /// <summary>
        /// Document loaded once in the constructor and used by each read of the settings; it stays
        /// null if loading failed.
        /// </summary>
        private XmlDocument xmldoc;



        /// <summary>
        /// Full path of the user's set.xml, left empty if building the path fails; writes hand this
        /// path to XMLOperating rather than using xmldoc.
        /// </summary>
        private string xmlMainfile ;
        


        /// <summary>
        /// Constructor.
        /// </summary>
        public XMLUserSetting()
        {
            
            xmlMainfile = "";

            // Any failure here, such as a missing source file, no rights to create the folder or
            // unreadable XML, is swallowed, so the object is still built with xmldoc possibly
            // null.
            try
            {
                xmlMainfile = Path.Combine(Product.UserDataLocation, "set.xml");
                // The user copy is made only when it is absent, so an existing file holding the
                // user's changes is never overwritten by the shipped one.
                if (!File.Exists(xmlMainfile))
                {
                    if (!Directory.Exists(Product.UserDataLocation))
                    {
                        // The folder must exist first because File.Copy does not create missing
                        // directories.
                        Directory.CreateDirectory(Product.UserDataLocation);
                    }
                    File.Copy(Path.Combine(Product.DataLocation, "set.xml"), xmlMainfile);

                }

                xmldoc = XMLOperating.LoadXml(xmlMainfile);
            }
            catch (System.Exception xcp)
            { 
                
            }

        }

        /// <summary>
        /// Returns the value stored under name, or defaultvalue when that value is empty or
        /// missing. Example: with {"a": ""} and name "a" the empty text gives the default. With
        /// name "b", FirstOrDefault yields a pair whose Value is null, ToString throws, and the
        /// catch returns the default; a null dic ends the same way.
        /// </summary>
        public String GetValueFromDic(string name, string defaultvalue, Dictionary<string, string> dic)
        {
            

            try
            {
                if (dic.FirstOrDefault(e => e.Key == name).Value.ToString() == "")
                {
                    return defaultvalue;
                }
                else
                {
                    return dic.FirstOrDefault(e => e.Key == name).Value.ToString();
                }



            }
            catch
            {
                
                return defaultvalue;
                

            }



        }



        #region "管件页面设置"
        /// <summary>
        /// 读取工程设置文件里的管件连接设置
        /// </summary>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public List<string[]> ReadPipingFittingSetInfo(string nodeName)
        {
            // The document's root element is taken as the root, and the named node is searched
            // among that root's children.
            XmlNode root = xmldoc.DocumentElement;
            XmlNodeList nodes = xmldoc.SelectSingleNode(root.Name).ChildNodes;

            XmlNodeList subnodes = null;

           
            List<string[]> retValue = new List<string[]>();
            bool isfind = false;
            foreach (XmlNode item in nodes)
            {
                // The cast requires every child of the root to be an element; a comment or text
                // node at that level throws InvalidCastException.
                XmlElement xe = (XmlElement)item;


                // Only the first child with a matching name is used.
                if (xe.Name == nodeName)
                {
                    subnodes = xe.ChildNodes;
                    isfind = true;
                    break;
                }
            }
            // Returns null when no child of the root has the given name, and an empty list when
            // that node exists but has no children. Each entry holds the child's name at index 0
            // and its text at index 1.
            if (isfind)
            {
                foreach (XmlNode item in subnodes)
                {

                    string[] newValue = new string[2];
                    newValue[0] = item.Name;
                    newValue[1] = item.InnerText;
                    retValue.Add(newValue);
                }
            }
            else
            {
                return null;
            }
            return retValue;

        }


        #endregion






        /// <summary>
        /// 从文件中获取从上次退出时窗体的系统类型设置并显示
        /// </summary>
        //读取得系统类型设置

        public Dictionary<string, string> GetFormCurrentSystemType(string nodeName)
        {
            // Keys equal the child element names under nodeName, so this dictionary can be passed
            // straight back to WriteFormCurrentSystemType.
            Dictionary<string, string> dic = new Dictionary<string, string>
            {
               {"lst_PipingSystemType",XMLOperating.GetNodeText(xmldoc,nodeName,"lst_PipingSystemType")},
                {"lst_DuctSystemType",XMLOperating.GetNodeText(xmldoc,nodeName,"lst_DuctSystemType")   },

            };

            return dic;
        }

        public void WriteFormCurrentSystemType(string nodeName, Dictionary<string, string> dicSystemTypeSetting)
        {

            // Makes one EditNodeText call per pair, in the dictionary's enumeration order; an
            // empty dictionary writes nothing.
            foreach (var item in dicSystemTypeSetting)
            {
                XMLOperating.EditNodeText(xmlMainfile, nodeName, item.Key, item.Value);
            }

        }




        #region//窗体布局选项设置 XML

        public Dictionary<string, string> GetFormLocationSetting(string nodeName)
        {
            // Keys equal the child element names under nodeName, so the result round-trips through
            // WriteFormLocationSetting.
            Dictionary<string, string> dic = new Dictionary<string, string>
            {
               {"txtFormV",XMLOperating.GetNodeText(xmldoc,nodeName,"txtFormV")},
                {"txtFormH",XMLOperating.GetNodeText(xmldoc,nodeName,"txtFormH")   },

            };

            return dic;
        }




        public void WriteFormLocationSetting(string nodeName, Dictionary<string, string> dicLaySetting)
        {

            // Same per-pair writing as WriteFormCurrentSystemType, one file edit per key.
            foreach (var item in dicLaySetting)
            {
                XMLOperating.EditNodeText(xmlMainfile, nodeName, item.Key, item.Value);
            }

        }
        #endregion




        /// <summary>
        /// 写数据到XML数据表
        /// </summary>
        /// <param name="dic">保存数据的键值对字典</param>
        /// <param name="noteName">要保存数据的节点</param>
        public void WriteUserData(Dictionary<string, string> dic, string noteName)
        {
            // Each key names a child of noteName; values are written one call at a time through
            // the file path.
            foreach (var item in dic)
            {
                XMLOperating.EditNodeText(xmlMainfile, noteName, item.Key, item.Value);
            }

        }


        /// <summary>
        /// 写数据到XML数据表
        /// </summary>
        /// <param name="parentName">要保存数据的父节点</param>
        /// <param name="subName">要保存数据的子节点</param>
        /// <param name="value">要保存的值</param>
        public void WriteValue(string parentName,string subName,string value)
        {
            XMLOperating.EditNodeText(xmlMainfile, parentName, subName, value);

        }
        /// <summary>
        /// 读取数据从XML数据表
        /// </summary>
        /// <param name="parentName">父节点</param>
        /// <param name="subName">子节点</param>
        public  string ReadValue(string parentName, string subName)
        {
            // Reads from the document loaded at construction, not from the file at xmlMainfile
            // that the write methods edit.
            return XMLOperating.GetNodeText(xmldoc, parentName, subName);
            
        }

   

    }



}
