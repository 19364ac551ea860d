/*
 * Holds the enumerations, default settings and file helpers for pipe opening configuration. The
 * two nested classes derive from XmlConfigDataBase and only supply default values through
 * InitDataByDefaultConfig. The static helpers resolve each configuration file under the user data
 * folder, copying it from the shipped data folder the first time it is needed. The steel drive
 * pipe size table is read and written as a flat list of item elements with three attributes, and
 * both directions use that same resolved path. Errors are swallowed: readers return empty or
 * partial lists, the writer returns false and path resolution returns an empty string.
 */
using System.Collections.Generic;
using System.Xml;

namespace WelviVio.Revit.MEP.Opening
{
    public class ConfigDataOperate
    {
        /// <summary>
        /// Seven members with eNone last; GetDrivePipeTypeName returns a list with the same count,
        /// so a member cast to int is a valid index into it.
        /// </summary>
        public enum EDrivePipeType { eWaterProofFlexibleA, eWaterProofFlexibleB, eWaterProofInflexibleA, eWaterProofInflexibleB, eWaterProofInflexibleC, eSteel, eNone };
        /// <summary>
        /// Each dimension part enum ends with eCount, whose value equals the number of parts before
        /// it, e.g. 5 here for D1 to D5.
        /// </summary>
        public enum EWaterProofFlexiblePipeDimPart { eDimPartD1, eDimPartD2, eDimPartD3, eDimPartD4, eDimPartD5, eCount };
        public enum EWaterProofInflexiblePipeDimPart { eDimPartD1, eDimPartD2, eDimPartD3, eDimPartD4, eCount };
        public enum ESealFlexiblePipeDimPart { eDimPartD1, eDimPartD2, eDimPartD3, eDimPartD4, eDimPartD5, eDimPartD6, eDimPartD7, eCount };
        public enum ESealInflexiblePipeDimPart { eDimPartD1, eDimPartD2, eDimPartD3, eDimPartD4, eCount };
        public enum EDimHoleStyle { eDimStyleByTable, eDimStyleByLabel };
        public enum EOpeningLevelBase { eLevelBaseBottom, eLevelBaseCenter, eLevelBaseTop };
        public enum EOperMode { eOperLocal, eOperServer };


        /// <summary>
        /// Eight names, D1 to D8, one more than the seven parts of the largest enum
        /// (ESealFlexiblePipeDimPart). Any part value from these enums therefore indexes inside the
        /// array.
        /// </summary>
        public static string[] arDrivePipeDimPartName = { "D1", "D2", "D3", "D4", "D5", "D6", "D7", "D8" };
        /// <summary>
        /// Three entries, the same count as the three EOpeningLevelBase members, so a member cast
        /// to int indexes this array.
        /// </summary>
        public static string[] arOpeningLevelBase = { "孔洞底部", "孔洞中心", "孔洞顶部" };


        /// <summary>
        /// Keeps the operating mode, the clearance and merge distances, and the chosen dimension
        /// part for each drive pipe family. Reading and saving come from XmlConfigDataBase; this
        /// class only declares the values and their defaults.
        /// </summary>
        public class OfferConfigData : XmlConfigDataBase
        {
            EOperMode m_eOperMode;
            //  共有配置数据
            public EOperMode OperMode { get { return m_eOperMode; } set { m_eOperMode = value; } }

            string m_strLocalOperDataFilePath;
            public string LocalOperDataFilePath { get { return m_strLocalOperDataFilePath; } set { m_strLocalOperDataFilePath = value; } }

            double m_dRectOpeningDist2Pipe;
            public double RectOpeningDist2Pipe { get { return m_dRectOpeningDist2Pipe; } set { m_dRectOpeningDist2Pipe = value; } }
            double m_dCircelOpeningDist2Pipe;
            public double CircelOpeningDist2Pipe { get { return m_dCircelOpeningDist2Pipe; } set { m_dCircelOpeningDist2Pipe = value; } }
            double m_dMergeOpeningMaxDist;
            public double MergeOpeningMaxDist { get { return m_dMergeOpeningMaxDist; } set { m_dMergeOpeningMaxDist = value; } }
            double m_dMergeOpeningExtend;
            public double MergeOpeningExtend { get { return m_dMergeOpeningExtend; } set { m_dMergeOpeningExtend = value; } }


