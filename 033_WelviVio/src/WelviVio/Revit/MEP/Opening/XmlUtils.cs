/*
 * Stores pipe-opening records for walls, floors and beams, along with casing settings, in XML
 * files read and written through XmlDocument. Casing defaults come from ConfigData.xml under the
 * application root. Everything else lives in a per-project data file with a DocumentElement root,
 * laid out by CreateDataFile as one ItemFile per document name. Each ItemFile holds WallOpening
 * and FloorOpening groups that contain WallOpening, FloorOpening, BeamOpening and LinkDocFileName
 * lists. A record is an element named "item" plus its Guid, with one attribute per field, and the
 * Add, Update and Read methods share that attribute set. Every call loads the file afresh and
 * saves it back, so nothing is kept between calls.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using DBService;
using Assist;

namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// Every member is static and the class holds no fields. When two calls overlap, each loads its
    /// own copy of the file, and the later save replaces whatever the earlier one wrote.
    /// </summary>
    public class XmlUtils
    {
        /// <summary>
        /// 获取自动生成套管属性
        /// </summary>
        public static bool AutoCreateCasing()
        {
            // Reads ConfigData.xml through GetOpeningSetNode. Nothing here checks for a missing
            // CasingSetting node or a missing attribute, so either case reaches the caller as an
            // exception. Convert.ToBoolean accepts True or False in any letter case and throws
            // FormatException on any other text.
            return Convert.ToBoolean((GetOpeningSetNode("CasingSetting")).Attributes["AutoCreateCasing"].Value);
        }

        /// <summary>
        /// 获取开洞设置节点
        /// </summary>
        public static XmlNode GetOpeningSetNode(string sType)
        {
            XmlNode node = null;
            // The file is loaded from disk on every call, so an edit to ConfigData.xml takes
            // effect on the next call without any reload step.
            string sAppRootPath = AssistFunc.GetAppRootPath();
            string sPath = sAppRootPath + @"\WelviVio\ConfigData.xml";
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(sPath);
            // SelectSingleNode on the document matches only a root element named Opening. Any
            // other root gives null, and the foreach below then throws NullReferenceException,
            // which this method does not catch.
            XmlNode xmlList = xmlDoc.SelectSingleNode("Opening");
            // The loop does not stop at a match, so when several children share the name sType the
            // last one is returned. With no match the result stays null, which GetCastingType
            // checks for and AutoCreateCasing does not.
            foreach (XmlNode item in xmlList)
            {
                if (item.Name == sType)
                {
                    node = item;
                }

            }
            return node;
        }

        /// <summary>
        /// 获取管道与洞边界距离
        /// </summary>
        public static double GetCircleOutSize(CutType ct, HostType ht)
        {
            try
            {
                // Each call builds a fresh OfferConfigData from the file that InitConfigDataFile
                // names, so the distance always reflects that file as it is at the moment of the
                // call.
                string sFileName = ConfigDataOperate.InitConfigDataFile();
                ConfigDataOperate.OfferConfigData odConfigData = new ConfigDataOperate.OfferConfigData(sFileName);
                return odConfigData.CircelOpeningDist2Pipe;
            }
            catch
            {
            }
            // Any exception while locating or reading the configuration is swallowed and 0.0 is
            // returned. Callers cannot tell this from a configured distance of zero.
            return 0.0;
           
        }

        /// <summary>
        /// 获取管道与洞边界距离
        /// </summary>
        public static RectOutSize GetRectOutSize(CutType ct, HostType ht)
        {
            // All four sides start at zero, so a failure inside the try still returns a fully
            // defined margin rather than partly set values.
            RectOutSize outSize = new RectOutSize();
            outSize.Top = outSize.Bottom = outSize.Left = outSize.Right = 0.0;
            try
            {
              
                string sFileName = ConfigDataOperate.InitConfigDataFile();
                ConfigDataOperate.OfferConfigData odConfigData = new ConfigDataOperate.OfferConfigData(sFileName);
                // All four sides receive the same RectOpeningDist2Pipe value. For example, a
                // configured 50 gives Top = Bottom = Left = Right = 50.
                outSize.Top = outSize.Bottom = outSize.Left = outSize.Right = odConfigData.RectOpeningDist2Pipe;
            }
            catch
            {
            }
            return outSize;

        }

        /// <summary>
        /// Reads the casing type from ConfigData.xml, unlike ReadCasingType, which reads a
        /// per-project data file. Soft is the result when no CasingSetting node exists. A node
        /// present without a CasingType attribute, or holding text that is not an integer, throws
        /// out of this method.
        /// </summary>
        public static CasingType GetCastingType()
        {
            CasingType ct = CasingType.Soft;
            XmlNode xnOpeningSet = null;
            xnOpeningSet = GetOpeningSetNode("CasingSetting");
            if (xnOpeningSet != null)
            {
                // Any integer is cast to CasingType, including one that matches no named member of
                // the enum.
                ct = (CasingType)Convert.ToInt32(xnOpeningSet.Attributes["CasingType"].Value);
            }
            return ct;
        }

        /// <summary>
        /// 创建新的数据文件
        /// </summary>
        public static void CreateDataFile(string fileName, Document doc)
        {
            // Only a missing file is created. An existing file is left exactly as it is, so
            // document names that appear later get no ItemFile element from this method.
            FileInfo fi = new FileInfo(fileName);
            if (fi.Exists == false)
            {
                XmlDocument settingDoc = new XmlDocument();
                XmlNode xmldecl = settingDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                settingDoc.AppendChild(xmldecl);
                XmlElement xnfather0 = settingDoc.CreateElement("", "DocumentElement", "");
                settingDoc.AppendChild(xnfather0);
                // CasingSetting is written without attributes. IsCreateCasing and ReadCasingType
                // get no value from it until SetAutoCasing and SetCasingType have written their
                // attributes.
                xnfather0.AppendChild(settingDoc.CreateElement("CasingSetting"));
                // One ItemFile is written for each name in this list, in list order. A repeated
                // name yields two ItemFile elements, and GetXmlItemNodeByFileName, which uses
                // SelectSingleNode, then only ever finds the first of them.
                List<string> lstStrFileName = ConfigDataOperate.GetDocAndLinkDocFileName(doc);
                foreach (string sFileName in lstStrFileName)
                {
                    XmlElement xeFileNode = settingDoc.CreateElement("ItemFile");
                    xnfather0.AppendChild(xeFileNode);
                    XmlAttribute xaDocFileName = settingDoc.CreateAttribute("DocFileName");
                    xaDocFileName.Value = sFileName;
                    xeFileNode.Attributes.Append(xaDocFileName);
                    // Two outer groups, WallOpening and FloorOpening, are created under each
                    // ItemFile. They share their names with two of the inner lists created below.
                    List<XmlElement> lstXmlElements = new List<XmlElement>();
                    lstXmlElements.Add(settingDoc.CreateElement("WallOpening"));
                    lstXmlElements.Add(settingDoc.CreateElement("FloorOpening"));
                    // Each outer group receives the same four empty lists. The Add methods append
                    // records to the inner WallOpening, FloorOpening or BeamOpening list of
                    // whichever outer group GetXmlItemNodeByFileName returns.
                    foreach (XmlElement element in lstXmlElements)
                    {
                        xeFileNode.AppendChild(element);
                        XmlElement xeWallNode = settingDoc.CreateElement("WallOpening");
                        XmlElement xeFloorNode = settingDoc.CreateElement("FloorOpening");
                        XmlElement xeBeamNode = settingDoc.CreateElement("BeamOpening");
                        XmlElement xeLinkNode = settingDoc.CreateElement("LinkDocFileName");
                        element.AppendChild(xeWallNode);
                        element.AppendChild(xeFloorNode);
                        element.AppendChild(xeBeamNode);
                        element.AppendChild(xeLinkNode);
                    }
                }

                // Save writes the UTF-8 declaration created above as the first line of the new
                // file.
                settingDoc.Save(fileName);
            }
        }

        /// <summary>
        /// 获取文件名指向的结点
        /// </summary>
        public static XmlNode GetXmlItemNodeByFileName(XmlDocument xmlDoc, string strDocFileName, bool bValidNode = true)
        {
            try
            {
                // The name passes through ToXPathLiteral, so a name containing an apostrophe still
                // forms a valid XPath string. For example, model.rvt gives
                // ItemFile[@DocFileName='model.rvt']/.
                string sSelect1 = String.Format("ItemFile[@DocFileName={0}]/",
                                           ToXPathLiteral(strDocFileName));
                // With bValidNode true, the path ends at the ItemFile's outer WallOpening group.
                // Otherwise it ends at a child named BeamOpening directly under ItemFile. The
                // leading // matches DocumentElement at any depth, and callers then search the
                // returned node's children for their list.
                string sSelect2 = "//DocumentElement/" + sSelect1 + (bValidNode ? "WallOpening" : "BeamOpening");
                // SelectSingleNode returns the first match in document order, or null when nothing
                // matches. An XPath error is caught below and also gives null.
                return xmlDoc.SelectSingleNode(sSelect2);
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Quotes a string as an XPath 1.0 literal, a form that has no escape for a quote inside
        /// it. Without an apostrophe the value is wrapped in single quotes, and null gives ''.
        /// Otherwise each apostrophe splits the string and is rejoined as a double-quoted piece, so
        /// A'B.rvt becomes concat('A', "'", 'B.rvt').
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (value == null || !value.Contains("'"))
            {
                return "'" + value + "'";
            }
            // The split works for any number of apostrophes. For example, A'B'C becomes
            // concat('A', "'", 'B', "'", 'C'), and double quotes already in the value need no
            // treatment inside the single-quoted pieces.
            return "concat('" + value.Replace("'", "', \"'\", '") + "')";
        }

        /// <summary>
        /// 解析文件名
        /// </summary>
        public static string SplitPathName(string strPathName)
        {
            try
            {
                string sFileName = "";
                // Takes the text between the last backslash and the last dot. In C:\p\model.rvt
                // the backslash is at 4 and the dot at 10, so Substring(5, 5) gives model. With no
                // backslash the start is 0, so model.rvt also gives model.
                int iBg = strPathName.LastIndexOf('\\');
                int iEnd = strPathName.LastIndexOf('.');
                sFileName = strPathName.Substring(iBg + 1, iEnd - iBg - 1);
                return sFileName;
            }
            catch
            {

            }
            // When there is no dot, or the last dot comes before the last backslash, the computed
            // length is negative and Substring throws. A null argument throws too, and in every
            // such case the empty string here is the result.
            return "";
        }

        /// <summary>
        /// 读取自动生成时根据链接文件中的设置
        /// </summary>
        public static bool IsCreateCasing(string fileName)
        {
            // Reads the per-project data file rather than ConfigData.xml, and the result defaults
            // to false.
            bool autoCreateCasing = false;
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.Load(fileName);
                // Only direct children of DocumentElement are examined, and the first
                // CasingSetting found wins. If there is no CasingSetting child, false is returned
                // without a message.
                XmlNode xnList = (xd.SelectSingleNode("DocumentElement"));
                foreach (XmlNode xn0 in xnList)
                {
                    if (xn0.Name == "CasingSetting")
                    {
                        // A missing AutoCreateCasing attribute makes .Value throw
                        // NullReferenceException; this is the case in a file fresh from
                        // CreateDataFile. Text other than True or False throws FormatException.
                        // Either error is shown in a message box, and false is returned.
                        autoCreateCasing = Convert.ToBoolean(xn0.Attributes["AutoCreateCasing"].Value);
                        break;
                    }
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return autoCreateCasing;
        }

        public static CasingType ReadCasingType(string fileName)
        {
            // Soft is the result when no CasingSetting child exists or when reading fails. A
            // failure also shows a message box, so the caller still receives a usable value.
            CasingType casingtype = CasingType.Soft;
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.Load(fileName);
                XmlNode xnList = (xd.SelectSingleNode("DocumentElement"));
                foreach (XmlNode xn0 in xnList)
                {
                    if (xn0.Name == "CasingSetting")
                    {
                        // The attribute text must parse as an integer, and any integer is cast to
                        // CasingType. A missing attribute, as in a file fresh from CreateDataFile,
                        // lands in the catch.
                        casingtype = (CasingType)Convert.ToInt32(xn0.Attributes["CasingType"].Value);
                        break;
                    }
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return casingtype;
        }

        /// <summary>
        /// Finds one beam record by Guid, matching the element name "item" plus the Guid's default
        /// hyphenated text. The search covers only BeamOpening elements that are direct children of
        /// DocumentElement, and the first matching name wins. Null comes back when nothing matches,
        /// or after a message box when loading or parsing fails.
        /// </summary>
        public static DbBeamToBeOpened ReadBeamOpening(Guid id, string fileName)
        {
            DbBeamToBeOpened dbo = null;
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.Load(fileName);
                XmlNode xnList = (xd.SelectSingleNode("DocumentElement"));
                foreach (XmlNode xn0 in xnList)
                {
                    if (xn0.Name == "BeamOpening")
                    {
                        foreach (XmlNode xn1 in xn0.ChildNodes)
                        {
                            // The record is parsed only once its name matches, so a malformed
                            // record elsewhere in the list does not stop this lookup.
                            if (xn1.Name == "item" + id)
                            {
                                return ReadBeamOpening(xn1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return dbo;
        }

        /// <summary>
        /// Finds one wall record by Guid three levels below DocumentElement: a root child, then its
        /// children, then WallOpening lists among theirs. In the CreateDataFile layout this is
        /// ItemFile, then outer group, then inner WallOpening list. Every ItemFile and both outer
        /// groups are searched until the first element named "item" plus the Guid is found.
        /// </summary>
        public static DbWallToBeOpened ReadWallOpening(Guid id, string fileName)
        {
            DbWallToBeOpened dbo = null;
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.Load(fileName);
                XmlNode xnList = (xd.SelectSingleNode("DocumentElement"));
                foreach (XmlNode xn0 in xnList)
                {
                    foreach (XmlNode xn1 in xn0)
                    {
                        foreach (XmlNode xn2 in xn1)
                        {
                            // Only inner lists named WallOpening are searched. Records stored in
                            // FloorOpening or BeamOpening lists are never matched, even when their
                            // Guid is equal.
                            if (xn2.Name == "WallOpening")
                            {
                                foreach (XmlNode xn3 in xn2.ChildNodes)
                                {
                                    if (xn3.Name == "item" + id)
                                    {
                                        return ReadWallOpening(xn3);
                                    }
                                }
                           
                            }
                        }
               
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return dbo;

        }

        /// <summary>
        /// Finds one floor record by Guid, but only among FloorOpening elements directly under
        /// DocumentElement. id.ToString() yields the same default hyphenated text that the Add
        /// methods write. Null comes back when nothing matches, or after a message box when a step
        /// fails.
        /// </summary>
        public static DbFloorToBeOpened ReadFloorOpening(Guid id, string fileName)
        {
            DbFloorToBeOpened dbs = null;
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.Load(fileName);
                XmlNode xnList = (xd.SelectSingleNode("DocumentElement"));
                foreach (XmlNode xn0 in xnList)
                {
                    if (xn0.Name == "FloorOpening")
                    {
                        foreach (XmlNode xn1 in xn0.ChildNodes)
                        {
                            // The first element whose name matches is parsed and returned at once,
                            // so any later duplicate with the same Guid is never read.
                            if (xn1.Name == "item" + id.ToString())
                            {
                                return ReadFloorOpening(xn1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return dbs;
        }

        /// <summary>
        /// Collects wall records from inner WallOpening lists three levels down. The method returns
        /// as soon as the first such list, in document order, has been read, so only that one group
        /// contributes. The floor and beam list readers, by contrast, go on through every group.
        /// </summary>
        public static List<DbWallToBeOpened> ReadWallOpening(string fileName)
        {
            List<DbWallToBeOpened> lvdbToBeOpened = new List<DbWallToBeOpened>();
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.Load(fileName);
                XmlNode xnList = (xd.SelectSingleNode("DocumentElement"));
                foreach (XmlNode xn0 in xnList)
                {
                    foreach (XmlNode xn1 in xn0)
                    {
                        foreach (XmlNode xn2 in xn1)
                        {
                            if (xn2.Name == "WallOpening")
                            {
                                foreach (XmlNode xn in xn2)
                                {
                                    // A record that fails to parse throws out of the loop. The
                                    // catch then shows the message, and the records added before
                                    // the failure are still returned.
                                    DbWallToBeOpened dbToBeOpened = ReadWallOpening(xn);
                                    lvdbToBeOpened.Add(dbToBeOpened);
                                }
                                // Returning here ends every enclosing loop, so any WallOpening
                                // lists in later outer groups or later ItemFile elements are not
                                // read.
                                return lvdbToBeOpened;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return lvdbToBeOpened;
        }

        /// <summary>
        /// Collects floor records from every inner FloorOpening list three levels below
        /// DocumentElement, across all ItemFile elements and both outer groups. An empty list can
        /// mean either no records or a failure to load.
        /// </summary>
        public static List<DbFloorToBeOpened> ReadFloorOpening(string fileName)
        {
            List<DbFloorToBeOpened> lvdbToBeOpened = new List<DbFloorToBeOpened>();
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.Load(fileName);
                XmlNode xnList = (xd.SelectSingleNode("DocumentElement"));
                foreach (XmlNode xn0 in xnList)
                {
                    foreach (XmlNode xn1 in xn0)
                    {
                        foreach (XmlNode xn2 in xn1)
                        {
                            if (xn2.Name == "FloorOpening")
                            {
                                foreach (XmlNode xn in xn2.ChildNodes)
                                {
                                    // A record that fails to parse ends the whole scan. The
                                    // records collected before it are kept and returned after the
                                    // message box.
                                    DbFloorToBeOpened dbToBeOpened = ReadFloorOpening(xn);
                                    lvdbToBeOpened.Add(dbToBeOpened);
                                }
                                // This break ends only the scan of the current outer group's
                                // children. The enclosing loops continue, so the next outer group
                                // and the next ItemFile are read as well.
                                break;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return lvdbToBeOpened;
        }

        /// <summary>
        /// Gathers beam records the same way as the floor reader, from every inner BeamOpening list
        /// at the third level below DocumentElement.
        /// </summary>
        public static List<DbBeamToBeOpened> ReadBeamOpening(string fileName)
        {
            List<DbBeamToBeOpened> lvdbToBeOpened = new List<DbBeamToBeOpened>();
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.Load(fileName);
                XmlNode xnList = (xd.SelectSingleNode("DocumentElement"));
                foreach (XmlNode xn0 in xnList)
                {
                    foreach (XmlNode xn1 in xn0)
                    {
                        foreach (XmlNode xn2 in xn1)
                        {
                            if (xn2.Name == "BeamOpening")
                            {
                                foreach (XmlNode xn in xn2.ChildNodes)
                                {
                                    DbBeamToBeOpened dbToBeOpened = ReadBeamOpening(xn);
                                    lvdbToBeOpened.Add(dbToBeOpened);
                                }
                                // As in the floor reader, this break ends only the current group's
                                // child scan, not the outer loops.
                                break;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return lvdbToBeOpened;
        }

        /// <summary>
        /// Turns one record element into a DbWallToBeOpened by reading back the attributes that
        /// AddWallOpening writes. Every attribute is required except OpeningID and the VectorX/Y/Z
        /// trio. A missing one throws NullReferenceException from .Value, and a malformed number
        /// throws FormatException; both are left to the caller. Numbers and dates are parsed under
        /// the current culture, so a file should be read with the culture that wrote it.
        /// </summary>
        public static DbWallToBeOpened ReadWallOpening(XmlNode xn0)
        {
            double ptx = Convert.ToDouble(xn0.Attributes["PositionX"].Value);
            double pty = Convert.ToDouble(xn0.Attributes["PositionY"].Value);
            double ptz = Convert.ToDouble(xn0.Attributes["PositionZ"].Value);
            int hostid = Convert.ToInt32(xn0.Attributes["HostId"].Value);
            int pipeId = Convert.ToInt32(xn0.Attributes["PipeID"].Value);
            double p1 = Convert.ToDouble(xn0.Attributes["Parameter1"].Value);
            double p2 = Convert.ToDouble(xn0.Attributes["Parameter2"].Value);
            int sectionType = (int)Convert.ToDouble(xn0.Attributes["SectionType"].Value);
            OpeningStatus status = (OpeningStatus)Convert.ToInt32(xn0.Attributes["Status"].Value);
            string strRemarks = Convert.ToString(xn0.Attributes["OpeningRemarks"].Value);
            SectionParameter sectionParameter;
            // A section type of 1 builds the parameter from Parameter1 alone, and any other value
            // uses Parameter1 and Parameter2. Parameter2 is read above in both cases, so it must
            // always be present.
            if (sectionType == 1)
            {
                sectionParameter = new SectionParameter(p1);
            }
            else
            {
                sectionParameter = new SectionParameter(p1, p2);
            }

            double p11 = Convert.ToDouble(xn0.Attributes["Parameter11"].Value);
            double p12 = Convert.ToDouble(xn0.Attributes["Parameter12"].Value);
            double p13 = Convert.ToDouble(xn0.Attributes["Parameter13"].Value);
            double p14 = Convert.ToDouble(xn0.Attributes["Parameter14"].Value);
            BoxParameter boxParameter;
            // A BoxParameterType of 1 builds the box from Parameter11 alone, and any other value
            // uses Parameter11 through Parameter14. All four attributes are still required because
            // they are read before this test.
            if (((int)Convert.ToDouble(xn0.Attributes["BoxParameterType"].Value)) == 1)
            {
                boxParameter = new BoxParameter(p11);
            }
            else
            {
                boxParameter = new BoxParameter(p11, p12, p13, p14);
            }
            CutType cutType = (CutType)Convert.ToInt32(xn0.Attributes["CutType"].Value);
            HostType ht = (HostType)Convert.ToInt32(xn0.Attributes["HostType"].Value);
            string level = Convert.ToString(xn0.Attributes["Level"].Value);
            // The first constructor argument is passed as 0 for every record read from the file.
            // Position, host, pipe, section, box, cut, host type and level come from the
            // attributes parsed above.
            DbWallToBeOpened item = new DbWallToBeOpened(0, new Autodesk.Revit.DB.XYZ(ptx, pty, ptz), hostid, pipeId, sectionParameter, boxParameter, cutType, ht, level);
            item.Remark = strRemarks;
            item.Status = status;
            // The Guid is the text after "item" in the element name.
            item.Guid = Guid.Parse(CalcFileName(xn0.Name));
            // ReleaseTime is parsed with DateTime.Parse under the current culture. It must
            // therefore match the text that Date.ToString() produced when the record was added.
            item.Date = DateTime.Parse(xn0.Attributes["ReleaseTime"].Value);
            item.DrivePipeTypeName = xn0.Attributes["DrivePipeTypeName"].Value;
            item.AxisX = xn0.Attributes["AxisX"].Value;
            item.AxisY = xn0.Attributes["AxisY"].Value;
            item.MEPFileName = xn0.Attributes["MEPFileName"].Value;
            double startx = Convert.ToDouble(xn0.Attributes["PipeStartX"].Value);
            double starty = Convert.ToDouble(xn0.Attributes["PipeStartY"].Value);
            double startz = Convert.ToDouble(xn0.Attributes["PipeStartZ"].Value);
            item.PipeStartPoint = new XYZ(startx, starty, startz);
            double endx = Convert.ToDouble(xn0.Attributes["PipeEndX"].Value);
            double endy = Convert.ToDouble(xn0.Attributes["PipeEndY"].Value);
            double endz = Convert.ToDouble(xn0.Attributes["PipeEndZ"].Value);
            item.PipeEndPoint =  new XYZ(endx, endy, endz);
            // OpeningID is optional because AddWallOpening writes it only when the opening has
            // one. The text is parsed as an integer, so it must be the bare id number.
            if (xn0.Attributes["OpeningID"] != null)
            {
                item.OpeningID = new ElementId(Convert.ToInt32(xn0.Attributes["OpeningID"].Value));
            }
            // Only VectorX is checked. Once it is present, VectorY and VectorZ must be present as
            // well, since AddWallOpening writes the three together.
            if (xn0.Attributes["VectorX"] != null)
            {
                double x = Convert.ToDouble(xn0.Attributes["VectorX"].Value);
                double y = Convert.ToDouble(xn0.Attributes["VectorY"].Value);
                double z = Convert.ToDouble(xn0.Attributes["VectorZ"].Value);
                item.vtWallOrient = new XYZ(x, y, z);
            }
            // WallWidth, bEquipOpening and dOpeningThickness are required. bEquipOpening must read
            // True or False in any letter case, which matches what bool.ToString() writes.
            item.dWallWidth = Convert.ToDouble(xn0.Attributes["WallWidth"].Value);
            item.bEquipOpening = Convert.ToBoolean(xn0.Attributes["bEquipOpening"].Value);
            item.dOpeningThickness = Convert.ToDouble(xn0.Attributes["dOpeningThickness"].Value);
            return item;
        }

        /// <summary>
        /// Builds a DbFloorToBeOpened from one record written by AddFloorOpening. The same required
        /// and optional rules apply as in the wall reader, except that
        /// PipeConnAxisXOnSectionPlaneAng is required here in place of the wall-only orientation,
        /// width and thickness fields.
        /// </summary>
        public static DbFloorToBeOpened ReadFloorOpening(XmlNode xn0)
        {
            double ptx = Convert.ToDouble(xn0.Attributes["PositionX"].Value);
            double pty = Convert.ToDouble(xn0.Attributes["PositionY"].Value);
            double ptz = Convert.ToDouble(xn0.Attributes["PositionZ"].Value);
            int hostid = Convert.ToInt32(xn0.Attributes["HostId"].Value);
            int pipeId = Convert.ToInt32(xn0.Attributes["PipeID"].Value);
            double p1 = Convert.ToDouble(xn0.Attributes["Parameter1"].Value);
            double p2 = Convert.ToDouble(xn0.Attributes["Parameter2"].Value);
            int sectionType = (int)Convert.ToDouble(xn0.Attributes["SectionType"].Value);
            OpeningStatus status = (OpeningStatus)((int)Convert.ToDouble(xn0.Attributes["Status"].Value));
            SectionParameter sectionParameter;
            if (sectionType == 1)
            {
                sectionParameter = new SectionParameter(p1);
            }
            else
            {
                sectionParameter = new SectionParameter(p1, p2);
            }
            double p11 = Convert.ToDouble(xn0.Attributes["Parameter11"].Value);
            double p12 = Convert.ToDouble(xn0.Attributes["Parameter12"].Value);
            double p13 = Convert.ToDouble(xn0.Attributes["Parameter13"].Value);
            double p14 = Convert.ToDouble(xn0.Attributes["Parameter14"].Value);
            string strRemarks = Convert.ToString(xn0.Attributes["OpeningRemarks"].Value);
            BoxParameter boxParameter;
            // BoxParameterType is parsed with Convert.ToInt32 here, so 1.0 throws FormatException
            // instead of reading as 1 as it does in the wall reader.
            if (Convert.ToInt32(xn0.Attributes["BoxParameterType"].Value) == 1)
            {
                boxParameter = new BoxParameter(p11);
            }
            else
            {
                boxParameter = new BoxParameter(p11, p12, p13, p14);
            }
            CutType cutType = (CutType)Convert.ToInt32(xn0.Attributes["CutType"].Value);
            HostType ht = (HostType)Convert.ToInt32(xn0.Attributes["HostType"].Value);
            string level = Convert.ToString(xn0.Attributes["Level"].Value);
            DbFloorToBeOpened item = new DbFloorToBeOpened(0, new XYZ(ptx, pty, ptz), hostid, pipeId, sectionParameter, boxParameter, cutType, ht, level);
            item.Status = status;
            item.Remark = strRemarks;
            // The Guid comes from the element name through CalcFileName. When CalcFileName fails
            // it returns an empty string, and Guid.Parse then throws FormatException.
            item.Guid = Guid.Parse(CalcFileName(xn0.Name));
            item.Date = DateTime.Parse(xn0.Attributes["ReleaseTime"].Value);
            item.DrivePipeTypeName = xn0.Attributes["DrivePipeTypeName"].Value;
            item.AxisX = xn0.Attributes["AxisX"].Value;
            item.AxisY = xn0.Attributes["AxisY"].Value;
            item.MEPFileName = xn0.Attributes["MEPFileName"].Value;
            double startx = Convert.ToDouble(xn0.Attributes["PipeStartX"].Value);
            double starty = Convert.ToDouble(xn0.Attributes["PipeStartY"].Value);
            double startz = Convert.ToDouble(xn0.Attributes["PipeStartZ"].Value);
            item.PipeStartPoint = new XYZ(startx, starty, startz);
            double endx = Convert.ToDouble(xn0.Attributes["PipeEndX"].Value);
            double endy = Convert.ToDouble(xn0.Attributes["PipeEndY"].Value);
            double endz = Convert.ToDouble(xn0.Attributes["PipeEndZ"].Value);
            item.PipeEndPoint = new XYZ(endx, endy, endz);
            if (xn0.Attributes["OpeningID"] != null)
            {
                item.OpeningID = new ElementId(Convert.ToInt32(xn0.Attributes["OpeningID"].Value));
            }
            // PipeConnAxisXOnSectionPlaneAng has no presence check, so a floor record written
            // without it cannot be read.
            item.PipeConnAxisXOnSectionPlaneAng = Convert.ToDouble(xn0.Attributes["PipeConnAxisXOnSectionPlaneAng"].Value);
            return item;
        }

        /// <summary>
        /// Builds a DbBeamToBeOpened from one record written by AddBeamOpening. Only the shared
        /// attribute set is read, and OpeningID is the only optional attribute.
        /// </summary>
        public static DbBeamToBeOpened ReadBeamOpening(XmlNode xn0)
        {
            double ptx = Convert.ToDouble(xn0.Attributes["PositionX"].Value);
            double pty = Convert.ToDouble(xn0.Attributes["PositionY"].Value);
            double ptz = Convert.ToDouble(xn0.Attributes["PositionZ"].Value);
            int hostid = Convert.ToInt32(xn0.Attributes["HostId"].Value);
            int pipeId = Convert.ToInt32(xn0.Attributes["PipeID"].Value);
            double p1 = Convert.ToDouble(xn0.Attributes["Parameter1"].Value);
            double p2 = Convert.ToDouble(xn0.Attributes["Parameter2"].Value);
            int sectionType = (int)Convert.ToDouble(xn0.Attributes["SectionType"].Value);
            // Status must be integer text here, since Convert.ToInt32 rejects a value such as 2.0.
            OpeningStatus status = (OpeningStatus)Convert.ToInt32(xn0.Attributes["Status"].Value);
            SectionParameter sectionParameter;
            if (sectionType == 1)
            {
                sectionParameter = new SectionParameter(p1);
            }
            else
            {
                sectionParameter = new SectionParameter(p1, p2);
            }
            double p11 = Convert.ToDouble(xn0.Attributes["Parameter11"].Value);
            double p12 = Convert.ToDouble(xn0.Attributes["Parameter12"].Value);
            double p13 = Convert.ToDouble(xn0.Attributes["Parameter13"].Value);
            double p14 = Convert.ToDouble(xn0.Attributes["Parameter14"].Value);

            string strRemarks = Convert.ToString(xn0.Attributes["OpeningRemarks"].Value);
            BoxParameter boxParameter;
            // BoxParameterType is also parsed as an integer, so its text must have no fractional
            // part.
            if (Convert.ToInt32(xn0.Attributes["BoxParameterType"].Value) == 1)
            {
                boxParameter = new BoxParameter(p11);
            }
            else
            {
                boxParameter = new BoxParameter(p11, p12, p13, p14);
            }
            CutType cutType = (CutType)Convert.ToInt32(xn0.Attributes["CutType"].Value);
            HostType ht = (HostType)Convert.ToInt32(xn0.Attributes["HostType"].Value);
            string level = Convert.ToString(xn0.Attributes["Level"].Value);
            DbBeamToBeOpened item = new DbBeamToBeOpened(0, new XYZ(ptx, pty, ptz), hostid, pipeId, sectionParameter, boxParameter, cutType, ht, level);
            item.Remark = strRemarks;
            item.Status = status;
            // A record name that does not start with item is cut at its first underscore by
            // CalcFileName, and the remainder must still be Guid text.
            item.Guid = Guid.Parse(CalcFileName(xn0.Name));
            item.Date = DateTime.Parse(xn0.Attributes["ReleaseTime"].Value);
            item.DrivePipeTypeName = xn0.Attributes["DrivePipeTypeName"].Value;
            item.AxisX = xn0.Attributes["AxisX"].Value;
            item.AxisY = xn0.Attributes["AxisY"].Value;
            item.MEPFileName = xn0.Attributes["MEPFileName"].Value;
            double startx = Convert.ToDouble(xn0.Attributes["PipeStartX"].Value);
            double starty = Convert.ToDouble(xn0.Attributes["PipeStartY"].Value);
            double startz = Convert.ToDouble(xn0.Attributes["PipeStartZ"].Value);
            item.PipeStartPoint = new XYZ(startx, starty, startz);
            double endx = Convert.ToDouble(xn0.Attributes["PipeEndX"].Value);
            double endy = Convert.ToDouble(xn0.Attributes["PipeEndY"].Value);
            double endz = Convert.ToDouble(xn0.Attributes["PipeEndZ"].Value);
            item.PipeEndPoint = new XYZ(endx, endy, endz);
            if (xn0.Attributes["OpeningID"] != null)
            {
                item.OpeningID = new ElementId(Convert.ToInt32(xn0.Attributes["OpeningID"].Value));
            }
            return item;
        }

        /// <summary>
        /// 添加到文件中
        /// </summary>
        public static void AddWallOpening(string xmlPathName, DbWallToBeOpened opening)
        {

            try
            {
                // Appends a wall record to the list chosen from the opening's MEPFileName and
                // IsValid, then saves the whole file. With IsValid true, GetXmlItemNodeByFileName
                // returns the ItemFile's outer WallOpening group, and the record goes into that
                // group's inner WallOpening list.
                XmlDocument xmlitem = new XmlDocument();
                xmlitem.Load(xmlPathName);
                // If no ItemFile carries this MEPFileName, the node is null and the foreach throws
                // NullReferenceException. The catch shows the message and the file is not saved.
                XmlNode xnItem= GetXmlItemNodeByFileName(xmlitem, opening.MEPFileName, opening.IsValid);
                foreach (XmlNode subnode in xnItem)
                {
                    // The break means only the first child named WallOpening receives the record.
                    // If no such child exists, the loop ends without a change and the file is
                    // still saved as loaded.
                    if (subnode.Name == "WallOpening")
                    {
                        // The element name is "item" plus the Guid in its default hyphenated form,
                        // which is a legal XML name. The Read and Update methods find records by
                        // that exact name. Adding the same Guid twice creates two elements, and
                        // lookups by Guid then reach only the first.
                        XmlElement ele0 = xmlitem.CreateElement("item" + opening.Guid.ToString());
                        // Numbers are written with ToString() under the current culture, which the
                        // readers parse back with Convert under the same culture.
                        ele0.SetAttribute("PositionX", opening.Location.X.ToString());
                        ele0.SetAttribute("PositionY", opening.Location.Y.ToString());
                        ele0.SetAttribute("PositionZ", opening.Location.Z.ToString());
                        ele0.SetAttribute("HostId", opening.HostId.ToString());
                        ele0.SetAttribute("Parameter1", opening.SectionParameter.Parameter1.ToString());
                        ele0.SetAttribute("Parameter2", opening.SectionParameter.Parameter2.ToString());
                        ele0.SetAttribute("SectionType", ((int)opening.SectionParameter.SectionType).ToString());
                        ele0.SetAttribute("Status", ((int)opening.Status).ToString());
                        ele0.SetAttribute("Parameter11", opening.BoxParameter.Parameter1.ToString());
                        ele0.SetAttribute("Parameter12", opening.BoxParameter.Parameter2.ToString());
                        ele0.SetAttribute("Parameter13", opening.BoxParameter.Parameter3.ToString());
                        ele0.SetAttribute("Parameter14", opening.BoxParameter.Parameter4.ToString());
                        ele0.SetAttribute("CutType", ((int)opening.CutType).ToString());//开洞形状
                        ele0.SetAttribute("HostType", ((int)opening.HostType).ToString());
                        ele0.SetAttribute("BoxParameterType", ((int)opening.BoxParameter.SectionType).ToString());
                        ele0.SetAttribute("Level", opening.Level.ToString());
                        ele0.SetAttribute("OpeningRemarks", opening.Remark);
                        // ReleaseTime uses the current culture's default date format.
                        // UpdateWallOpeningToXML never rewrites it afterwards.
                        ele0.SetAttribute("ReleaseTime",opening.Date.ToString());
                        ele0.SetAttribute("PipeID", opening.PipeId.ToString());
                        // DrivePipeTypeName must be non-null because ToString() is called on it.
                        // AxisX, AxisY, MEPFileName and the remark are passed to SetAttribute
                        // without that call.
                        ele0.SetAttribute("DrivePipeTypeName", opening.DrivePipeTypeName.ToString());
                        ele0.SetAttribute("AxisX", opening.AxisX);
                        ele0.SetAttribute("AxisY", opening.AxisY);
                        ele0.SetAttribute("MEPFileName", opening.MEPFileName);
                        ele0.SetAttribute("PipeStartX", opening.PipeStartPoint.X.ToString());
                        ele0.SetAttribute("PipeStartY", opening.PipeStartPoint.Y.ToString());
                        ele0.SetAttribute("PipeStartZ", opening.PipeStartPoint.Z.ToString());
                        ele0.SetAttribute("PipeEndX", opening.PipeEndPoint.X.ToString());
                        ele0.SetAttribute("PipeEndY", opening.PipeEndPoint.Y.ToString());
                        ele0.SetAttribute("PipeEndZ", opening.PipeEndPoint.Z.ToString());
                        // OpeningID and the wall orientation are written only when set, and
                        // ReadWallOpening treats both as optional. UpdateWallOpeningToXML can
                        // change them later only if they were written here.
                        if (opening.OpeningID != null)
                        {
                            ele0.SetAttribute("OpeningID", opening.OpeningID.ToString());
                        }
                        if (opening.vtWallOrient != null)
                        {
                            ele0.SetAttribute("VectorX", opening.vtWallOrient.X.ToString());
                            ele0.SetAttribute("VectorY", opening.vtWallOrient.Y.ToString());
                            ele0.SetAttribute("VectorZ", opening.vtWallOrient.Z.ToString());
                        }
                        ele0.SetAttribute("WallWidth", opening.dWallWidth.ToString());
                        ele0.SetAttribute("bEquipOpening", opening.bEquipOpening.ToString());
                        ele0.SetAttribute("dOpeningThickness", opening.dOpeningThickness.ToString());
                        // Records are appended, so each list keeps its records in the order they
                        // were added. The list readers return them in that order.
                        subnode.AppendChild(ele0);
                        break;
                    }
                }

                xmlitem.Save(xmlPathName);

            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public static void AddBeamOpening(string fileName, DbBeamToBeOpened opening)
        {

            try
            {
                // Follows the same flow as AddWallOpening but targets the BeamOpening list among
                // the returned node's children. Beam records carry no orientation, width or
                // thickness fields.
                XmlDocument xmlitem = new XmlDocument();
                xmlitem.Load(fileName);
                XmlNode xnItem = GetXmlItemNodeByFileName(xmlitem, opening.MEPFileName, opening.IsValid);
                // A null node, meaning no ItemFile matches this MEPFileName, throws here. The
                // message box shows the error and nothing is saved.
                foreach (XmlNode subnode in xnItem)
                {
                    if (subnode.Name == "BeamOpening")
                    {
                        XmlElement ele0 = xmlitem.CreateElement("item" + opening.Guid.ToString());
                        ele0.SetAttribute("PositionX", opening.Location.X.ToString());
                        ele0.SetAttribute("PositionY", opening.Location.Y.ToString());
                        ele0.SetAttribute("PositionZ", opening.Location.Z.ToString());
                        ele0.SetAttribute("HostId", opening.HostId.ToString());
                        ele0.SetAttribute("Parameter1", opening.SectionParameter.Parameter1.ToString());
                        ele0.SetAttribute("Parameter2", opening.SectionParameter.Parameter2.ToString());
                        ele0.SetAttribute("SectionType", ((int)opening.SectionParameter.SectionType).ToString());
                        ele0.SetAttribute("Status", ((int)opening.Status).ToString());
                        ele0.SetAttribute("Parameter11", opening.BoxParameter.Parameter1.ToString());
                        ele0.SetAttribute("Parameter12", opening.BoxParameter.Parameter2.ToString());
                        ele0.SetAttribute("Parameter13", opening.BoxParameter.Parameter3.ToString());
                        ele0.SetAttribute("Parameter14", opening.BoxParameter.Parameter4.ToString());
                        ele0.SetAttribute("CutType", ((int)opening.CutType).ToString());
                        ele0.SetAttribute("HostType", ((int)opening.HostType).ToString());
                        ele0.SetAttribute("BoxParameterType", ((int)opening.BoxParameter.SectionType).ToString());
                        ele0.SetAttribute("Level", opening.Level.ToString());
                        ele0.SetAttribute("OpeningRemarks", opening.Remark);
                        ele0.SetAttribute("ReleaseTime", opening.Date.ToString());
                        ele0.SetAttribute("PipeID", opening.PipeId.ToString());
                        ele0.SetAttribute("DrivePipeTypeName", opening.DrivePipeTypeName.ToString());
                        ele0.SetAttribute("AxisX", opening.AxisX);
                        ele0.SetAttribute("AxisY", opening.AxisY);
                        ele0.SetAttribute("MEPFileName", opening.MEPFileName);
                        ele0.SetAttribute("PipeStartX", opening.PipeStartPoint.X.ToString());
                        ele0.SetAttribute("PipeStartY", opening.PipeStartPoint.Y.ToString());
                        ele0.SetAttribute("PipeStartZ", opening.PipeStartPoint.Z.ToString());
                        ele0.SetAttribute("PipeEndX", opening.PipeEndPoint.X.ToString());
                        ele0.SetAttribute("PipeEndY", opening.PipeEndPoint.Y.ToString());
                        ele0.SetAttribute("PipeEndZ", opening.PipeEndPoint.Z.ToString());
                        if (opening.OpeningID != null)
                        {
                            ele0.SetAttribute("OpeningID", opening.OpeningID.ToString());
                        }
                        subnode.AppendChild(ele0);
                        break;
                    }
                }

                // The file is saved even when no BeamOpening child was found, in which case its
                // content is written back unchanged.
                xmlitem.Save(fileName);

            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public static void AddFloorOpening(string fileName, DbFloorToBeOpened opening)
        {
            try
            {
                // Follows the same flow for floor records and also writes
                // PipeConnAxisXOnSectionPlaneAng, which ReadFloorOpening requires.
                XmlDocument xmlitem = new XmlDocument();
                xmlitem.Load(fileName);
                XmlNode xnItem = GetXmlItemNodeByFileName(xmlitem, opening.MEPFileName, opening.IsValid);
                foreach (XmlNode subnode in xnItem)
                {
                    if (subnode.Name == "FloorOpening")
                    {
                        XmlElement ele0 = xmlitem.CreateElement("item" + opening.Guid.ToString());
                        ele0.SetAttribute("PositionX", opening.Location.X.ToString());
                        ele0.SetAttribute("PositionY", opening.Location.Y.ToString());
                        ele0.SetAttribute("PositionZ", opening.Location.Z.ToString());
                        ele0.SetAttribute("HostId", opening.HostId.ToString());
                        ele0.SetAttribute("Parameter1", opening.SectionParameter.Parameter1.ToString());
                        ele0.SetAttribute("Parameter2", opening.SectionParameter.Parameter2.ToString());
                        ele0.SetAttribute("SectionType", ((int)opening.SectionParameter.SectionType).ToString());
                        ele0.SetAttribute("Status", ((int)opening.Status).ToString());
                        ele0.SetAttribute("Parameter11", opening.BoxParameter.Parameter1.ToString());
                        ele0.SetAttribute("Parameter12", opening.BoxParameter.Parameter2.ToString());
                        ele0.SetAttribute("Parameter13", opening.BoxParameter.Parameter3.ToString());
                        ele0.SetAttribute("Parameter14", opening.BoxParameter.Parameter4.ToString());
                        ele0.SetAttribute("CutType", ((int)opening.CutType).ToString());
                        ele0.SetAttribute("HostType", ((int)opening.HostType).ToString());
                        ele0.SetAttribute("BoxParameterType", ((int)opening.BoxParameter.SectionType).ToString());
                        ele0.SetAttribute("Level", opening.Level.ToString());
                        ele0.SetAttribute("OpeningRemarks", opening.Remark);
                        ele0.SetAttribute("ReleaseTime", opening.Date.ToString());
                        ele0.SetAttribute("PipeID", opening.PipeId.ToString());
                        ele0.SetAttribute("DrivePipeTypeName", opening.DrivePipeTypeName.ToString());
                        ele0.SetAttribute("AxisX", opening.AxisX);
                        ele0.SetAttribute("AxisY", opening.AxisY);
                        ele0.SetAttribute("MEPFileName", opening.MEPFileName);
                        ele0.SetAttribute("PipeStartX", opening.PipeStartPoint.X.ToString());
                        ele0.SetAttribute("PipeStartY", opening.PipeStartPoint.Y.ToString());
                        ele0.SetAttribute("PipeStartZ", opening.PipeStartPoint.Z.ToString());
                        ele0.SetAttribute("PipeEndX", opening.PipeEndPoint.X.ToString());
                        ele0.SetAttribute("PipeEndY", opening.PipeEndPoint.Y.ToString());
                        ele0.SetAttribute("PipeEndZ", opening.PipeEndPoint.Z.ToString());
                        if (opening.OpeningID != null)
                        {
                            ele0.SetAttribute("OpeningID", opening.OpeningID.ToString());
                        }
                        // This attribute is written unconditionally, so every floor record added
                        // here can be read back by ReadFloorOpening.
                        ele0.SetAttribute("PipeConnAxisXOnSectionPlaneAng", opening.PipeConnAxisXOnSectionPlaneAng.ToString());
                        subnode.AppendChild(ele0);
                        break;
                    }
                }

                // Unlike the wall and beam adders, a failure here is swallowed without any
                // message. If the failure happens before this line, nothing is saved.
                xmlitem.Save(fileName);

            }

            catch
            {
            }
        }

        public static void UpdateWallOpeningToXML(string fileName, DbWallToBeOpened opening)
        {
            try
            {
                // Rewrites the attributes of an existing wall record in place. The file is saved
                // only when the record is found; with no match, the method returns without saving
                // or reporting.
                XmlDocument xmlitem = new XmlDocument();
                xmlitem.Load(fileName);
                XmlNode xnItem = GetXmlItemNodeByFileName(xmlitem, opening.MEPFileName, opening.IsValid);
                foreach (XmlNode subnode in xnItem)
                {
                    if (subnode.Name == "WallOpening")
                    {
                        foreach (XmlNode nodechd in subnode.ChildNodes)
                        {
                            // Matches on the same "item" plus Guid name that AddWallOpening wrote,
                            // and the first element with that name is the one updated.
                            if (nodechd.Name == "item" + opening.Guid.ToString())
                            {
                                // Each assignment needs its attribute to exist already. If any is
                                // missing, for example OpeningID on a record first written without
                                // one, the NullReferenceException is swallowed. None of the
                                // changes reach the file, because Save runs only after every
                                // assignment.
                                nodechd.Attributes["PositionX"].Value =  opening.Location.X.ToString();
                                nodechd.Attributes["PositionY"].Value =  opening.Location.Y.ToString();
                                nodechd.Attributes["PositionZ"].Value =  opening.Location.Z.ToString();
                                nodechd.Attributes["HostId"].Value = opening.HostId.ToString();
                                nodechd.Attributes["Parameter1"].Value =  opening.SectionParameter.Parameter1.ToString();
                                nodechd.Attributes["Parameter2"].Value =  opening.SectionParameter.Parameter2.ToString();
                                nodechd.Attributes["SectionType"].Value = ((int)opening.SectionParameter.SectionType).ToString();
                                nodechd.Attributes["Status"].Value = ((int)opening.Status).ToString();
                                nodechd.Attributes["Parameter11"].Value = opening.BoxParameter.Parameter1.ToString();
                                nodechd.Attributes["Parameter12"].Value = opening.BoxParameter.Parameter2.ToString();
                                nodechd.Attributes["Parameter13"].Value = opening.BoxParameter.Parameter3.ToString();
                                nodechd.Attributes["Parameter14"].Value = opening.BoxParameter.Parameter4.ToString();
                                nodechd.Attributes["CutType"].Value = ((int)opening.CutType).ToString();
                                nodechd.Attributes["HostType"].Value = ((int)opening.HostType).ToString();
                                nodechd.Attributes["BoxParameterType"].Value = ((int)opening.BoxParameter.SectionType).ToString();
                                nodechd.Attributes["Level"].Value = opening.Level;
                                nodechd.Attributes["OpeningRemarks"].Value =  opening.Remark;
                                // ReleaseTime is not among the rewritten attributes, so the stored
                                // date stays as it was first written.
                                nodechd.Attributes["DrivePipeTypeName"].Value = opening.DrivePipeTypeName.ToString();
                                nodechd.Attributes["AxisX"].Value = opening.AxisX;
                                nodechd.Attributes["AxisY"].Value = opening.AxisY;
                                nodechd.Attributes["MEPFileName"].Value = opening.MEPFileName;
                                nodechd.Attributes["PipeStartX"].Value = opening.PipeStartPoint.X.ToString();
                                nodechd.Attributes["PipeStartY"].Value = opening.PipeStartPoint.Y.ToString();
                                nodechd.Attributes["PipeStartZ"].Value = opening.PipeStartPoint.Z.ToString();
                                nodechd.Attributes["PipeEndX"].Value = opening.PipeEndPoint.X.ToString();
                                nodechd.Attributes["PipeEndY"].Value = opening.PipeEndPoint.Y.ToString();
                                nodechd.Attributes["PipeEndZ"].Value = opening.PipeEndPoint.Z.ToString();
                                if (opening.OpeningID != null)
                                {
                                    // When the opening has no OpeningID, the stored attribute is
                                    // left as it was rather than removed.
                                    nodechd.Attributes["OpeningID"].Value = opening.OpeningID.ToString();
                                }
                                if (opening.vtWallOrient != null)
                                {
                                    nodechd.Attributes["VectorX"].Value = opening.vtWallOrient.X.ToString();
                                    nodechd.Attributes["VectorY"].Value = opening.vtWallOrient.Y.ToString();
                                    nodechd.Attributes["VectorZ"].Value = opening.vtWallOrient.Z.ToString();
                                }
                                nodechd.Attributes["WallWidth"].Value = opening.dWallWidth.ToString();
                                nodechd.Attributes["bEquipOpening"].Value = opening.bEquipOpening.ToString();
                                nodechd.Attributes["dOpeningThickness"].Value = opening.dOpeningThickness.ToString();
                                // Save and return sit inside the match, so an unmatched Guid
                                // leaves the file on disk untouched.
                                xmlitem.Save(fileName);
                                return;
                            }
                        }
                    }
                }
               

            }
            catch
            {
            }
        }

        public static void UpdateFloorOpeningToXML(string fileName, DbFloorToBeOpened opening)
        {
            try
            {
                // The floor counterpart of UpdateWallOpeningToXML. It has the same all-or-nothing
                // save and silent failure, and it also rewrites PipeConnAxisXOnSectionPlaneAng.
                XmlDocument xmlitem = new XmlDocument();
                xmlitem.Load(fileName);
                XmlNode xnItem = GetXmlItemNodeByFileName(xmlitem, opening.MEPFileName, opening.IsValid);
                foreach (XmlNode subnode in xnItem)
                {
                    if (subnode.Name == "FloorOpening")
                    {
                        foreach (XmlNode nodechd in subnode.ChildNodes)
                        {
                            if (nodechd.Name == "item" + opening.Guid.ToString())
                            {
                                nodechd.Attributes["PositionX"].Value = opening.Location.X.ToString();
                                nodechd.Attributes["PositionY"].Value = opening.Location.Y.ToString();
                                nodechd.Attributes["PositionZ"].Value = opening.Location.Z.ToString();
                                nodechd.Attributes["HostId"].Value = opening.HostId.ToString();
                                nodechd.Attributes["Parameter1"].Value = opening.SectionParameter.Parameter1.ToString();
                                nodechd.Attributes["Parameter2"].Value = opening.SectionParameter.Parameter2.ToString();
                                nodechd.Attributes["SectionType"].Value = ((int)opening.SectionParameter.SectionType).ToString();
                                nodechd.Attributes["Status"].Value = ((int)opening.Status).ToString();
                                nodechd.Attributes["Parameter11"].Value = opening.BoxParameter.Parameter1.ToString();
                                nodechd.Attributes["Parameter12"].Value = opening.BoxParameter.Parameter2.ToString();
                                nodechd.Attributes["Parameter13"].Value = opening.BoxParameter.Parameter3.ToString();
                                nodechd.Attributes["Parameter14"].Value = opening.BoxParameter.Parameter4.ToString();
                                nodechd.Attributes["CutType"].Value = ((int)opening.CutType).ToString();
                                nodechd.Attributes["HostType"].Value = ((int)opening.HostType).ToString();
                                nodechd.Attributes["BoxParameterType"].Value = ((int)opening.BoxParameter.SectionType).ToString();
                                nodechd.Attributes["Level"].Value = opening.Level;
                                nodechd.Attributes["OpeningRemarks"].Value = opening.Remark;
                                nodechd.Attributes["DrivePipeTypeName"].Value = opening.DrivePipeTypeName.ToString();
                                nodechd.Attributes["AxisX"].Value = opening.AxisX;
                                nodechd.Attributes["AxisY"].Value = opening.AxisY;
                                nodechd.Attributes["MEPFileName"].Value = opening.MEPFileName;
                                nodechd.Attributes["PipeStartX"].Value = opening.PipeStartPoint.X.ToString();
                                nodechd.Attributes["PipeStartY"].Value = opening.PipeStartPoint.Y.ToString();
                                nodechd.Attributes["PipeStartZ"].Value = opening.PipeStartPoint.Z.ToString();
                                nodechd.Attributes["PipeEndX"].Value = opening.PipeEndPoint.X.ToString();
                                nodechd.Attributes["PipeEndY"].Value = opening.PipeEndPoint.Y.ToString();
                                nodechd.Attributes["PipeEndZ"].Value = opening.PipeEndPoint.Z.ToString();
                                if (opening.OpeningID != null)
                                {
                                    nodechd.Attributes["OpeningID"].Value = opening.OpeningID.ToString();
                                }
                                // This attribute must already exist on the record, which holds for
                                // any record written by AddFloorOpening.
                                nodechd.Attributes["PipeConnAxisXOnSectionPlaneAng"].Value = opening.PipeConnAxisXOnSectionPlaneAng.ToString();
                                // Saving happens only after every attribute has been assigned, so
                                // a failed update leaves the file as it was.
                                xmlitem.Save(fileName);
                                return;
                            }
                        }
                    }
                }
               
            }
            catch
            {
            }
        }

        public static void UpdateBeamOpeningToXML(string fileName, DbBeamToBeOpened opening)
        {
            try
            {
                // The beam counterpart, which rewrites only the shared attribute set and leaves
                // ReleaseTime as stored.
                XmlDocument xmlitem = new XmlDocument();
                xmlitem.Load(fileName);
                XmlNode xnItem = GetXmlItemNodeByFileName(xmlitem, opening.MEPFileName, opening.IsValid);
                foreach (XmlNode subnode in xnItem)
                {
                    if (subnode.Name == "BeamOpening")
                    {
                        foreach (XmlNode nodechd in subnode.ChildNodes)
                        {
                            if (nodechd.Name == "item" + opening.Guid.ToString())
                            {
                                nodechd.Attributes["PositionX"].Value = opening.Location.X.ToString();
                                nodechd.Attributes["PositionY"].Value = opening.Location.Y.ToString();
                                nodechd.Attributes["PositionZ"].Value = opening.Location.Z.ToString();
                                nodechd.Attributes["HostId"].Value = opening.HostId.ToString();
                                nodechd.Attributes["Parameter1"].Value = opening.SectionParameter.Parameter1.ToString();
                                nodechd.Attributes["Parameter2"].Value = opening.SectionParameter.Parameter2.ToString();
                                nodechd.Attributes["SectionType"].Value = ((int)opening.SectionParameter.SectionType).ToString();
                                nodechd.Attributes["Status"].Value = ((int)opening.Status).ToString();
                                nodechd.Attributes["Parameter11"].Value = opening.BoxParameter.Parameter1.ToString();
                                nodechd.Attributes["Parameter12"].Value = opening.BoxParameter.Parameter2.ToString();
                                nodechd.Attributes["Parameter13"].Value = opening.BoxParameter.Parameter3.ToString();
                                nodechd.Attributes["Parameter14"].Value = opening.BoxParameter.Parameter4.ToString();
                                nodechd.Attributes["CutType"].Value = ((int)opening.CutType).ToString();
                                nodechd.Attributes["HostType"].Value = ((int)opening.HostType).ToString();
                                nodechd.Attributes["BoxParameterType"].Value = ((int)opening.BoxParameter.SectionType).ToString();
                                nodechd.Attributes["Level"].Value = opening.Level;
                                nodechd.Attributes["OpeningRemarks"].Value = opening.Remark;
                                nodechd.Attributes["DrivePipeTypeName"].Value = opening.DrivePipeTypeName.ToString();
                                nodechd.Attributes["AxisX"].Value = opening.AxisX;
                                nodechd.Attributes["AxisY"].Value = opening.AxisY;
                                nodechd.Attributes["MEPFileName"].Value = opening.MEPFileName;
                                nodechd.Attributes["PipeStartX"].Value = opening.PipeStartPoint.X.ToString();
                                nodechd.Attributes["PipeStartY"].Value = opening.PipeStartPoint.Y.ToString();
                                nodechd.Attributes["PipeStartZ"].Value = opening.PipeStartPoint.Z.ToString();
                                nodechd.Attributes["PipeEndX"].Value = opening.PipeEndPoint.X.ToString();
                                nodechd.Attributes["PipeEndY"].Value = opening.PipeEndPoint.Y.ToString();
                                nodechd.Attributes["PipeEndZ"].Value = opening.PipeEndPoint.Z.ToString();
                                // With a null OpeningID the stored attribute is kept. With a
                                // non-null OpeningID on a record that never had the attribute, the
                                // update throws and nothing is saved.
                                if (opening.OpeningID != null)
                                {
                                    nodechd.Attributes["OpeningID"].Value = opening.OpeningID.ToString();
                                }
                                // Failures before this Save are swallowed by the empty catch, so
                                // the caller gets no signal that an update did not happen.
                                xmlitem.Save(fileName);
                                return;
                            }
                        }
                    }

                }
            }
            catch
            {
            }
        }

        public static string GetDataFileName(Document doc)
        {
            // Builds the data-file name from the document's path: the text between the last
            // backslash and the last dot, plus .xml. For C:\p\model.rvt the dot is at 10, so i is
            // 9 and t is 4. Substring(5, 5) yields model, and the result is model.xml with no
            // directory.
            FileInfo fi = new FileInfo(doc.PathName);
            // i points at the character before the last dot. A path with no dot makes i equal -2
            // and the Substring length negative, which throws out of this method because nothing
            // here catches it.
            int i = fi.FullName.LastIndexOf(".")-1;
            int t = fi.FullName.LastIndexOf("\\");
            string name = fi.FullName.Substring(t + 1, i-t);
            return name + ".xml";
        }

        /// <summary>
        /// Returns the Guid text of a record's element name: the part after "item" (the name the
        /// records are written under), else after the first underscore (a_b_c gives b_c). The
        /// catch covers a null argument.
        /// </summary>
        private static string CalcFileName(string e)
        {
            try
            {
                // For a name starting with item, the index is set to 3, the last character of that
                // prefix, so the cut begins at 4 and a 40-character record name yields its
                // 36-character Guid text. A name with no underscore gives -1, so the whole name is
                // returned.
                int separatorIndex = e.StartsWith("item") ? 3 : e.IndexOf('_');
                return e.Substring(separatorIndex + 1, (e.Length - separatorIndex) - 1);
            }
            catch (Exception exception)
            {
                // A failure shows a message box and returns an empty string, which Guid.Parse in
                // the readers then rejects.
                MessageBox.Show(exception.Message);
                return "";
            }
        }

        /// <summary>
        /// Writes AutoCreateCasing on the first CasingSetting child of DocumentElement as True or
        /// False, the same text that IsCreateCasing reads back. SetAttribute adds the attribute or
        /// overwrites it, so this also fills in the bare CasingSetting that CreateDataFile writes.
        /// </summary>
        public static void SetAutoCasing(string fileName,bool autoCreate)
        {
            try
            {
                XmlDocument D = new XmlDocument();
                D.Load(fileName);
                XmlNode xnList = (D.SelectSingleNode ("DocumentElement"));
                foreach (XmlNode xn0 in xnList)
                {
                    if (xn0.Name == "CasingSetting")
                    {
                        ((XmlElement)(xn0)).SetAttribute("AutoCreateCasing", autoCreate.ToString());
                        // Only the first CasingSetting is changed, which matches the readers,
                        // since they also stop at the first one.
                        break;
                    }
                }
                // The file is saved even when no CasingSetting child exists, leaving it as loaded.
                // A failure to load or save shows a message box.
                D.Save(fileName);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Writes the casing type as its integer value, which ReadCasingType casts back. Like
        /// SetAutoCasing, it changes only the first CasingSetting and saves the file whether or not
        /// one was found.
        /// </summary>
        public static void SetCasingType(string fileName,CasingType type)
        {

            try
            {
                XmlDocument xd = new XmlDocument();
                xd.Load(fileName);
                XmlNode xnList = (xd.SelectSingleNode ("DocumentElement"));
                foreach (XmlNode xn0 in xnList)
                {
                    if (xn0.Name == "CasingSetting")
                    {
                        ((XmlElement)(xn0)).SetAttribute("CasingType", ((int)type).ToString());
                        // Stopping at the first match keeps the file in step with ReadCasingType,
                        // which also reads only the first CasingSetting.
                        break;
                    }
                }
                xd.Save(fileName);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

  
    }
}
