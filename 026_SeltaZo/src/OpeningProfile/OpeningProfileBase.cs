/*
 * Holds the shared state and helper routines for opening profiles. Each instance carries a cut
 * position, the cut object's direction, the profile direction, a casing size and a penetration
 * thickness; Export2XmlNode writes these as XML attributes and ImportByXmlNode reads them back.
 * Static loaders read pipe rules, casing rules and page settings from XML files in the user data
 * folder into static dictionaries and PageData objects that every instance shares. GetExtendDist
 * converts a cut diameter from feet to millimetres and looks it up in those rules through
 * GetRuleOutDiameter to get a per-side clearance, using a fixed value when the lookup fails. The
 * loaders must run before the lookups, because the lookups read only what the loaders left in the
 * statics.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using WelviVio.LIB;
using WelviVio.Revit;

namespace SeltaZo.OpeningProfile
{
    /// <summary>
    /// Subclasses override the virtual size, outline and XML methods. The base versions return
    /// null, do nothing, or handle only the fields declared here.
    /// </summary>
    public abstract class OpeningProfileBase
    {
        public XYZ m_HitPosition;
        //开洞位置
        public XYZ m_position;
        //开洞对象向量
        public XYZ m_directionCutObj;
        //开洞截面向量
        public XYZ m_directionProfile;
        //截面延伸距离
        public double m_dExtendDist;
        //钢套管型号
        public string m_dPoleSize;
        //误差量
        public double m_dTolerance;
        //管线打穿厚度
        public double m_dPenetrationThickness;
        //管道规则
        public static Dictionary<string, List<PipeRuleData>> xmlPipeRuleData = new Dictionary<string, List<PipeRuleData>>();
        //套管规则
        public static Dictionary<string, List<CasingRuleData>> xmlCasingRuleData = new Dictionary<string, List<CasingRuleData>>();

        //保存信息
        public static PageData WallPageData = new PageData();
        /// <summary>
        /// These page objects are static, so every profile and every caller sees the same settings.
        /// GetXMLData overwrites their fields in place and does not replace the objects.
        /// </summary>
        public static PageData BeamPageData = new PageData();
        public static PageData FloorPageData = new PageData();
        /// <summary>
        /// RoundValue reads roundValue from this object on each call, so a changed setting takes
        /// effect without a reload.
        /// </summary>
        public static PublicPageData PublicPageData = new PublicPageData();

        /// <summary>
        /// The base returns null; a size string comes only from an override. The flag is not read
        /// here.
        /// </summary>
        public virtual string GetCutSize(bool bIsFeet)
        {
            //返回开洞尺寸
            return null;
        }


        /// <summary>
        /// As with GetCutSize, the base returns null and ignores the flag.
        /// </summary>
        public virtual string GetOpeningSize(bool bIsFeet)
        {         
            //返回开洞尺寸
            return null;
        }


        /// <summary>
        /// 获得三维模型截面几何数据所在平面
        /// </summary>
        /// <returns></returns>
        public Plane GetProfilePlane()
        {
            //返回开洞基准平面
            return null;
        }


        /// <summary>
        /// The base has no outline and returns null.
        /// </summary>
        public virtual Outline GetSectionOutline3D()
        {
            return null;
        }

     

        public virtual bool Export2XmlNode(XmlElement xmlNode)
        {
            try
            {
                // Records the runtime subclass name, which ImportByXmlNode does not read back.
                xmlNode.SetAttribute("ClassType", GetType().Name);
                // The Hit attributes hold m_position, and ImportByXmlNode reads these same names
                // back into m_position.
                xmlNode.SetAttribute("HitX", m_position.X.ToString());
                xmlNode.SetAttribute("HitY", m_position.Y.ToString());
                xmlNode.SetAttribute("HitZ", m_position.Z.ToString());
                xmlNode.SetAttribute("DirCutX", m_directionCutObj.X.ToString());
                xmlNode.SetAttribute("DirCutY", m_directionCutObj.Y.ToString());
                xmlNode.SetAttribute("DirCutZ", m_directionCutObj.Z.ToString());
                xmlNode.SetAttribute("DirProfileX", m_directionProfile.X.ToString());
                xmlNode.SetAttribute("DirProfileY", m_directionProfile.Y.ToString());
                xmlNode.SetAttribute("DirProfileZ", m_directionProfile.Z.ToString());
                xmlNode.SetAttribute("PoleSize", m_dPoleSize);
                xmlNode.SetAttribute("Thick", m_dPenetrationThickness.ToString());
            }
            catch
            {
                // Any exception, such as a null direction vector, ends the export with false.
                // Attributes set before the failure stay on the node.
                return false;
            }
            return true;
        }

        public virtual bool ImportByXmlNode(XmlNode xmlNode, Document doc)
        {
            try
            {
                double tempX = Convert.ToDouble(xmlNode.Attributes["HitX"].Value);
                double tempY = Convert.ToDouble(xmlNode.Attributes["HitY"].Value);
                double tempZ = Convert.ToDouble(xmlNode.Attributes["HitZ"].Value);
                m_position = new XYZ(tempX, tempY, tempZ);
                double tempDirX = Convert.ToDouble(xmlNode.Attributes["DirCutX"].Value);
                double tempDirY = Convert.ToDouble(xmlNode.Attributes["DirCutY"].Value);
                double tempDirZ = Convert.ToDouble(xmlNode.Attributes["DirCutZ"].Value);
                m_directionCutObj = new XYZ(tempDirX, tempDirY, tempDirZ);
                double tempProfileX = Convert.ToDouble(xmlNode.Attributes["DirProfileX"].Value);
                double tempProfileY = Convert.ToDouble(xmlNode.Attributes["DirProfileY"].Value);
                double tempProfileZ = Convert.ToDouble(xmlNode.Attributes["DirProfileZ"].Value);
                m_directionProfile = new XYZ(tempProfileX, tempProfileY, tempProfileZ);
                m_dPoleSize = xmlNode.Attributes["PoleSize"].Value;
                m_dPenetrationThickness = Convert.ToDouble(xmlNode.Attributes["Thick"].Value);
            }
            catch
            {
                // Fields assigned before the failing attribute keep their new values, so a false
                // result can leave the object partly updated.
                return false;
            }
            return true;
        }


        /// <summary>
        /// 获取XOY方向投影
        /// </summary>
        public virtual void GetProfileOutLineOnXOY(ref List<XYZ> lstPreviewPt, bool isAddExtend)
        {
        }

        /// <summary>
        /// 获取规则
        /// </summary>
        public static void GetXMLPipeRuleData()
        {
            // The dictionary is replaced first, so a reload starts empty, and a missing file
            // leaves it empty instead of holding old rules.
            xmlPipeRuleData = new Dictionary<string, List<PipeRuleData>>();
            string path = Product.UserDataLocation + @"\PipeRuleData.xml";
            XmlDocument doc = new XmlDocument();

            if (File.Exists(path))
            {
                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.IgnoreComments = true;

                XmlReader xr = XmlReader.Create(path, xrs);
                doc.Load(xr);
                // Each child of the PipeRuleData root is one rule, keyed by its RuleName
                // attribute. A RuleName repeated in the file makes Dictionary.Add throw.
                foreach (XmlNode item in doc.SelectSingleNode("PipeRuleData"))
                {
                    string ruleName = item.Attributes["RuleName"].Value;
                    List<PipeRuleData> lstRuleData = new List<PipeRuleData>();
                    // Rows keep file order. GetRuleOutDiameter steps through them by index, and
                    // its in-between test finds a pair only when DN values rise from row to row.
                    foreach (XmlNode item1 in item)
                    {
                        PipeRuleData pipeRuleData = new PipeRuleData();
                        // DN, D and T stay as strings and are parsed only at lookup time.
                        pipeRuleData.strDN = item1.Attributes["DN"].Value;
                        pipeRuleData.strD = item1.Attributes["D"].Value;
                        pipeRuleData.strT = item1.Attributes["T"].Value;
                        lstRuleData.Add(pipeRuleData);
                    }
                    xmlPipeRuleData.Add(ruleName, lstRuleData);
                }
                xr.Close();
            }
        }

        /// <summary>
        /// 获取套管规则
        /// </summary>
        public static void GetXMLCasingRuleData()
        {
            // Replaced first for the same reason as the pipe rules: a reload or a missing file
            // leaves only what this call reads.
            xmlCasingRuleData = new Dictionary<string, List<CasingRuleData>>();
            string path = Product.UserDataLocation + @"\CasingRuleData.xml";
            XmlDocument doc = new XmlDocument();

            if (File.Exists(path))
            {
                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.IgnoreComments = true;

                XmlReader xr = XmlReader.Create(path, xrs);
                doc.Load(xr);
                // Here the rule name and each row's DN are element names, not attributes, and each
                // row carries only a D attribute.
                foreach (XmlNode item in doc.DocumentElement)
                {
                    string ruleName = item.Name;
                    List<CasingRuleData> lstRuleData = new List<CasingRuleData>();
                    foreach (XmlNode item1 in item)
                    {
                        CasingRuleData pipeRuleData = new CasingRuleData();
                        // The name must hold two characters before the number, for example DN100.
                        // The lookup matches "DN" plus the diameter, and it strips two characters
                        // before parsing.
                        pipeRuleData.strDN = item1.Name;
                        pipeRuleData.strD = item1.Attributes["D"].Value;
                        lstRuleData.Add(pipeRuleData);
                    }
                    xmlCasingRuleData.Add(ruleName, lstRuleData);
                }
                xr.Close();
            }
        }

        /// <summary>
        /// 获取XML界面数据
        /// </summary>
        public static void GetXMLData()
        {
            // Nothing is reset first. With the file present, every field below is overwritten. The
            // Wall, Beam, Floor and Public nodes and every attribute must exist, since a missing
            // one throws and nothing here catches it.
            string path = Product.UserDataLocation + @"\PageData.xml";
            XmlDocument doc = new XmlDocument();

            if (File.Exists(path))
            {
                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.IgnoreComments = true;

                XmlReader xr = XmlReader.Create(path, xrs);
                doc.Load(xr);
                XmlNode root = doc.SelectSingleNode("PageStatus");
                XmlNode xnWall = root.SelectSingleNode("Wall");
                XmlNode xnBeam = root.SelectSingleNode("Beam");
                XmlNode xnFloor = root.SelectSingleNode("Floor");
                XmlNode xnPublic = root.SelectSingleNode("Public");

                // RuleWay 1 selects the pipe table in GetRuleOutDiameter, and any other value
                // selects the casing table. CheckPipe 1 makes GetExtendDist compare the diameter
                // with DNValue first.
                WallPageData.RuleWay = int.Parse(xnWall.Attributes["RuleWay"].Value);
                WallPageData.strPipeRule = xnWall.Attributes["PipeRule"].Value;
                WallPageData.strCasingRule = xnWall.Attributes["CasingRule"].Value;
                // Level sets how many rows above the matched one the pipe lookup moves: 低 one, 中
                // two, and any other text three.
                WallPageData.strLevel = xnWall.Attributes["Level"].Value;
                WallPageData.CheckPipe = int.Parse(xnWall.Attributes["CheckPipe"].Value);
                WallPageData.DNValue = xnWall.Attributes["DNValue"].Value;
                WallPageData.PipeValue = xnWall.Attributes["PipeValue"].Value;
                WallPageData.DuctValue = xnWall.Attributes["DuctValue"].Value;
                WallPageData.CableTrayValue = xnWall.Attributes["CableTrayValue"].Value;

                BeamPageData.RuleWay = int.Parse(xnBeam.Attributes["RuleWay"].Value);
                BeamPageData.strPipeRule = xnBeam.Attributes["PipeRule"].Value;
                BeamPageData.strCasingRule = xnBeam.Attributes["CasingRule"].Value;
                BeamPageData.strLevel = xnBeam.Attributes["Level"].Value;
                BeamPageData.CheckPipe = int.Parse(xnBeam.Attributes["CheckPipe"].Value);
                BeamPageData.DNValue = xnBeam.Attributes["DNValue"].Value;
                BeamPageData.PipeValue = xnBeam.Attributes["PipeValue"].Value;
                BeamPageData.DuctValue = xnBeam.Attributes["DuctValue"].Value;
                BeamPageData.CableTrayValue = xnBeam.Attributes["CableTrayValue"].Value;

                FloorPageData.RuleWay = int.Parse(xnFloor.Attributes["RuleWay"].Value);
                FloorPageData.strPipeRule = xnFloor.Attributes["PipeRule"].Value;
                FloorPageData.strCasingRule = xnFloor.Attributes["CasingRule"].Value;
                FloorPageData.strLevel = xnFloor.Attributes["Level"].Value;
                FloorPageData.CheckPipe = int.Parse(xnFloor.Attributes["CheckPipe"].Value);
                FloorPageData.DNValue = xnFloor.Attributes["DNValue"].Value;
                FloorPageData.PipeValue = xnFloor.Attributes["PipeValue"].Value;
                FloorPageData.DuctValue = xnFloor.Attributes["DuctValue"].Value;
                FloorPageData.CableTrayValue = xnFloor.Attributes["CableTrayValue"].Value;

                PublicPageData.selPage = xnPublic.Attributes["SelPage"].Value;
                // Flags are stored as ints parsed here. Numeric settings such as roundValue stay
                // strings and are parsed where they are used.
                PublicPageData.checkLevel = int.Parse(xnPublic.Attributes["CheckLevel"].Value);
                PublicPageData.strSelLevel = xnPublic.Attributes["SelLevel"].Value;
                PublicPageData.combineTolerance = xnPublic.Attributes["CombineTolerance"].Value;
                PublicPageData.poleAdd = xnPublic.Attributes["PoleAdd"].Value;
                PublicPageData.checkTrans = int.Parse(xnPublic.Attributes["CheckTrans"].Value);
                PublicPageData.transValue = xnPublic.Attributes["TransValue"].Value;
                PublicPageData.checkRound = int.Parse(xnPublic.Attributes["CheckRound"].Value);
                PublicPageData.roundValue = xnPublic.Attributes["RoundValue"].Value;
                PublicPageData.checkWarm = int.Parse(xnPublic.Attributes["CheckWarm"].Value);
                PublicPageData.strPoleType = xnPublic.Attributes["PoleType"].Value;
                xr.Close();
            }
            else
            {
                // The clearances, tolerance, pole addition and square size are parsed as numbers (they
                // were empty, which no parse takes), and an opening with no clearance takes its size
                // from a file read: 50 mm clearances, the settings' own pole addition 50, 0 the rest.
                WallPageData.RuleWay = 1;
                // With no file, every page uses the pipe table at level 中 with no rule name chosen
                // and CheckPipe 0. Until a rule is set, the lookup finds no matching key and
                // GetExtendDist falls back to PipeValue 50.
                WallPageData.strPipeRule = "";
                WallPageData.strCasingRule = "";
                WallPageData.strLevel = "中";
                WallPageData.CheckPipe = 0;
                WallPageData.DNValue = "";
                WallPageData.PipeValue = "50";
                WallPageData.DuctValue = "50";
                WallPageData.CableTrayValue = "50";

                BeamPageData.RuleWay = 1;
                BeamPageData.strPipeRule = "";
                BeamPageData.strCasingRule = "";
                BeamPageData.strLevel = "中";
                BeamPageData.CheckPipe = 0;
                BeamPageData.DNValue = "";
                BeamPageData.PipeValue = "50";
                BeamPageData.DuctValue = "50";
                BeamPageData.CableTrayValue = "50";

                FloorPageData.RuleWay = 1;
                FloorPageData.strPipeRule = "";
                FloorPageData.strCasingRule = "";
                FloorPageData.strLevel = "中";
                FloorPageData.CheckPipe = 0;
                FloorPageData.DNValue = "";
                FloorPageData.PipeValue = "50";
                FloorPageData.DuctValue = "50";
                FloorPageData.CableTrayValue = "50";

                PublicPageData.selPage = "Wall";
                PublicPageData.checkLevel = 0;
                PublicPageData.strSelLevel = "";
                PublicPageData.combineTolerance = "0";
                PublicPageData.poleAdd = "50";
                PublicPageData.checkTrans = 0;
                PublicPageData.transValue = "0";
                PublicPageData.checkRound = 1;
                // With roundValue 10, RoundValue rounds up to the next multiple of 10.
                PublicPageData.roundValue = "10";
                PublicPageData.checkWarm = 1;
                PublicPageData.strPoleType = "";
            }
        }

        /// <summary>
        /// 按取整值向上取整
        /// </summary>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public static double RoundValue(double dValue)
        {
            // First rounds to a whole number with halves going away from zero, so 122.5 becomes
            // 123. The decimal cast throws for NaN or infinity.
            dValue = (double)Math.Round((decimal)dValue, 0, MidpointRounding.AwayFromZero);
            double dRtValue = 0;
            // The remainder against the step decides the result. With roundValue 10, 123 leaves 3,
            // so 7 is added and 130 is returned; 120 leaves 0 and is returned as it is. A step of
            // 0 makes % give NaN, which also returns the whole-number value unchanged. A
            // non-integer roundValue makes int.Parse throw.
            double dTenPon = dValue % int.Parse(PublicPageData.roundValue);
            if (dTenPon == 0 || double.IsNaN(dTenPon))
            {
                dRtValue = dValue;
            }
            else
            {
                double dCardTenPon = int.Parse(PublicPageData.roundValue) - dTenPon;
                dRtValue = dValue + dCardTenPon;
            }
            return dRtValue;
        }

        /// <summary>
        /// 计算保温层厚度
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static double CalcInsulationThickness(Element elem)
        {
            // Any element other than Pipe or Duct returns 0, as does one whose parameter is absent
            // or has no value.
            double dThickness = 0;

            //保温层存在于管道 风管
            if (!(elem is Pipe) && !(elem is Duct))
                return dThickness;

            Parameter param = elem.GetParameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS);
            if (param != null && param.HasValue)
            {
                // Doubling adds the layer on both sides of the section. The value stays in the
                // parameter's internal units.
                dThickness = param.AsDouble() * 2;
            }

            return dThickness;
        }

        /// <summary>
        /// 查找规则倍数
        /// </summary>
        public static void GetRuleOutDiameter(double dDiameter, ref double dW, PageData pageData, ref bool isOutBound)
        {
            // flag records whether a row was chosen. If it is still 0 at the end, because no rule
            // key matched or no row fitted, isOutBound is set. isOutBound is never set back to
            // false here, so the caller must pass it in as false.
            int flag = 0;
            if (pageData.RuleWay == 1)//管道
            {
                // Only the entry whose key equals the page's chosen rule is searched. The inner
                // breaks leave only the row loop.
                foreach (var ruleData in xmlPipeRuleData)
                {
                    if (ruleData.Key == pageData.strPipeRule)
                    {
                        for (int i = 0; i < ruleData.Value.Count; i++)
                        {
                            var data = ruleData.Value[i];
                            // An exact match compares text, so the diameter's ToString must equal
                            // the stored DN: 100 matches "100", but 100.5 matches only "100.5".
                            if (data.strDN == dDiameter.ToString())//有单行匹配
                            {
                                PipeRuleData pipeRuleData = new PipeRuleData();
                                // The level moves the pick up the table from the matched row. With
                                // rows DN 15, 20, 25, 32, 40, 50 and diameter 25 at index 2, 低
                                // takes 32, 中 takes 40 and any other level 50. A target row past
                                // the end makes the lookup out of bound.
                                if (pageData.strLevel == "低")
                                {
                                    if (i + 1 < ruleData.Value.Count)
                                    {
                                        pipeRuleData = ruleData.Value[i + 1];
                                        flag = 1;
                                    }
                                    else
                                    {
                                        isOutBound = true;
                                        break;
                                    }
                                }
                                else if (pageData.strLevel == "中")
                                {
                                    if (i + 2 < ruleData.Value.Count)
                                    {
                                        pipeRuleData = ruleData.Value[i + 2];
                                        flag = 1;
                                    }
                                    else
                                    {
                                        isOutBound = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (i + 3 < ruleData.Value.Count)
                                    {
                                        pipeRuleData = ruleData.Value[i + 3];
                                        flag = 1;
                                    }
                                    else
                                    {
                                        isOutBound = true;
                                        break;
                                    }
                                }
                                // dW receives the D of the picked row, not of the matched one.
                                dW = double.Parse(pipeRuleData.strD);
                                break;
                            }
                            else//无单行匹配
                            {
                                // Without an exact match, the diameter is tested against each
                                // consecutive pair with both bounds exclusive. A pair that fits
                                // counts from its upper row, so 22 between 20 and 25 at 中 takes
                                // index 1+1+2, which is 40 in the table above.
                                if (i + 1 < ruleData.Value.Count)
                                {
                                    if (dDiameter > double.Parse(data.strDN) && dDiameter < double.Parse(ruleData.Value[i + 1].strDN))
                                    {
                                        PipeRuleData pipeRuleData = new PipeRuleData();
                                        if (pageData.strLevel == "低")
                                        {
                                            if (i + 2 < ruleData.Value.Count)
                                            {
                                                pipeRuleData = ruleData.Value[i + 1 + 1];
                                                flag = 1;
                                            }
                                            else
                                            {
                                                isOutBound = true;
                                                break;
                                            }
                                        }
                                        else if (pageData.strLevel == "中")
                                        {
                                            if (i + 3 < ruleData.Value.Count)
                                            {
                                                pipeRuleData = ruleData.Value[i + 1 + 2];
                                                flag = 1;
                                            }
                                            else
                                            {
                                                isOutBound = true;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            if (i + 4 < ruleData.Value.Count)
                                            {
                                                pipeRuleData = ruleData.Value[i + 1 + 3];
                                                flag = 1;
                                            }
                                            else
                                            {
                                                isOutBound = true;
                                                break;
                                            }
                                        }
                                        dW = double.Parse(pipeRuleData.strD);
                                        break;
                                    }
                                }
                                else
                                {
                                    // Reaching the last row without a match marks the lookup out
                                    // of bound. This covers a diameter below the first DN, above
                                    // the last, or not fitting any pair.
                                    isOutBound = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else//套管
            {
                // The casing table ignores the level. An exact match returns that row's D, and a
                // diameter strictly between two rows returns the upper row's D, so 90 between DN80
                // and DN100 takes the DN100 row.
                foreach (var ruleData in xmlCasingRuleData)
                {
                    if (ruleData.Key == pageData.strCasingRule)
                    {
                        for (int i = 0; i < ruleData.Value.Count; i++)
                        {
                            var data = ruleData.Value[i];
                            if (data.strDN == "DN" + dDiameter.ToString())//有单行匹配
                            {
                                dW = double.Parse(data.strD);
                                flag = 1;
                                break;
                            }
                            else//无单行匹配
                            {
                                if (i + 1 < ruleData.Value.Count)
                                {
                                    // Remove(0, 2) drops the first two characters of the row name
                                    // before parsing, so every row name must have exactly two
                                    // characters before the number.
                                    if (dDiameter > double.Parse(data.strDN.Remove(0, 2)) && dDiameter < double.Parse(ruleData.Value[i + 1].strDN.Remove(0, 2)))
                                    {
                                        dW = double.Parse(ruleData.Value[i + 1].strD);
                                        flag = 1;
                                        break;
                                    }
                                }
                                else
                                {
                                    isOutBound = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // This also covers a chosen rule name missing from the loaded dictionary, and
            // dictionaries that were never loaded.
            if (flag == 0)
                isOutBound = true;
        }

        /// <summary>
        /// 获取延伸值
        /// </summary>
        /// <param name="m_cutDia"></param>
        /// <returns></returns>
        public static double GetExtendDist(double m_cutDia, PageData pageData)
        {
            // m_cutDia is in feet, and multiplying by 304.8 gives the millimetres compared with DN
            // values and rule diameters.
            double dExtendDist = 0;
            bool isOutBound = false;

            if (pageData.CheckPipe == 1)//管道模型开洞
            {
                // With CheckPipe 1, a diameter above DNValue skips the tables and uses PipeValue
                // as the clearance. DNValue must then parse as a number, or double.Parse throws.
                if (m_cutDia * 304.8 > double.Parse(pageData.DNValue))//比较管道DN值与自定义的值大小
                {
                    dExtendDist = Convert.ToDouble(pageData.PipeValue);
                }
                else
                {
                    GetRuleOutDiameter(m_cutDia * 304.8, ref dExtendDist, pageData, ref isOutBound);

                    // A failed lookup uses PipeValue directly as the clearance.
                    if (isOutBound)//超出边界值使用留洞面积
                    {
                        dExtendDist = Convert.ToDouble(pageData.PipeValue);
                    }
                    else
                    {
                        // The table gives an outer diameter, so the clearance on each side is half
                        // of what it adds. A 100 mm cut with a looked-up D of 159 gives (159 -
                        // 100) / 2 = 29.5.
                        dExtendDist = (dExtendDist - (m_cutDia * 304.8)) / 2;
                    }
                }
            }
            else
            {
                // When CheckPipe is not 1, every diameter goes through the tables, with the same
                // fallback and halving as above.
                GetRuleOutDiameter(m_cutDia * 304.8, ref dExtendDist, pageData, ref isOutBound);

                if (isOutBound)//超出边界值使用留洞面积
                {
                    dExtendDist = Convert.ToDouble(pageData.PipeValue);
                }
                else
                {
                    dExtendDist = (dExtendDist - (m_cutDia * 304.8)) / 2;
                }
            }

            // A result from the table path is in millimetres, not feet.
            return dExtendDist;
        }


    }
}
