/*
 * Loads and saves a subclass's public properties in an XML file whose root element is named after
 * the runtime type. Each property is stored in its own ItemElem child, which carries one attribute
 * named after the property. Reading walks those children back onto the matching properties by
 * reflection. The constructor reads at once, so a derived class's constructor body runs after the
 * values are loaded, and any assignment there replaces them.
 */
using System;
using System.Xml;
using System.Reflection;
using WelviVio.Controls;
namespace WelviVio.Revit.MEP.Opening
{
    public class XmlConfigDataBase
    {
        private string m_strXmlFilePath = "";
        public XmlConfigDataBase(string strXmlFilePath)
        {
            m_strXmlFilePath = strXmlFilePath;
            this.ReadCfgDataFromXml();
        }

        /// <summary>
        /// Only the first element with the type's tag is used, because of the break after its
        /// children. Within a child only the first attribute counts, which matches the
        /// one-attribute layout written by WriteCfgData2Xml. A missing file or any other exception
        /// falls back to InitDataByDefaultConfig, and the result is true either way.
        /// </summary>
        protected virtual bool ReadCfgDataFromXml()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(m_strXmlFilePath);
                XmlNodeList nodelist = doc.GetElementsByTagName(GetType().Name);
                foreach (XmlNode node in nodelist)
                {
                    XmlNodeList nodechidlist = node.ChildNodes;
                    foreach (XmlNode nodechild in nodechidlist)
                    {
                        XmlAttributeCollection attributeColl = nodechild.Attributes;
                        if (attributeColl == null || attributeColl.Count == 0)
                        {
                            continue;
                        }
                        XmlAttribute att = attributeColl[0];
                        PropertyInfo[] propertyInfoArray = GetType().GetProperties();
                        foreach (PropertyInfo pif in propertyInfoArray)
                        {
                            if (pif.Name != att.Name)
                            {
                                continue;
                            }
                            object obj = null;
                            string strValueTypeName = pif.PropertyType.Name.ToLower();
                            if (strValueTypeName == "string")
                            {
                                obj = att.Value;
                            }
                            else if (strValueTypeName == "double")
                            {
                                obj = ConfigDataOperate.ConvertString2Double(att.Value);
                            }
                            else if (strValueTypeName == "boolean")
                            {
                                // The comparison ignores case, so the "True" written by
                                // bool.ToString reads back as true, and any other text gives
                                // false.
                                obj = (att.Value.ToLower() == "true");
                            }
                            else
                            {
                                // Every property type other than string, double and bool is read
                                // as an int.
                                obj = ConfigDataOperate.ConvertString2Int32(att.Value);
                            }
                            pif.SetValue(this, obj, null);
                            break;
                        }
                    }
                    break;
                }
            }
            catch
            {
                // Properties set before the exception keep their loaded values; defaults come only
                // from an override, since this one does nothing.
                this.InitDataByDefaultConfig();
            }
            return true;
        }
        protected virtual void InitDataByDefaultConfig()
        {
        }

        public virtual bool WriteCfgData2Xml()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.CreateXmlDeclaration("1.0", "GB2312", null);
                XmlNode node = doc.CreateElement(GetType().Name);
                doc.AppendChild(node);
                PropertyInfo[] propertyInfoArray = GetType().GetProperties();
                foreach (PropertyInfo pif in propertyInfoArray)
                {
                    string value = "";
                    string strValueTypeName = pif.PropertyType.Name.ToLower();
                    if (strValueTypeName == "string")
                    {
                        value = (string)pif.GetValue(this, null);
                    }
                    else if (strValueTypeName == "double")
                    {
                        // Doubles are rounded to two decimals, so 3.14159 is saved as "3.14" and
                        // reloads as 3.14.
                        value = ((double)pif.GetValue(this, null)).ToString("F2");
                    }
                    else if (strValueTypeName == "boolean")
                    {
                        value = ((bool)pif.GetValue(this, null)).ToString();
                    }
                    else
                    {
                        // Any property type other than string, double or bool is unboxed as an int
                        // here, the same way the read path treats it.
                        value = ((int)pif.GetValue(this, null)).ToString();
                    }
                    XmlElement itemElem = doc.CreateElement("ItemElem");
                    itemElem.SetAttribute(pif.Name, value);
                    node.AppendChild(itemElem);
                }
                doc.Save(m_strXmlFilePath);
            }
            catch
            {
                BelbeTec.Show("写Drive PipeXml时发生异常!");
            }
            return false;
        }
    }
    
}
