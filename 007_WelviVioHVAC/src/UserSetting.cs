/*
 * Keeps a per-user copy of the marking settings XML file. It seeds that copy from the shipped file
 * when it is absent or when its root version attribute differs, then maps each settings object to
 * a named section under the root. Most readers go through GetValue, GetBoolValue and
 * GetDoubleValue, which fall back to defaults when a node is missing. Writers go through
 * WriteValue, which creates missing nodes and saves the file on every call. The tag-data methods
 * at the end write the file by path through XMLOperating, while their readers query the cached
 * xmlDoc.
 */
using WelviVio.LIB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 管道标注配置文件类
    /// </summary>
    public class UserSetting
    {
        /// <summary>
        /// Cached copy of the settings file that every reader queries; WriteValue saves it back to
        /// filePath after each change, so memory and disk stay in step.
        /// </summary>
        private XmlDocument xmlDoc;     //配置文档
        private string filePath;        //文件路径
        /// <summary>
        /// The node after the document's first child, so a file whose first node is the XML
        /// declaration yields its root element here; all section lookups are relative to it.
        /// </summary>
        private XmlNode xmlNodeRoot;    //根节点

        public UserSetting()
        {
            // The user copy lives under Product.UserDataLocation; when it is absent, the shipped
            // file from Product.DataLocation is copied there, creating the folder first because
            // File.Copy does not create directories.
            filePath = System.IO.Path.Combine(Product.UserDataLocation, "HYMarkSetting.xml");
            if (!File.Exists(filePath))
            {
                if (!Directory.Exists(Product.UserDataLocation))
                    Directory.CreateDirectory(Product.UserDataLocation);
                File.Copy(Path.Combine(Product.DataLocation, "HYMarkSetting.xml"),filePath);
            }

            xmlDoc = new XmlDocument();
            xmlDoc.Load(filePath);
            xmlNodeRoot = xmlDoc.FirstChild.NextSibling;
            
            //用户平台文件，本地文件版本低时替换
            if ((xmlNodeRoot as XmlElement).GetAttribute("version") != "BIMSpace2019")
            {
                // Any root whose version attribute is not exactly BIMSpace2019, including one with
                // no such attribute (GetAttribute then gives empty text), is overwritten by the
                // shipped file, discarding saved user values; the document and root are then
                // loaded again.
                File.Copy(Path.Combine(Product.DataLocation, "HYMarkSetting.xml"), filePath, true);
                xmlDoc = new XmlDocument();
                xmlDoc.Load(filePath);
                xmlNodeRoot = xmlDoc.FirstChild.NextSibling;
            }
        }

        #region 公共字体设置

        /// <summary>
        /// 读取公共字体样式
        /// </summary>
        /// <returns></returns>
        public CommonFont GetFontSetting()
        {
            // Defaults apply only when a node is missing: a FontHeight node that is present but
            // empty yields empty text, which GetDoubleValue turns into 0 rather than 3.
            CommonFont commonFont = new CommonFont();

            string Node = "CommonFont";
            commonFont.Font = GetValue(Node, "Font", "仿宋");
            commonFont.FontHeight = GetDoubleValue(GetValue(Node, "FontHeight", "3"));
            commonFont.FontGWRotia = GetDoubleValue(GetValue(Node, "FontGWRotia", "0.7"));
            commonFont.Align = GetValue(Node, "Align", "中心对齐");
            commonFont.LeadRotia = GetDoubleValue(GetValue(Node, "LeadRotia", "1.1"));
            commonFont.Presice = GetValue(Node, "Presice", "0.000");
            commonFont.LeadDistance = GetDoubleValue(GetValue(Node, "LeadDistance", "2"));
            commonFont.TubeDistance = GetDoubleValue(GetValue(Node, "TubeDistance", "2"));

            return commonFont;
        }

        /// <summary>
        /// 写入公共字体设置
        /// </summary>
        /// <param name="commonFont"></param>
        public void WriteFontSetting(CommonFont commonFont)
        {
            if (commonFont == null) return;
            string Node = "CommonFont";
            // Keys match those GetFontSetting reads; since WriteValue saves the whole file on each
            // call, this method writes the file eight times.
            WriteValue(Node, "Font", commonFont.Font);
            WriteValue(Node, "FontHeight", commonFont.FontHeight.ToString());
            WriteValue(Node, "FontGWRotia", commonFont.FontGWRotia.ToString());
            WriteValue(Node, "Align", commonFont.Align);
            WriteValue(Node, "LeadDistance", commonFont.LeadDistance.ToString());
            WriteValue(Node, "Presice", commonFont.Presice);
            WriteValue(Node, "LeadRotia", commonFont.LeadRotia.ToString());
            WriteValue(Node, "TubeDistance", commonFont.TubeDistance.ToString());
        }

        #endregion

        #region 综合标注

        /// <summary>
        /// 读取综合标注的管道类别
        /// </summary>
        /// <returns></returns>
        public TubeSynthesize GetTubeSynthesize()
        {
            TubeSynthesize synthesize = new TubeSynthesize();      //获取管线标注

            string Node = "TubeSynthesize";
            // Stored flags are bool.ToString output, True or False, which Convert.ToBoolean reads
            // back regardless of case; a missing node or unreadable text gives the default shown.
            synthesize.Pipe = GetBoolValue(Node, "Pipe", true);
            synthesize.Duct = GetBoolValue(Node, "Duct", false);
            synthesize.CableTray = GetBoolValue(Node, "CableTray", false);
            synthesize.Conduit = GetBoolValue(Node, "Conduit", true);
            synthesize.BeOffset = GetBoolValue(Node, "BeOffset", true);
            return synthesize;
        }

        /// <summary>
        /// 写入综合标注的标注所需管道类别
        /// </summary>
        /// <param name="synthesize"></param>
        public void WriteTubeSynthesize(TubeSynthesize synthesize)
        {
            if (synthesize == null) return;
            string Node = "TubeSynthesize";
            WriteValue(Node, "BeOffset", synthesize.BeOffset.ToString());
            WriteValue(Node, "Pipe", synthesize.Pipe.ToString());
            WriteValue(Node, "Duct", synthesize.Duct.ToString());
            WriteValue(Node, "CableTray", synthesize.CableTray.ToString());
            WriteValue(Node, "Conduit", synthesize.Conduit.ToString());
        }
        #endregion

        #region 快速属性
        /// <summary>
        /// 读取快速属性类型
        /// </summary>
        /// <returns></returns>
        public QuickPosition.QuickType GetQuickPositionType()
        {
            // Proximity is used only when the Ruler node is missing; text that names no QuickType
            // member makes Enum.Parse throw out of this method.
            string type = GetValue("QuickPosition", "Ruler", "Proximity");
            return (QuickPosition.QuickType)Enum.Parse(typeof(QuickPosition.QuickType), type);
        }

        /// <summary>
        /// 写入快速属性类型
        /// </summary>
        /// <param name="quickType"></param>
        public void WriteQuickPositionType(QuickPosition.QuickType quickType)
        {
            // ToString writes the member name, which is the form Enum.Parse in
            // GetQuickPositionType reads back.
            WriteValue("QuickPosition", "Ruler", quickType.ToString());
        }
        #endregion

        #region 风管标注设置

        /// <summary>
        /// 读取风管标注配置
        /// </summary>
        /// <returns></returns>
        public DuctMarkSet GetDuctMarkSetting()
        {
            DuctMarkSet markSet = new DuctMarkSet();

            string Node = "DuctMark";
            // UnitVisible is stored under the key Visible; the three Source values hold choices
            // separated by '$', so "斜线$圆点$无" carries three options.
            markSet.MarkContent = GetValue(Node, "MarkContent", "相对标高");
            markSet.OffsetPrefix = GetValue(Node, "OffsetPrefix", "H");
            markSet.OffsetSuffix = GetValue(Node, "OffsetSuffix", "m");
            markSet.Splite = GetValue(Node, "Splite", ",");
            // TubeLength defaults to 1000 only when the node is missing; empty or non-numeric text
            // gives 0 through GetDoubleValue.
            markSet.TubeLength = GetDoubleValue(GetValue(Node, "TubeLength", "1000"));
            markSet.DuctSuffix = GetValue(Node, "DuctSuffix", "无");
            markSet.DuctPrefix = GetValue(Node, "DuctPrefix", "Ф");
            markSet.UnitVisible = GetValue(Node, "Visible", "不显示");
            markSet.PrefixSource = GetValue(Node, "PrefixSource", "底$中$顶$无$H$h$F$f$A$a");
            markSet.SignSource = GetValue(Node, "SignSource", "斜线$圆点$无");
            markSet.SpliteSource = GetValue(Node, "SpliteSource", ",$空格$()");
            markSet.DrawMarkSign = GetValue(Node, "DrawMarkSign", "斜线");
            return markSet;
        }

        /// <summary>
        /// 读取标签名称列表
        /// </summary>
        /// <returns></returns>
        public List<String> GetTagNameList()
        {
            List<string> tagNameList = new List<string>();
            // Each child of TagNameList adds its InnerText in document order; if the section is
            // missing, SelectSingleNode returns null and the loop throws a NullReferenceException
            // out of this method.
            foreach(XmlNode childNode in xmlNodeRoot.SelectSingleNode("TagNameList").ChildNodes)
            {
                XmlElement element = childNode as XmlElement;
                tagNameList.Add(element.InnerText);
            }
            return tagNameList;
        }
        /// <summary>
        /// 写入风管标注配置
        /// </summary>
        /// <param name="markSet"></param>
        public void WriteDuctMarkSetting(DuctMarkSet markSet)
        {
            if (markSet == null) return;
            string Node = "DuctMark";
            // Keys match GetDuctMarkSetting, including UnitVisible saved as Visible; each call
            // saves the file.
            WriteValue(Node, "DuctPrefix", markSet.DuctPrefix);
            WriteValue(Node, "DuctSuffix", markSet.DuctSuffix);
            WriteValue(Node, "MarkContent", markSet.MarkContent);
            WriteValue(Node, "OffsetPrefix", markSet.OffsetPrefix);
            WriteValue(Node, "OffsetSuffix", markSet.OffsetSuffix);
            WriteValue(Node, "Splite", markSet.Splite);
            WriteValue(Node, "TubeLength", markSet.TubeLength.ToString());
            WriteValue(Node, "Visible", markSet.UnitVisible.ToString());
            WriteValue(Node, "PrefixSource", markSet.PrefixSource);
            WriteValue(Node, "SignSource", markSet.SignSource);
            WriteValue(Node, "SpliteSource", markSet.SpliteSource);
            WriteValue(Node, "DrawMarkSign", markSet.DrawMarkSign);
        }

        #endregion

        #region 风口标注设置
        /// <summary>
        /// 读取风口标注配置
        /// </summary>
        /// <returns></returns>
        public TerminalMarkSet GetTerminalMarkSetting()
        {
            // DrawLineBox is kept as text such as "True" rather than a bool, so callers compare
            // strings; Splite defaults to 空格 when the node is missing.
            TerminalMarkSet markSet = new TerminalMarkSet();
            string Node = "TerminalMark";
            ///XML保存为字符类型
            markSet.DrawLineBox = GetValue(Node, "DrawLineBox", Boolean.TrueString);
            markSet.Splite = GetValue(Node, "Splite", "空格");
            return markSet;
        }

        /// <summary>
        /// 写入风口XML标记参数
        /// </summary>
        /// <param name="markSet"></param>
        public void WriteTerminalMarkSetting(TerminalMarkSet markSet)
        {
            if (markSet == null) return;
            string Node = "TerminalMark";
            // Values go back as the same strings GetTerminalMarkSetting reads.
            WriteValue(Node, "DrawLineBox", markSet.DrawLineBox);
            WriteValue(Node, "Splite", markSet.Splite);
        }
        #endregion

        #region 管径标注设置
        /// <summary>
        /// 读取管径标注配置
        /// </summary>
        /// <returns></returns>
        public PipeDiameterMarkSet GetDiameterMarkSetting()
        {
            PipeDiameterMarkSet markSet = new PipeDiameterMarkSet();
            string Node = "DiameterMark";
            // The flag-like fields here are strings that default to Boolean.TrueString or
            // Boolean.FalseString, and DrawMarkSign is read from the key DrawSlash, not
            // DrawMarkSign.
            markSet.Diameter = GetValue(Node, "Diameter", "");
            markSet.DrawMarkSign = GetValue(Node, "DrawSlash", Boolean.TrueString);
            markSet.PipeOffset = GetValue(Node, "PipeOffset", Boolean.FalseString);
            markSet.Reduce = GetValue(Node, "Reduce", Boolean.FalseString);
            markSet.Splite = GetValue(Node, "Splite", "X");
            markSet.SystemType = GetValue(Node, "SystemType", Boolean.FalseString);
            markSet.Thickness = GetValue(Node, "Thickness", Boolean.FalseString);
            // A missing node gives 15 and 3000; empty or non-numeric text gives 0 through
            // GetDoubleValue.
            markSet.TubeDiameter = GetDoubleValue(GetValue(Node, "TubeDiameter", "15"));
            markSet.TubeLength = GetDoubleValue(GetValue(Node, "TubeLength", "3000"));
            markSet.TwoSides = GetValue(Node, "TwoSides", Boolean.FalseString);
            markSet.SignSource = GetValue(Node, "SignSource", "斜线$圆点$无");
            return markSet;
        }

        /// <summary>
        /// 写入管径XML标记参数
        /// </summary>
        /// <param name="markSet"></param>
        public void WriteDiameterMarkSetting(PipeDiameterMarkSet markSet)
        {
            if (markSet == null) return;
            string Node = "DiameterMark";
            WriteValue(Node, "Diameter", markSet.Diameter);
            // DrawMarkSign is saved under DrawSlash so that GetDiameterMarkSetting finds it.
            WriteValue(Node, "DrawSlash", markSet.DrawMarkSign);
            WriteValue(Node, "PipeOffset", markSet.PipeOffset);
            WriteValue(Node, "Reduce", markSet.Reduce);
            WriteValue(Node, "Splite", markSet.Splite);
            WriteValue(Node, "SystemType", markSet.SystemType);
            WriteValue(Node, "Thickness", markSet.Thickness);
            WriteValue(Node, "TubeDiameter", markSet.TubeDiameter.ToString());
            WriteValue(Node, "TubeLength", markSet.TubeLength.ToString());
            WriteValue(Node, "TwoSides", markSet.TwoSides);
            WriteValue(Node, "SignSource", markSet.SignSource);
        }

        #endregion

        #region 管道标高标注设置
        /// <summary>
        /// 读取管道标高XML标记参数
        /// </summary>
        /// <returns></returns>
        public PipeOffsetMarkSet GetOffsetMarkSetting()
        {
            PipeOffsetMarkSet markSet = new PipeOffsetMarkSet();
            string Node = "OffsetMark";
            // Same layout as the duct offset fields but kept in a separate OffsetMark section,
            // with UnitVisible under Visible and a prefix choice list ending in 无 instead of
            // starting with it.
            markSet.Content = GetValue(Node, "Content", "相对标高");
            markSet.Prefix = GetValue(Node, "Prefix", "H");
            markSet.Splite = GetValue(Node, "Splite", ",");
            markSet.Suffix = GetValue(Node, "Suffix", "m");
            markSet.UnitVisible = GetValue(Node, "Visible", "不显示");
            markSet.PrefixSource = GetValue(Node, "PrefixSource", "H$h$F$f$A$a$无");
            markSet.SpliteSource = GetValue(Node, "SpliteSource", ",$空格$()");
            return markSet;
        }

        /// <summary>
        /// 写入管道标高XML标记参数
        /// </summary>
        /// <param name="markSet"></param>
        public void WriteOffsetMarkSetting(PipeOffsetMarkSet markSet)
        {
            if (markSet == null) return;
            string Node = "OffsetMark";
            WriteValue(Node, "Content", markSet.Content);
            WriteValue(Node, "Prefix", markSet.Prefix);
            WriteValue(Node, "Splite", markSet.Splite);
            WriteValue(Node, "Suffix", markSet.Suffix);
            // UnitVisible goes to Visible, pairing with the reader above.
            WriteValue(Node, "Visible", markSet.UnitVisible);
            WriteValue(Node, "PrefixSource", markSet.PrefixSource);
            WriteValue(Node, "SpliteSource", markSet.SpliteSource);
        }
        #endregion

        #region 放坡标注设置
        /// <summary>
        /// 读取放坡标注XML标记参数
        /// </summary>
        /// <returns></returns>
        public SlopeMarkSet GetSlopeMarkSetting()
        {
            SlopeMarkSet markSet = new SlopeMarkSet();
            string Node = "SlopeMark";
            // SlopeStyle stays text, default "0.001", rather than being parsed to a number.
            markSet.SlopeStyle = GetValue(Node, "SlopeStyle", "0.001");
            markSet.Style = GetValue(Node, "Style", "全箭头");
            return markSet;
        }

        /// <summary>
        /// 写入放坡标记XML标记参数
        /// </summary>
        /// <param name="markSet"></param>
        public void WriteSlopeMarkSetting(SlopeMarkSet markSet)
        {
            if (markSet == null) return;
            string Node = "SlopeMark";
            // Keys match GetSlopeMarkSetting; each call saves the file.
            WriteValue(Node, "SlopeStyle", markSet.SlopeStyle);
            WriteValue(Node, "Style", markSet.Style);
        }
        #endregion

        #region 新增功能:XML存储路由单标 动态单标-20190425
        /// <summary>
        /// 写入风管单独标注XML标记参数
        /// </summary>
        /// <param name="Independent"></param>
        public void WriteDuctIndependentSetting(DuctIndependentData Independent)
        {
            if(Independent==null) return;
            string Node = "DuctIndependent";
            // Flags are saved as True or False through bool.ToString, which Convert.ToBoolean in
            // ReadDuctIndependentSetting reads back.
            WriteValue(Node, "IsAir", Independent.IsAir.ToString());
            WriteValue(Node, "IsCode", Independent.IsCode.ToString());
            WriteValue(Node, "IsLevel", Independent.IsLevel.ToString());
            WriteValue(Node, "IsLine", Independent.IsLine.ToString());
            WriteValue(Node, "IsSingle", Independent.IsSingle.ToString());
            WriteValue(Node, "IsSize", Independent.IsSize.ToString());
            WriteValue(Node, "IsSpeed", Independent.IsSpeed.ToString());
            WriteValue(Node, "StrLevel", Independent.StrLevel.ToString());
            WriteValue(Node, "StrLine", Independent.StrLine.ToString());
        }

        /// <summary>
        /// 读取风管单独标注XML标记内容
        /// </summary>
        public DuctIndependentData ReadDuctIndependentSetting()
        {
            DuctIndependentData Independent = new DuctIndependentData();
            string Node = "DuctIndependent";

            // StrLevel and StrLine default to empty text when their nodes are missing.
            Independent.StrLevel = GetValue(Node, "StrLevel", "");
            Independent.StrLine = GetValue(Node, "StrLine", "");
            // Each flag fetches its text twice: empty or missing text gives the default (true for
            // IsLevel and IsSize, false for the rest); otherwise Convert.ToBoolean parses it, and
            // text other than true or false throws out of this method.
            Independent.IsAir = string.IsNullOrEmpty(GetValue(Node, "IsAir", "")) ? false : Convert.ToBoolean(GetValue(Node, "IsAir", ""));
            Independent.IsCode = string.IsNullOrEmpty(GetValue(Node, "IsCode", "")) ? false : Convert.ToBoolean(GetValue(Node, "IsCode", ""));
            Independent.IsLevel = string.IsNullOrEmpty(GetValue(Node, "IsLevel", "")) ? true : Convert.ToBoolean(GetValue(Node, "IsLevel", ""));
            Independent.IsLine = string.IsNullOrEmpty(GetValue(Node, "IsLine", "")) ? false : Convert.ToBoolean(GetValue(Node, "IsLine", ""));
            Independent.IsSingle = string.IsNullOrEmpty(GetValue(Node, "IsSingle", "")) ? false : Convert.ToBoolean(GetValue(Node, "IsSingle", ""));
            Independent.IsSize = string.IsNullOrEmpty(GetValue(Node, "IsSize", "")) ? true : Convert.ToBoolean(GetValue(Node, "IsSize", ""));
            Independent.IsSpeed = string.IsNullOrEmpty(GetValue(Node, "IsSpeed", "")) ? false : Convert.ToBoolean(GetValue(Node, "IsSpeed", ""));

            return Independent;
        }

        /// <summary>
        /// 写入暖通动态新增类XML标记参数
        /// </summary>
        /// <param name="Independent"></param>
        public void WriteSlopeIndependentSetting(SlopeIndependentData Independent)
        {
            if(Independent==null) return;
            string Node = "SlopeIndependent";
            // The key is spelled Solpe both here and in ReadSlopeIndependentSetting, so the
            // spellings must change together to keep the round trip.
            WriteValue(Node, "Solpe", Independent.Solpe);
            WriteValue(Node, "IsStream", Independent.IsStream.ToString());
            WriteValue(Node, "IsOnline", Independent.IsOnline.ToString());
        }

        /// <summary>
        /// 读取暖通动态新增类XML标记内容
        /// </summary>
        public SlopeIndependentData ReadSlopeIndependentSetting()
        {
            SlopeIndependentData Independent = new SlopeIndependentData();
            string Node = "SlopeIndependent";

            Independent.Solpe = GetValue(Node, "Solpe", "");
            // Empty or missing text gives false; any other text is parsed by Convert.ToBoolean.
            Independent.IsOnline = string.IsNullOrEmpty(GetValue(Node, "IsOnline", "")) ? false : Convert.ToBoolean(GetValue(Node, "IsOnline", ""));
            Independent.IsStream = string.IsNullOrEmpty(GetValue(Node, "IsStream", "")) ? false : Convert.ToBoolean(GetValue(Node, "IsStream", ""));

            return Independent;
        }
        #endregion

        #region 多层绘制管道
        /// <summary>
        /// 读取绘制管道设置
        /// </summary>
        /// <returns></returns>
        public InHomePipeData GetInHomePipeSetting()
        {
            InHomePipeData markSet = new InHomePipeData();
            // One try covers every field: a non-integer DimStype or DimContent makes int.Parse
            // throw and the catch swallows it. Fields not yet reached keep InHomePipeData's
            // initial values; for example, DimStype "2" with DimContent "x" returns DimStype 2 and
            // leaves everything after it unchanged.
            try
            {
                string Node = "InHomePipe";
                string tempStr = "";
                tempStr = GetValue(Node, "DimStype", "");
                // Empty or missing text leaves the initial value in place rather than overwriting
                // it.
                if (!string.IsNullOrEmpty(tempStr))
                {
                    markSet.DimStype = int.Parse(tempStr);
                }
                 tempStr = GetValue(Node, "DimContent", "");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    markSet.DimContent = int.Parse(tempStr);
                }
                tempStr = GetValue(Node, "Content", "");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    markSet.Content = tempStr;
                }
                tempStr = GetValue(Node, "IsLead", "");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    // Only "true" in any case sets IsLead; any other non-empty text, such as
                    // "yes", sets false.
                    if (tempStr.ToLower() == "true")
                    {
                        markSet.IsLead = true;
                    }
                    else
                    {
                        markSet.IsLead = false;
                    }
                }
            }
            catch
            {

            }
            return markSet;
        }

        /// <summary>
        /// 写入绘制管道配置
        /// </summary>
        /// <param name="markSet"></param>
        public void WriteInHomePipeSetting(InHomePipeData markSet)
        {
            string Node = "InHomePipe";
            // Keys match GetInHomePipeSetting; each call saves the file, four saves in all.
            WriteValue(Node, "DimStype", markSet.DimStype.ToString());
            WriteValue(Node, "DimContent", markSet.DimContent.ToString());
            WriteValue(Node, "Content", markSet.Content);
            WriteValue(Node, "IsLead", markSet.IsLead.ToString());
        }
        #endregion

        #region 设备尺寸标注设置2019-10-16
        /// <summary>
        /// 读取设备尺寸标注设置
        /// </summary>
        public DimEquipmentData GetDimEquipmentSetting()
        {
            DimEquipmentData markSet = new DimEquipmentData();
            // Follows GetInHomePipeSetting: a parse failure in DimStype or NumberType stops
            // reading at that field and returns the partly filled object.
            try
            {
                string Node = "DimEquipment";
                string tempStr = "";
                tempStr = GetValue(Node, "DimStype", "");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    markSet.DimStype = int.Parse(tempStr);
                }
                // FloorName, DimContent and NumberContent are copied as text only when non-empty.
                tempStr = GetValue(Node, "FloorName", "");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    markSet.FloorName = tempStr;
                }
                tempStr = GetValue(Node, "DimContent", "");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    markSet.DimContent = tempStr;
                }
                tempStr = GetValue(Node, "NumberType", "");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    markSet.NumberType = int.Parse(tempStr);
                }
                tempStr = GetValue(Node, "NumberContent", "");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    markSet.NumberContent = tempStr;
                }
                tempStr = GetValue(Node, "IsLead", "");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    // Only "true" in any case sets IsLead; other non-empty text sets false, and
                    // empty text keeps the initial value.
                    if (tempStr.ToLower() == "true")
                    {
                        markSet.IsLead = true;
                    }
                    else
                    {
                        markSet.IsLead = false;
                    }
                }
            }
            catch
            {

            }
            return markSet;
        }

        /// <summary>
        /// 写入设备尺寸标注配置
        /// </summary>
        /// <param name="markSet"></param>
        public void WriteDimEquipmentSetting(DimEquipmentData markSet)
        {
            string Node = "DimEquipment";
            // DimContent is text here, as in the reader; keys match GetDimEquipmentSetting and
            // each call saves the file.
            WriteValue(Node, "DimStype", markSet.DimStype.ToString());
            WriteValue(Node, "FloorName", markSet.FloorName);
            WriteValue(Node, "DimContent", markSet.DimContent.ToString());
            WriteValue(Node, "NumberType", markSet.NumberType.ToString());
            WriteValue(Node, "NumberContent", markSet.NumberContent);
            WriteValue(Node, "IsLead", markSet.IsLead.ToString());
        }
        #endregion

        #region 材料符号设定
        /// <summary>
        /// 读取所有材料符号
        /// </summary>
        /// <returns></returns>
        public List<PrefixSetting> GetAllPrefixSetting()
        {
            List<PrefixSetting> listPrefix = new List<PrefixSetting>();
            string Node = "PrefixSetting";
            // Any exception, such as a missing PrefixSetting section, makes this method return
            // null instead of a list, while a section with no children yields an empty list, so
            // callers must treat the two cases apart.
            try
            {

                foreach (XmlNode xmlnode in xmlNodeRoot.SelectSingleNode(Node).ChildNodes)
                {
                    XmlElement element = xmlnode as XmlElement;
                    PrefixSetting prefixSetting = new PrefixSetting();
                    // An element without one of these attributes gives empty text from
                    // GetAttribute.
                    prefixSetting.MaterialName = element.GetAttribute("Material");
                    prefixSetting.PrefixValue = element.GetAttribute("Prefix");
                    listPrefix.Add(prefixSetting);
                }
            }
            catch (Exception e)
            {
                e.ToString();
                listPrefix = null;
            }
            return listPrefix;
        }

        /// <summary>
        /// 写入所有材料
        /// </summary>
        /// <param name="listPrefix"></param>
        public void WriteAllPrefixSetting(List<PrefixSetting> listPrefix)
        {
            string Node = "PrefixSetting";

            ///清空之前的材料
            XmlNode xmlNodePrefixSetting = xmlNodeRoot.SelectSingleNode(Node);
            // RemoveAll drops every child and also the section's own attributes before the list is
            // rebuilt; the section must already exist.
            xmlNodePrefixSetting.RemoveAll();

            ///然后添加进去
            foreach (PrefixSetting prefixSettig in listPrefix)
            {
                // Each entry becomes a PrefixSet element carrying the Material and Prefix
                // attributes that GetAllPrefixSetting reads back, in list order.
                XmlElement prefixSet = xmlDoc.CreateElement("PrefixSet");
                prefixSet.SetAttribute("Material", prefixSettig.MaterialName);
                prefixSet.SetAttribute("Prefix", prefixSettig.PrefixValue);
                xmlNodePrefixSetting.AppendChild(prefixSet);
            }

            ///保存xml文件
            xmlDoc.Save(filePath);
        }
        #endregion

        #region 通用设定

        /// <summary>
        /// 从字符串值转换为数值
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        private double GetDoubleValue(string strValue)
        {
            try
            {
                if (string.IsNullOrEmpty(strValue))
                    return 0;
                return Convert.ToDouble(strValue);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取节点值
        /// </summary>
        /// <param name="parentNode">父节点</param>
        /// <param name="subNode">子节点</param>
        /// <param name="defaultValue">赋予的默认值</param>
        /// <returns></returns>
        public string GetValue(string parentNode, string subNode, string defaultValue = "")
        {
            try
            {
                // Section and key are XPath expressions relative to the root; a missing node makes
                // SelectSingleNode return null, and the dereference throws, which the catch turns
                // into defaultValue. A node that is present returns its text even when that text
                // is empty.
                return xmlNodeRoot.SelectSingleNode(parentNode).SelectSingleNode(subNode).InnerText;
            }
            catch (Exception)
            {
                return defaultValue;
            }

        }

        /// <summary>
        /// 获取bool类型的节点值
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="subNode"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        private bool GetBoolValue(string parentNode, string subNode, bool defaultValue = false)
        {
            try
            {
                // A missing node and text Convert.ToBoolean cannot parse, such as "1" or "", both
                // give defaultValue.
                return Convert.ToBoolean(xmlNodeRoot.SelectSingleNode(parentNode).SelectSingleNode(subNode).InnerText);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 写值
        /// </summary>
        /// <param name="parentNode">父节点</param>
        /// <param name="subNode">子节点</param>
        /// <param name="text">子节点值</param>
        public void WriteValue(string parentNode, string subNode, string text)
        {
            try
            {
                // A missing section or key is created and appended under the root, so a write
                // works even when the file lacks that section.
                XmlNode node = xmlNodeRoot.SelectSingleNode(parentNode);
                if (node == null)
                {
                    node = xmlDoc.CreateElement(parentNode);
                    xmlNodeRoot.AppendChild(node);
                }

                XmlNode subXmlNode = node.SelectSingleNode(subNode);
                if (subXmlNode != null)
                {
                    subXmlNode.InnerText = text;
                }
                else
                {
                    XmlNode subXmlNode1 = xmlDoc.CreateElement(subNode);
                    subXmlNode1.InnerText = text;
                    node.AppendChild(subXmlNode1);
                }

                // Saving on every call keeps the file in step with xmlDoc, which
                // WriteLevIndTagData relies on when it reloads from disk; any exception, including
                // a failed save, is swallowed, leaving xmlDoc changed but the file not.
                xmlDoc.Save(filePath);
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region 新增暖通类型标注配置项的初始化2019-12-21
        #region 1管道标高
        /// <summary>
        /// data needs at least four entries, in the order AnnType, AnnMode, AnnStyle, AnnLocation,
        /// the same order ReadLevIndTagData returns.
        /// </summary>
        public void WriteLevIndTagData(string[] data)
        {
            // These writes edit the file on disk directly, while the read below uses the cached
            // xmlDoc, so the cached document is reloaded from the file afterwards.
            XMLOperating.EditNodeText(filePath, "LevelIndependentTag", "AnnType", data[0]);
            XMLOperating.EditNodeText(filePath, "LevelIndependentTag", "AnnMode", data[1]);
            XMLOperating.EditNodeText(filePath, "LevelIndependentTag", "AnnStyle", data[2]);
            XMLOperating.EditNodeText(filePath, "LevelIndependentTag", "AnnLocation", data[3]);
            xmlDoc = new XmlDocument();
            xmlDoc.Load(filePath);
            // The root is found again the same way as in the constructor, because the old root
            // belongs to the discarded document.
            xmlNodeRoot = xmlDoc.FirstChild.NextSibling;
        }

        public string[] ReadLevIndTagData()
        {
            // Reads the four LevelIndependentTag fields from the cached xmlDoc, in the order
            // WriteLevIndTagData takes them.
            string[] ss = new string[] { XMLOperating.GetNodeText(xmlDoc, "LevelIndependentTag", "AnnType"),
                        XMLOperating.GetNodeText(xmlDoc, "LevelIndependentTag", "AnnMode"),
                        XMLOperating.GetNodeText(xmlDoc, "LevelIndependentTag", "AnnStyle"),
                        XMLOperating.GetNodeText(xmlDoc, "LevelIndependentTag", "AnnLocation")
                        };
            return ss;
        }
        #endregion

        #region 风口
        /// <summary>
        /// data[0] goes to Name and data[1] to AirAmount, so at least two entries are needed; the
        /// writes go to the file by path through XMLOperating, not through xmlDoc.
        /// </summary>
        public void WriteDuctTerminalTagData(string[] data)
        {
            XMLOperating.EditNodeText(filePath, "DuctTerminal", "Name", data[0]);
            XMLOperating.EditNodeText(filePath, "DuctTerminal", "AirAmount", data[1]);
        }

        public string[] ReadDuctTerminalTagData()
        {
            // Returns Name then AirAmount, both read from the cached xmlDoc.
            string[] ss = new string[] { XMLOperating.GetNodeText(xmlDoc, "DuctTerminal", "Name"),
                        XMLOperating.GetNodeText(xmlDoc, "DuctTerminal", "AirAmount")};
            return ss;
        }
        #endregion

        #endregion
    }
}
