/*
 * Stores the auto-save settings as one Setting root element whose AutoSave, Interval and FileCount
 * attributes hold the values. WriteMappingFile produces exactly the shape that ReadMappingFile
 * looks for.
 */
using System;
using System.Xml;

namespace MelsaNor
{
    public class AutoSaveSettingFileReadWriteKit
    {
        public static bool ReadMappingFile(string fileName, ref bool autoSave, ref double interval, ref int fileCount)
        {
            // A null XmlResolver keeps Load from fetching external DTDs or entities.
            var document = new XmlDocument { XmlResolver = null };

            try
            {
                document.Load(fileName);
            }
            catch (Exception)
            {
                // Any load failure returns false and leaves the ref arguments unchanged.
                return false;
            }

            if (!(document.SelectSingleNode("Setting") is XmlElement element))
            {
                return false;
            }

            // GetAttribute returns an empty string for a missing attribute, and these conversions
            // throw on it; that exception leaves the method instead of producing a false return.
            autoSave = Convert.ToBoolean(element.GetAttribute("AutoSave"));
            interval = Convert.ToDouble(element.GetAttribute("Interval"));
            fileCount = Convert.ToInt32(element.GetAttribute("FileCount"));

            return true;
        }


        public static bool WriteMappingFile(string fileName, bool autoSave, double interval, int fileCount)
        {
            var document = new XmlDocument();
            var declaration = document.CreateNode(XmlNodeType.XmlDeclaration, "", "");
            declaration.InnerText = "version='1.0' encoding='utf-8'";
            document.AppendChild(declaration);

            var root = document.CreateElement(string.Empty, "Setting", string.Empty);
            root.SetAttribute("AutoSave", autoSave.ToString());
            root.SetAttribute("Interval", interval.ToString());
            root.SetAttribute("FileCount", fileCount.ToString());
            document.AppendChild(root);

            try
            {
                document.Save(fileName);
                return true;
            }
            catch (Exception e)
            {
                var result = e.Message;
                // A failed save is reported only through the false return.
                return false;
            }
        }
    }
}
