using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace SeltaZo.Public
{
    /// <summary>
    /// Base of the opening forms that keep their position in their settings file: the root element's
    /// X and Y attributes, which each form writes when it closes.
    /// </summary>
    public class ConfigDataBaseForm : Form
    {
        /// <summary>Places the form where the settings file says it last stood (nothing if there is no file or no position).</summary>
        protected void SetFormLocation(string configFilePath)
        {
            if (string.IsNullOrEmpty(configFilePath) || !File.Exists(configFilePath))
                return;
            XmlDocument doc = new XmlDocument();
            doc.Load(configFilePath);
            XmlElement root = doc.DocumentElement;
            int x, y;
            if (root == null || !int.TryParse(root.GetAttribute(SeltaZo.Cmd.CommonFunc.m_strFormLocationX), out x)
                || !int.TryParse(root.GetAttribute(SeltaZo.Cmd.CommonFunc.m_strFormLocationY), out y))
                return;
            StartPosition = FormStartPosition.Manual;
            Location = ZalreNor.WinForm.WinFormUtilityMethod.SetValidFormLocation(this, new Point(x, y));
        }
    }
}