            //  自定义开洞配置数据
            EDrivePipeType m_eWaterProofTubleDefType;
            public EDrivePipeType WaterProofTubleDefType { get { return m_eWaterProofTubleDefType; } set { m_eWaterProofTubleDefType = value; } }
            EWaterProofFlexiblePipeDimPart m_eFlexWPDrivePipeDimType;
            public EWaterProofFlexiblePipeDimPart FlexWPDrivePipeDimType { get { return m_eFlexWPDrivePipeDimType; } set { m_eFlexWPDrivePipeDimType = value; } }
            EWaterProofInflexiblePipeDimPart m_eInFlexWPDrivePipeDimType;
            public EWaterProofInflexiblePipeDimPart InFlexWPDrivePipeDimType { get { return m_eInFlexWPDrivePipeDimType; } set { m_eInFlexWPDrivePipeDimType = value; } }
            ESealFlexiblePipeDimPart m_eFlexSealDrivePipeDimType;
            public ESealFlexiblePipeDimPart FlexSealDrivePipeDimType { get { return m_eFlexSealDrivePipeDimType; } set { m_eFlexSealDrivePipeDimType = value; } }
            ESealInflexiblePipeDimPart m_eInFlexSealDrivePipeDimType;
            public ESealInflexiblePipeDimPart InFlexSealDrivePipeDimType { get { return m_eInFlexSealDrivePipeDimType; } set { m_eInFlexSealDrivePipeDimType = value; } }


            //  XmlConfigDataBase 实现
            public OfferConfigData(string strXmlFilePath) : base(strXmlFilePath) { }
            /// <summary>
            /// Supplies the values to use when no stored configuration provides them.
            /// </summary>
            protected override void InitDataByDefaultConfig()
            {
                //  共有配置数据
                OperMode = EOperMode.eOperLocal;
                // Both nested classes combine the outer class's private strConfigDataFileLocal
                // with the user data folder, so by default they point at the same local data file.
                LocalOperDataFilePath = System.IO.Path.Combine(LIB.Product.UserDataLocation, strConfigDataFileLocal);

                // The distances are plain numbers with no unit conversion here, so callers must
                // use them in the unit they were stored in.
                CircelOpeningDist2Pipe = 50.0; RectOpeningDist2Pipe = 50.0; MergeOpeningMaxDist = 300.0; MergeOpeningExtend = 200.0;


                //  自定义开洞配置数据
                WaterProofTubleDefType = EDrivePipeType.eWaterProofFlexibleA;
                // Every drive pipe family starts with part D3 (enum value 2).
                FlexWPDrivePipeDimType = EWaterProofFlexiblePipeDimPart.eDimPartD3;
                InFlexWPDrivePipeDimType = EWaterProofInflexiblePipeDimPart.eDimPartD3;
                FlexSealDrivePipeDimType = ESealFlexiblePipeDimPart.eDimPartD3;
                InFlexSealDrivePipeDimType = ESealInflexiblePipeDimPart.eDimPartD3;
            }
        }


        /// <summary>
        /// Keeps the operating mode and the opening annotation options: label style, prefix text,
        /// the reference level for rectangular and circular openings, and minimum sizes.
        /// </summary>
        public class OpenHoleConfigData : XmlConfigDataBase
        {
            EOperMode m_eOperMode;
            //  共有配置数据
            public EOperMode OperMode { get { return m_eOperMode; } set { m_eOperMode = value; } }

            string m_strLocalOperDataFilePath;
            public string LocalOperDataFilePath { get { return m_strLocalOperDataFilePath; } set { m_strLocalOperDataFilePath = value; } }

            //  自定义开洞配置数据
            EDimHoleStyle m_eDimHoleStyle;
            public EDimHoleStyle DimHoleStyle { get { return m_eDimHoleStyle; } set { m_eDimHoleStyle = value; } }
            string m_strDimPrefixItem;
            public string DimPrefixItem { get { return m_strDimPrefixItem; } set { m_strDimPrefixItem = value; } }

            EOpeningLevelBase m_eRecOpeningLevelBase;
            public EOpeningLevelBase RectOpeningLevelBase { get { return m_eRecOpeningLevelBase; } set { m_eRecOpeningLevelBase = value; } }
            EOpeningLevelBase m_eCircleOpeningLevelBase;
            public EOpeningLevelBase CircleOpeningLevelBase { get { return m_eCircleOpeningLevelBase; } set { m_eCircleOpeningLevelBase = value; } }

            bool m_bDimOpening;
            public bool DimOpening { get { return m_bDimOpening; } set { m_bDimOpening = value; } }
            bool m_bDimMajor;
            public bool DimMajor { get { return m_bDimMajor; } set { m_bDimMajor = value; } }

            double m_dArchOpeningMinSize;
            public double ArchOpeningMinSize { get { return m_dArchOpeningMinSize; } set { m_dArchOpeningMinSize = value; } }
            double m_dArchOpeningDimMinSize;
            public double ArchOpeningDimMinSize { get { return m_dArchOpeningDimMinSize; } set { m_dArchOpeningDimMinSize = value; } }

            //  XmlConfigDataBase 实现
            public OpenHoleConfigData(string strXmlFilePath) : base(strXmlFilePath) { }
            /// <summary>
            /// Defaults: table style, rectangles measured from their bottom and circles from their
            /// centre, annotation switched off and both minimum sizes zero.
            /// </summary>
            protected override void InitDataByDefaultConfig()
            {
                //  共有配置数据
                OperMode = EOperMode.eOperLocal;
                LocalOperDataFilePath = System.IO.Path.Combine(LIB.Product.UserDataLocation, strConfigDataFileLocal);

                DimHoleStyle = EDimHoleStyle.eDimStyleByTable;
                DimPrefixItem = "开洞高度";
                RectOpeningLevelBase = EOpeningLevelBase.eLevelBaseBottom;
                CircleOpeningLevelBase = EOpeningLevelBase.eLevelBaseCenter;
                DimOpening = false;
                DimMajor = false;

                ArchOpeningMinSize = 0.0; ArchOpeningDimMinSize = 0.0;
            }
        }
        /// <summary>
        /// Labels line up by position with EDrivePipeType, so adding or reordering a member of that
        /// enum needs the same change here.
        /// </summary>
        public static List<string> GetDrivePipeTypeName()
        {
            return new List<string> { "防水柔性A型管类型", "防水柔性B型管类型", 
                "防水半柔性A型管类型", "防水半柔性B型管类型", "防水半柔性C型管类型", 
                "钢制防尘桶管类型", "自定义开洞类型" };
        }
        /// <summary>
        /// Host document name first, then one entry per linked file. The empty catch means a
        /// failure part way through returns only the names collected so far.
        /// </summary>
        public static List<string> GetDocAndLinkDocFileName(Autodesk.Revit.DB.Document doc)
        {
            List<string> lstName = new List<string>();
            try
            {
                string strfileName = XmlUtils.SplitPathName(doc.PathName);
                lstName.Add(strfileName);

                var lstLnkFile = LinkFile.GetLinkFiles(doc);
                foreach (LinkFile lkf in lstLnkFile)
                {
                    strfileName = XmlUtils.SplitPathName(lkf.FileName);
                    lstName.Add(strfileName);
                }
            }
            catch { }
            return lstName;
        }
        /// <summary>
        /// Plain file names, combined with UserDataLocation or DataLocation.
        /// </summary>
        private static string strSteelDrivePipeSizeConfigData = "钢制止水套尺寸配置信息.hyconfig";
        private static string strConfigDataFile = "自定义开洞配置默认配置.hyconfig";
        private static string strOpenHoleDataConfigFile = "开洞标注配置默认配置.hyconfig";
        private static string strConfigDataFileLocal = "开洞图元及信息.hyconfig";
        public const string FILEEXTENSION = ".hyconfig";
        /// <summary>
        /// Static field initializers run in text order. OpeningFileName gets its value only because
        /// strOpenHoleDataConfigFile is declared above it; moved below, it would stay null.
        /// </summary>
        public static string OpeningFileName = strOpenHoleDataConfigFile;
        /// <summary>
        /// Null or empty becomes 0.0. Otherwise the current culture is used, and text such as "abc"
        /// or " " throws FormatException, which is not caught here.
        /// </summary>
        public static double ConvertString2Double(string strVal) { return (string.IsNullOrEmpty(strVal) ? 0.0 : System.Convert.ToDouble(strVal)); }
        /// <summary>
        /// Null or empty becomes 0. A value like "3.0" throws FormatException, because Int32
        /// parsing rejects a decimal point.
        /// </summary>
        public static int ConvertString2Int32(string strVal) { return (string.IsNullOrEmpty(strVal) ? 0 : System.Convert.ToInt32(strVal)); }
        /// <summary>
        /// Each of these three wrappers returns the user data path of its file, seeding it on first
        /// use, or "" on failure.
        /// </summary>
        public static string InitSteelDrivePipeSizeTableFile()
        {
            return InitConfigDataFile(strSteelDrivePipeSizeConfigData);
        }
        public static string InitConfigDataFile()
        {
            return InitConfigDataFile(strConfigDataFile);
        }
        public static string InitOpenHoleDataConfigFile()
        {
            return InitConfigDataFile(strOpenHoleDataConfigFile);
        }
        /// <summary>
        /// Returns one entry per item element, sorted. Any failure returns what was gathered so
        /// far, which is an empty list when the path is "" and Load throws.
        /// </summary>
        public static List<SteelDrivePipeData> ReadSteelDrivePipeSizeConfigData()
        {
            List<SteelDrivePipeData> lstData = new List<SteelDrivePipeData>();
            try
            {
                string strXmlFilePath = InitSteelDrivePipeSizeTableFile();

                XmlDocument xmDoc = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities referenced by
                // the file.
                xmDoc.XmlResolver = null;

                xmDoc.Load(strXmlFilePath);
                // Matches item elements at any depth, not only direct children of the root.
                XmlNodeList xnl_ByTag = xmDoc.GetElementsByTagName("item");//获取"item"点的全部属性名
                foreach (XmlNode xmlNde in xnl_ByTag)
                {
                    XmlAttributeCollection xac = xmlNde.Attributes;
                    if (xac != null)
                    {
                        // Attributes the file lacks keep SteelDrivePipeData's own defaults;
                        // attributes with other names are ignored.
                        SteelDrivePipeData tData = new SteelDrivePipeData();
                        foreach (XmlAttribute item in xac)
                        {
                            switch (item.Name)
                            {
                                case "DrivePipeDn": { tData.DrivePipeDn = item.Value; break; }
                                case "MetalPipeDn": { tData.MetalPipeDn = item.Value; break; }
                                case "PlasticPipeDn": { tData.PlasticPipeDn = item.Value; break; }
                            }
                        }
                        lstData.Add(tData);
                    }
                }
                // The order comes from SteelDrivePipeData's comparison. If sorting throws, the
                // catch returns the list unsorted.
                lstData.Sort();
            }
            catch { }
            return lstData;
        }
        /// <summary>
        /// Rebuilds the whole file from the list, so entries left out of lstData are removed.
        /// Returns true only after Save succeeds.
        /// </summary>
        public static bool WriteSteelDrivePipeSizeConfigData(List<SteelDrivePipeData> lstData)
        {
            try
            {
                string strXmlFilePath = InitSteelDrivePipeSizeTableFile();
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
                // One root element named items holds one item per entry, with the same three
                // attribute names the reader switches on, so a written file reads back.
                XmlNode xmlNde = xmlDoc.CreateElement("items");
                foreach (SteelDrivePipeData tData in lstData)
                {
                    XmlNode xmlSubNde = xmlDoc.CreateElement("item");
                    XmlAttribute xmlAtt = xmlDoc.CreateAttribute("DrivePipeDn");
                    xmlAtt.Value = tData.DrivePipeDn; xmlSubNde.Attributes.Append(xmlAtt);
                    xmlAtt = xmlDoc.CreateAttribute("MetalPipeDn");
                    xmlAtt.Value = tData.MetalPipeDn; xmlSubNde.Attributes.Append(xmlAtt);
                    xmlAtt = xmlDoc.CreateAttribute("PlasticPipeDn");
                    xmlAtt.Value = tData.PlasticPipeDn; xmlSubNde.Attributes.Append(xmlAtt);

                    xmlNde.AppendChild(xmlSubNde);
                }
                xmlDoc.AppendChild(xmlNde);
                // Overwrites any existing file. If seeding failed and the path is "", Save throws
                // and the method returns false.
                xmlDoc.Save(strXmlFilePath);

                return true;
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Resolves strFileName under UserDataLocation and copies the shipped copy from
        /// DataLocation when the user copy is absent.
        /// </summary>
        static string InitConfigDataFile(string strFileName)
        {
            try
            {
                string strXmlFile = System.IO.Path.Combine(LIB.Product.UserDataLocation, strFileName);
                System.IO.FileInfo fInfo = new System.IO.FileInfo(strXmlFile);
                // The copy happens only when the user file is missing, so later edits survive.
                // CopyTo does not overwrite, so an existing target would throw without this check.
                if (!fInfo.Exists)
                {
                    System.IO.FileInfo fInfoSource = new System.IO.FileInfo(System.IO.Path.Combine(LIB.Product.DataLocation, strFileName));
                    fInfoSource.CopyTo(strXmlFile);
                }
                return strXmlFile;
            }
            catch { Controls.BelbeTec.Show("初始化配置数据库:" + strFileName + "出错."); }
            return "";
        }

    }
}
