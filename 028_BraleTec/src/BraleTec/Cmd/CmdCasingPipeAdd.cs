/*
 * Revit external command that lets the user pick pipes again and again, and places sleeve family
 * instances where each pipe passes through walls, structural framing or floors found around it.
 * Execute checks authorization, switches to a 3D view, loads an XML size table and shows a
 * modeless form; the form's fields set the pick mode, the family type and the table column, and
 * each successful pick calls CreateCasingPipe. Each sleeve gets an extensible-storage entity
 * holding its pipe's UniqueId. DeleteOldData uses that tag to remove a pipe's earlier sleeves
 * before new ones are placed. _CasingPipeInsList is built once at start and updated on every
 * create and delete. Each model change runs in its own Transaction, as manual transaction mode
 * requires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using VelbeNex.ElementSearchUtility.LinkDocumentSuite;
using ZalreNor.WinForm;
using SeltaZo;
using SeltaZo.DataEnum;
using BraleTec.ConfigForm;
using BraleZa;
using System.Xml;
using System.IO;

namespace BraleTec.Cmd
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for this command, so every helper
    /// that changes the model starts and commits its own Transaction.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class CmdCasingPipeAdd : IExternalCommand
    {
        public WindowHandle _hWndRevit;
        private Document m_Doc;
        /// <summary>
        /// Cache of family instances that carry a pipe-reference entity. GetCasingPipeInstanceList
        /// fills it, both CreateInstance overloads add to it, and DeleteOldData removes from it.
        /// </summary>
        private List<FamilyInstance> _CasingPipeInsList;
        private UIDocument m_UIDoc;
        /// <summary>
        /// Loaded once in Execute. GetCasingpipeTableParamValue queries it for each family-type
        /// name and pipe diameter.
        /// </summary>
        private XmlDocument _ConfDoc;
        /// <summary>
        /// Set in CreateCasingPipe before any placement. Used by the rotated CreateInstance
        /// overload for walls and framing.
        /// </summary>
        private FamilySymbol _DrivepipeSymbol;
        /// <summary>
        /// Set in CreateCasingPipe. Used by the unrotated CreateInstance overload for floors
        /// crossed by vertical pipes.
        /// </summary>
        private FamilySymbol _CasingpippeSymbol;
        /// <summary>
        /// Attribute (column) name in the XML table. It is copied from the form before each
        /// CreateCasingPipe call, and the table lookup reads it.
        /// </summary>
        private string _paramTableName;
        /// <summary>
        /// GetRefedElemId and AddRefedElem both build the schema from this value, so tags can only
        /// be read back while the two use the same string.
        /// </summary>
        private static string _strSchemaGUID = "3f6c2a91-7d4e-4b58-a0c3-9e1f5b7d2c64";

        #region
        /// <summary>
        /// Win32 SendMessage import, called once in Execute to send an activate message.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        #endregion

        /// <summary>
        /// Runs the whole command: authorization, view switch, config load, form, then the
        /// pick-and-place loop until the user stops picking. Any exception returns Failed.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string messages, ElementSet elements)
        {
            bool isMEIpro = false;
            if (WelviVio.LIB.Product.IsMEIPRO())
                isMEIpro = WelviVio.LIB.EMIAutorizeCheck.IsEmiAuthorizeOk(WelviVio.LIB.EMIModuleType.InfoMEI);
            else
                isMEIpro = WelviVio.LIB.EMIAutorizeCheck.IsEmiAuthorizeOk(WelviVio.LIB.EMIModuleType.InfoMEI);

            // When authorization fails, the command returns before touching the document.
            if (!isMEIpro) return Result.Failed;

            try
            {
                m_UIDoc = cmdData.Application.ActiveUIDocument;
                m_Doc = m_UIDoc.Document;
                CmdViewType viewType = CmdViewType.ThreeD;
                // Requires a usable 3D view, because the placement code takes bounding boxes from
                // m_Doc.ActiveView and creates instances in it.
                if (BraleZa.SwitchView.SetUsableView(viewType, cmdData) != Result.Succeeded)
                    return Result.Failed;

                _ConfDoc = new XmlDocument();
                // The config path is built from the product data location. Load throws if the file
                // is missing, and the outer catch turns that into Result.Failed.
                string strConfPath = WelviVio.LIB.Product.DataLocation + "\\ConfigLog\\HYConfASCasing.xml";
                _ConfDoc.Load(strConfPath);
                WindowHandle pWin = new WindowHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
                CasingPipeAddForm pCasingPipeAddForm = new CasingPipeAddForm(pWin);
                // The form is modeless and owned by the Revit main window when that handle is
                // nonzero, so the pick prompts in the loop below can run while it stays open.
                if (pWin.Handle != System.IntPtr.Zero) pCasingPipeAddForm.Show(pWin); else pCasingPipeAddForm.Show();

                // 0x0007 is WM_ACTIVATE. Sending it to the main window moves activation back to
                // Revit after the form appears, so the following picks get input.
                var WM_ACTIVATE = 0x0007;
                SendMessage(pWin.Handle, WM_ACTIVATE, IntPtr.Zero, IntPtr.Zero);

                // Built once before the loop. DeleteOldData finds sleeves from earlier sessions
                // only through this cache.
                GetCasingPipeInstanceList();

                List<Pipe> pipeList = new List<Pipe>();

                // A successful pick creates sleeves and loops again. A failed or cancelled pick
                // ends the loop, unless the form has set m_bSelPipeTypeChange; then the flag is
                // cleared and picking restarts with the new mode.
                while (true)
                {
                    if (Pipe_SelectByMouse((short)pCasingPipeAddForm.m_nSelPipeType, ref pipeList))
                    {
                        // The column must be set before CreateCasingPipe, because the table lookup
                        // reads _paramTableName.
                        _paramTableName = pCasingPipeAddForm.m_strPipeDiaType;
                        CreateCasingPipe(pCasingPipeAddForm.m_nDrivepipeType, pipeList);
                    }
                    else
                    {
                        if (pCasingPipeAddForm.m_bSelPipeTypeChange)
                        {
                            pCasingPipeAddForm.m_bSelPipeTypeChange = false;
                            continue;
                        }
                        else
                            break;

                    }
                }
                pCasingPipeAddForm.Close();
            }
            catch
            {
                return Result.Failed;
            }

            return Result.Succeeded;
        }
        #region
        /// <summary>
        /// Returns the first marker found, checked in the order "FL", "D型", "I型". For example, a
        /// name containing both "D型" and "I型" yields "D型". A name with none of them also falls back
        /// to "FL".
        /// </summary>
        private string GetDrivepipeSymZheti(string str)
        {
            if (str.Contains("FL"))
                return "FL";
            else if (str.Contains("D型"))
                return "D型";
            else if (str.Contains("I型"))
                return "I型";

            return "FL";
        }
        private string GetCasingpipeTableParamValue(string twName, int nValue)
        {
            string dynParamName = "值_" + nValue.ToString();
            XmlNode xn = _ConfDoc.SelectSingleNode("/Config/Item[@Name=\"" + twName + "\"]/" + dynParamName);
            if (xn == null)
                return null;

            XmlAttribute val = xn.Attributes[_paramTableName];
            if (val == null || val.Value == null)
                return null;
            // Only a name equal to "FL" returns the bare attribute value. Any other name returns
            // marker:column:value; for example, a "D型" name, column "A" and value "50" give
            // "D型:A:50".
            if (twName == "FL")
            {
                return "" + val.Value;
            }
            else
            {
                return GetDrivepipeSymZheti(twName) + ":" + _paramTableName + ":" + val.Value;

            }
        }

        /// <summary>
        /// Resolves both family symbols and loads their families if they are absent. If either
        /// symbol is null, it returns without placing anything. Each pipe's diameter is then looked
        /// up in the table, and the resulting string is written onto every sleeve created for that
        /// pipe.
        /// </summary>
        private void CreateCasingPipe(SeltaZo.DataEnum.ECasingPipeType enPipeType, List<Pipe> pipeList)
        {
            string strPipeType = GetPipeTypeString(enPipeType);

            _DrivepipeSymbol = GetFamilySymbol(m_Doc, strPipeType);
            if (_DrivepipeSymbol == null)
                return;

            // This symbol is always fetched by the same fixed family name, whatever enPipeType is.
            _CasingpippeSymbol = GetFamilySymbol(m_Doc, "HY_ZXSG");
            if (_CasingpippeSymbol == null)
                return;

            int nNotFoundCnt = 0;
            foreach (Pipe pipe in pipeList)
            {
                // The cast truncates, so a diameter of 99.6 mm looks up 值_99.
                int nDia = (int)Assist.AssistFunc.feetToMM(pipe.Diameter);

                string strParamVal = GetCasingpipeTableParamValue(strPipeType, nDia);
                if (strParamVal == null)
                {
                    // With a single selected pipe, the missing size is reported at once, naming
                    // the table entry. With several pipes, misses are counted and reported once
                    // after the loop.
                    if (pipeList.Count == 1)
                    {
                        string strConfTw = string.Format("值_{0}", nDia);
                        BelbeTec.Show(strPipeType + " " + strConfTw + "的尺寸未设置");
                        continue;
                    }
                    else
                    {
                        nNotFoundCnt++;
                        continue;
                    }
                }
                else
                    CreateCasingPipeIns(pipe, strParamVal);
            }

            if (nNotFoundCnt > 0)
                BelbeTec.Show(string.Format("有{0}条管的尺寸未设置", nNotFoundCnt));
        }
        /// <summary>
        /// Indexes the string array by the enum's integer value, so every enum value must lie
        /// within the array's bounds.
        /// </summary>
        private string GetPipeTypeString(SeltaZo.DataEnum.ECasingPipeType enPipeType)
        {
            return SeltaZo.DataEnum.StrCasingPipeType.m_strCasingPipeType[(int)enPipeType];
        }
        /// <summary>
        /// Scans all family instances and keeps those whose stored UniqueId still resolves to an
        /// element in m_Doc. Instances whose pipe no longer exists are left out, so DeleteOldData
        /// never removes them. On error, a message is shown and the partly filled list is kept.
        /// </summary>
        private void GetCasingPipeInstanceList()
        {
            try
            {
                _CasingPipeInsList = new List<FamilyInstance>();
                List<Element> Elems = WelviVio.Revit.HYElementFilter.GetElementByClass(typeof(FamilyInstance), m_Doc);
                foreach (Element element in Elems)
                {
                    string str = GetRefedElemId(element);
                    // GetRefedElemId returns an empty string when there is no schema, no entity or
                    // an error, so untagged instances stop here.
                    if (str == string.Empty)
                        continue;
                    // Document.GetElement(string) resolves a UniqueId, and returns null once that
                    // element is gone.
                    Element elem = m_Doc.GetElement(str);
                    FamilyInstance fi = element as FamilyInstance;
                    if (elem != null && fi != null)
                    {
                        _CasingPipeInsList.Add(fi);
                    }
                }
            }
            catch (Exception error)
            {
                WelviVio.Controls.BelbeTec.Show(error.Message);
            }


        }


        /// <summary>
        /// Returns null for a null element, or for one whose location is not a curve.
        /// </summary>
        private static Curve GetLine(Element element)
        {
            if (element == null)
                return null;

            LocationCurve lineLocation = element.Location as LocationCurve;
            if (lineLocation == null)
                return null;

            return lineLocation.Curve;
        }

        /// <summary>
        /// Writes both end points of the element's location curve into the ref arguments. Returns
        /// false and leaves them unchanged when there is no curve.
        /// </summary>
        private static bool GetWallEndPoint(Element wall, ref XYZ pStart, ref XYZ pEnd)
        {
            Curve curve = GetLine(wall);
            if (curve != null)
            {
                pStart = curve.GetEndPoint(0);
                pEnd = curve.GetEndPoint(1);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获取平面管道与墙的相交点的集合
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="wall"></param>
        /// <returns></returns>
        public static List<XYZ> GetPipeIntersect2WallPos(Pipe pipe, Element wall)
        {
            // Projects the pipe onto a horizontal plane at the wall curve's start Z, intersects it
            // with the wall's location curve, then lifts each hit back onto the real pipe line
            // with a vertical line through it. A sloped pipe thus gets its point at its own
            // height. Returns null when the wall has no curve or the lines do not overlap. After
            // an exception it returns the points gathered so far.
            Line pipeLine = FindPipeLine(pipe);
            List<XYZ> list = new List<XYZ>();
            try
            {
                XYZ pStart = pipeLine.GetEndPoint(0);
                XYZ pEnd = pipeLine.GetEndPoint(1);

                XYZ pStartWall = XYZ.Zero, pEndWall = XYZ.Zero;
                if (!GetWallEndPoint(wall, ref pStartWall, ref pEndWall))
                    return null;

                double z = pStartWall.Z;

                // A wall's location curve lies at its base height while the pipe may sit higher.
                // Without flattening, two 3D lines at different heights would almost never
                // intersect.
                XYZ startPipe2 = new XYZ(pStart.X, pStart.Y, z);
                XYZ endPipe2 = new XYZ(pEnd.X, pEnd.Y, z);

                // For a vertical pipe, both projected points coincide, so CreateBound throws; the
                // empty catch then returns an empty list.
                Line line_pipe = Line.CreateBound(startPipe2, endPipe2);


                IntersectionResultArray results = null;
                Curve wallCurve = GetLine(wall);
                // Only an Overlap result counts as a crossing. Any other result returns null,
                // which the caller skips.
                if (line_pipe.Intersect(wallCurve, out results) != SetComparisonResult.Overlap)
                    return null;

                for (int i = 0; i < results.Size; i++)
                {
                    XYZ xyz = results[i].XYZPoint;
                    // An unbound vertical line through the plan hit meets the 3D pipe line at the
                    // pipe's own height at that XY position.
                    Line lineIntersect = Line.CreateUnbound(xyz, XYZ.BasisZ);

                    IntersectionResultArray pipeIntersectResults = null;
                    if (lineIntersect.Intersect(pipeLine, out pipeIntersectResults) == SetComparisonResult.Overlap)
                    {
                        if (pipeIntersectResults.Size > 0)
                        {
                            xyz = pipeIntersectResults[0].XYZPoint;
                            list.Add(xyz);
                        }
                    }
                }
            }
            catch
            {
            }
            return list;
        }

        /// <summary>
        /// Rebuilds a bound Line between the two end points of the pipe's location curve. Its
        /// Direction drives both the sleeve rotation and the perpendicular check in
        /// CreateCasingPipeIns.
        /// </summary>
        public static Line FindPipeLine(Pipe pipe)
        {
            LocationCurve lineLocation = pipe.Location as LocationCurve;

            return lineLocation.Curve.GetHYEndPoint(0).HYGetBound(lineLocation.Curve.GetHYEndPoint(1));
        }
        /// <summary>
        /// Returns the wall's end point minus its start point, without normalizing; AngleTo does
        /// not need a unit vector. Falls back to BasisX when the location is not a curve, because
        /// the cast then fails and the exception is swallowed.
        /// </summary>
        public static XYZ FindWallVector(Element wall)
        {
            XYZ ret = XYZ.BasisX;
            try
            {
                LocationCurve curve = wall.Location as LocationCurve;
                XYZ startPoint = curve.Curve.GetHYEndPoint(0);
                XYZ endPoint = curve.Curve.GetHYEndPoint(1);

                ret = endPoint - startPoint;
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// Collects walls, framing and floors whose bounding boxes meet the pipe's box in the
        /// active view. It first deletes this pipe's earlier sleeves, then places one sleeve per
        /// valid crossing and tags each with the pipe's UniqueId.
        /// </summary>
        private void CreateCasingPipeIns(Pipe pipe, string strParamValue)
        {
            BoundingBoxXYZ bb = pipe.get_BoundingBox(m_Doc.ActiveView);

            List<Element> eleList = GetWallInBoundingBox(bb);
            List<Element> wallList1 = GetFramingInBoundingBox(bb);
            eleList.AddRange(wallList1);
            List<Element> wallList2 = GetFloorInBoundingBox(bb);
            eleList.AddRange(wallList2);

            XYZ ptEnd = FindPipeLine(pipe).Direction;
            // Angle from the X axis to the pipe direction, measured counterclockwise about Z. For
            // example, a pipe running along +Y gives π/2, which is then applied as the sleeve's
            // rotation.
            double dRotateAngle = XYZ.BasisX.AngleOnPlaneTo(
            ptEnd,
            XYZ.BasisZ);

            // Deleting first makes a second run on the same pipe replace its sleeves rather than
            // add duplicates.
            DeleteOldData(pipe.UniqueId);

            double pipeOffset = pipe.LevelOffset;

            foreach (Element wallIns in eleList)
            {
                // Defaults of 100 mm height and 200 mm thickness are reset for each host. The
                // floor branch overrides both from parameters; the wall branch overrides only the
                // thickness.
                double dPipeHeight = Assist.AssistFunc.mmToFeet(100);
                double dWallThickness = Assist.AssistFunc.mmToFeet(200);
                // A floor is handled only when the pipe is a line pointing almost straight up or
                // down. For any other pipe, floors get no sleeve.
                if (wallIns is Floor)
                {
                    Line l = (((Element)pipe).Location as LocationCurve).Curve as Line;
                    if (l != null)
                    {
                        XYZ lDir = (l.GetEndPoint(0) - l.GetEndPoint(1)).Normalize();

                        if (lDir.IsAlmostEqualTo(XYZ.BasisZ) || lDir.IsAlmostEqualTo(-XYZ.BasisZ))
                        {
                            Floor floorIns = wallIns as Floor;

                            Parameter floorThick = floorIns.get_Parameter(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM);
                            if (floorThick != null)
                            {
                                dWallThickness = floorThick.AsDouble();
                            }

                            floorThick = floorIns.get_Parameter(BuiltInParameter.ROOF_LEVEL_OFFSET_PARAM);
                            if (floorThick != null)
                            {
                                double dofft = floorThick.AsDouble();
                                // The sleeve point takes the pipe's start XY and, as its Z, the
                                // floor's level offset value.
                                XYZ lpt = new XYZ(l.GetEndPoint(0).X, l.GetEndPoint(0).Y, dofft);

                                floorThick = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM); // 管径
                                if (floorThick != null)
                                {
                                    // The pipe diameter becomes the sleeve height, and below the
                                    // floor's thickness becomes the frame width.
                                    dPipeHeight = floorThick.AsDouble();
                                    floorThick = floorIns.get_Parameter(BuiltInParameter.ROOF_LEVEL_HEIGHT_OFFSET_PARAM);
                                    if (floorThick != null)
                                    {
                                        double propertyValue = floorThick.AsDouble();
                                        // The floor overload places an unrotated sleeve. The
                                        // floor's height offset value is passed as pipeOffset and
                                        // ends up in the "管道偏移值" text.
                                        var newInstance = CreateInstance(lpt, dPipeHeight, dWallThickness, strParamValue, propertyValue);
                                        if (newInstance != null)
                                        {
                                            AddRefedElem(newInstance, pipe.UniqueId);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Arc-shaped hosts are skipped. Only straight location curves reach the
                    // crossing test.
                    if (!(wallIns.Location as LocationCurve).Curve.GetType().Equals(typeof(Arc))) // 过滤掉弧形墙
                    {
                        // AngleTo returns a value from 0 to π, so only hosts within 0.0001 rad of
                        // perpendicular to the pipe pass. For example, a wall along X crossed by a
                        // pipe along Y gives π/2 − π/2 = 0 and is kept, while a 45° crossing is
                        // skipped.
                        double pp1 = FindWallVector(wallIns).AngleTo(ptEnd) - Math.PI / 2;
                        if (Math.Abs(pp1) > 0.0001)
                        {
                            continue;
                        }
                        List<XYZ> ptlist = GetPipeIntersect2WallPos(pipe, wallIns);
                        if (ptlist == null || ptlist.Count <= 0)
                            continue;

                        // A wall takes its thickness from its type's width. A framing instance
                        // takes it from its symbol's "厚度" parameter when present. Otherwise the
                        // 200 mm default stays.
                        if (wallIns is Wall)
                            dWallThickness = (wallIns as Wall).WallType.Width;
                        else if (wallIns is FamilyInstance)
                        {
                            Parameter wallp = (wallIns as FamilyInstance).Symbol.GetParameter("厚度");
                            if (wallp != null) dWallThickness = wallp.AsDouble();
                        }

                        // A host crossed several times gets one sleeve per crossing, and each new
                        // sleeve is tagged separately.
                        foreach (XYZ pt in ptlist)
                        {
                            var newInstance = CreateInstance(pt, dPipeHeight,
                                dWallThickness, dRotateAngle, strParamValue, pipeOffset);
                            if (newInstance != null)
                            {
                                AddRefedElem(newInstance, pipe.UniqueId);

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places _DrivepipeSymbol at pt in the active view and sets "长度" to the host thickness. It
        /// sets "高度" to the height and "高度偏移值" to the height plus 0.5 (internal units, feet). It
        /// then rotates the sleeve about a vertical axis through pt and writes the two table
        /// parameters. Any failure rolls back the whole transaction and returns null, so the caller
        /// does not tag anything.
        /// </summary>
        private Element CreateInstance(XYZ pt, double dPipeHeight,
            double dWallThickness, double dRotateAngle, string strParamValue, double pipeOffset = 0)
        {
            Transaction trans = new Transaction(m_Doc, "CreateCasingPipeIns");
            trans.Start();

            FamilyInstance newInstance = null;
            Line AxisLine;
            try
            {
                WelviVio.Revit.UnifiedModified.ActivateFamilySymbol(_DrivepipeSymbol);
                newInstance = m_Doc.Create.NewFamilyInstance(
                    pt, _DrivepipeSymbol, m_Doc.ActiveView
                    ) as FamilyInstance;
                m_Doc.Regenerate();

                newInstance.GetParameter("长度").Set(dWallThickness);
                newInstance.GetParameter("高度").Set(dPipeHeight);
                newInstance.GetParameter("高度偏移值").Set(dPipeHeight + 0.5);

                AxisLine = pt.HYGetUnBound(XYZ.BasisZ);
                ElementTransformUtils.RotateElement(
                    m_Doc,
                    newInstance.Id,
                    AxisLine,
                    dRotateAngle);

                // Feet go to millimetres, then /1000 gives metres. For example, an offset of 1.0
                // ft gives 304.8 mm, then 0.3048, which is stored as "0.305".
                InsertPairParamAndVal(newInstance, Assist.AssistFunc.feetToMM(pipeOffset) / 1000, strParamValue);
                _CasingPipeInsList.Add(newInstance);

                trans.Commit();
            }
            catch
            {
                trans.RollBack();
                return null;
            }


            return newInstance;
        }

        /// <summary>
        /// Floor variant: places _CasingpippeSymbol without rotation. "外框宽度" is set to 2 × view
        /// scale / 100 mm, using integer division: scale 100 gives 2 mm, scale 150 gives 3 mm and
        /// scale 75 gives 1 mm. "高度" is the diameter plus 10 mm, and "框宽度" is the floor thickness.
        /// </summary>
        private Element CreateInstance(XYZ pt, double dPipeHeight,
            double dWallThickness, string strParamValue, double pipeOffset = 0)
        {
            Transaction trans = new Transaction(m_Doc, "CreateCasingPipeIns");

            trans.Start();
            FamilyInstance newInstance = null;
            try
            {
                WelviVio.Revit.UnifiedModified.ActivateFamilySymbol(_CasingpippeSymbol);
                newInstance = m_Doc.Create.NewFamilyInstance(
                    pt, _CasingpippeSymbol, m_Doc.ActiveView
                    ) as FamilyInstance;
                m_Doc.Regenerate();

                newInstance.GetParameter("外框宽度").Set(Assist.AssistFunc.mmToFeet(2 * m_Doc.ActiveView.Scale / 100));
                newInstance.GetParameter("高度").Set(dPipeHeight + Assist.AssistFunc.mmToFeet(10.00));
                newInstance.GetParameter("框宽度").Set(dWallThickness);

                InsertPairParamAndVal(newInstance, Assist.AssistFunc.feetToMM(pipeOffset) / 1000, strParamValue);
                _CasingPipeInsList.Add(newInstance);

                trans.Commit();
            }
            catch
            {
                trans.RollBack();
                return null;
            }

            return newInstance;
        }

        /// <summary>
        /// First looks for an existing symbol by name. If none exists, it loads
        /// CasingPipe\HY_TimberJacket\&lt;Revit version&gt;\&lt;name&gt;.rfa from the default
        /// family library in its own transaction and returns the loaded family's first symbol. On a
        /// load error it rolls back, shows the message and returns null, which stops
        /// CreateCasingPipe.
        /// </summary>
        private static FamilySymbol GetFamilySymbol(Document doc, string strFamilyName)
        {
            var Symbol = WelviVio.Revit.BradaDor.GetFamilySymbol(strFamilyName, doc);
            if (Symbol != null)
                return Symbol;
            var famFilePath = Path.Combine(WeldeRex.FamilyLibDatabase.GetDefFamilyLibPath(), "CasingPipe\\HY_TimberJacket\\"
                                        + WelviVio.Revit.RevitVersion.Version + "\\" + strFamilyName + ".rfa");

            Family family = null;
            var transLoad = new Transaction(doc, "LoadFamilyFile");
            try
            {
                transLoad.Start();
                doc.LoadFamily(famFilePath, out family);
                transLoad.Commit();
            }
            catch (Exception error)
            {
                // The rollback runs only while the transaction is still started. A failure after
                // Commit leaves nothing to undo.
                if (transLoad.GetStatus() == TransactionStatus.Started)
                    transLoad.RollBack();
                WelviVio.Controls.BelbeTec.Show(error.Message);
                return null;
            }

            return family.GetSymbols().FirstOrDefault();
        }

        /// <summary>
        /// Returns the pipe UniqueId stored on the element, or an empty string when the schema is
        /// not registered, the element has no entity, or anything throws.
        /// </summary>
        private string GetRefedElemId(Element element)
        {
            string strID = string.Empty;
            try
            {
                Guid schemaGuid = new Guid(_strSchemaGUID);
                Schema schema = Schema.Lookup(schemaGuid);
                if (schema != null)
                {
                    Entity entity_ = element.GetEntity(schema);
                    if (entity_ != null)
                    {
                        if (entity_.SchemaGUID == schemaGuid)
                        {
                            Field feild = schema.GetField("UniqueIdStr");
                            strID = entity_.Get<string>(feild);
                        }
                    }
                }
            }
            catch
            {

            }
            return strID;
        }

        /// <summary>
        /// In its own transaction, creates the schema the first time it is missing: name
        /// "CasingInfo", one string field "UniqueIdStr". It then attaches an entity holding pipeId,
        /// which replaces any earlier entity of that schema on the element. Returns false on any
        /// exception; the callers do not check the result.
        /// </summary>
        private bool AddRefedElem(Element element, string pipeId)
        {
            try
            {
                Transaction trans = new Transaction(element.Document, "AddCasingInfo");
                trans.Start();

                Guid schemaGuid = new Guid(_strSchemaGUID);
                Schema schema = Schema.Lookup(schemaGuid);
                if (schema == null) // 如果数据类还没有定义，则构建它
                {
                    SchemaBuilder schemaBuilder = new SchemaBuilder(schemaGuid);
                    schemaBuilder.SetSchemaName("CasingInfo");
                    schemaBuilder.AddSimpleField("UniqueIdStr", typeof(string));
                    schema = schemaBuilder.Finish();
                }

                Entity entity_ = new Entity(schema);
                Field feild = schema.GetField("UniqueIdStr");
                entity_.Set<string>(feild, pipeId);
                element.SetEntity(entity_); // 将数据附加到构件上   
                trans.Commit();

            }
            catch (System.Exception)
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Deletes every cached instance whose tag equals strPipeId, all in one transaction.
        /// Exceptions are swallowed, so a failure leaves the old sleeves in place.
        /// </summary>
        private void DeleteOldData(string strPipeId)
        {
            Transaction trans = new Transaction(m_Doc, "trash");
            try
            {
                trans.Start();
                for (int i = 0; i < _CasingPipeInsList.Count; ++i)
                {
                    FamilyInstance insin = _CasingPipeInsList[i];
                    if (GetRefedElemId(insin) != strPipeId)
                        continue;

                    m_Doc.Delete(insin.Id);
                    _CasingPipeInsList.Remove(insin);
                    // After Remove, the next item shifts into index i, so i is stepped back to
                    // check it. For example, with [A, B] both matching: A is deleted at i=0, the
                    // list becomes [B], i goes to −1 and then 0, and B is checked.
                    i--;
                }
                trans.Commit();
            }
            catch
            {
            }

        }

        /// <summary>
        /// Uses the link-document collector with a bounding-box intersection filter. It keeps only
        /// Wall results that are not stacked-wall members. On error, a message is shown and the
        /// list so far is returned.
        /// </summary>
        private List<Element> GetWallInBoundingBox(BoundingBoxXYZ bb)
        {
            List<Element> ret = new List<Element>();
            try
            {
                FilteredElementCollectorLinkDocument collector = new FilteredElementCollectorLinkDocument(m_Doc);
                Outline outline = new Outline(bb.Min, bb.Max);
                BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outline);
                collector.OfCalss(typeof(Wall));
                collector.AddViewLimit(filter);
                List<BaseLinkDocumentResultBean> resultList = collector.ToBeans();
                foreach (BaseLinkDocumentResultBean result in resultList)
                {
                    Wall wall2 = result.UseElement as Wall;
                    if (wall2 == null || wall2.IsStackedWallMember)
                        continue;
                    ret.Add(result.UseElement);
                }


            }
            catch (Exception error)
            {
                WelviVio.Controls.BelbeTec.Show(error.Message);
            }


            return ret;
        }
        /// <summary>
        /// Same box query for the structural framing category, keeping only results that are family
        /// instances, which the thickness lookup in CreateCasingPipeIns expects.
        /// </summary>
        private List<Element> GetFramingInBoundingBox(BoundingBoxXYZ bb)
        {
            List<Element> ret = new List<Element>();
            try
            {
                FilteredElementCollectorLinkDocument collector = new FilteredElementCollectorLinkDocument(m_Doc);
                Outline outline = new Outline(bb.Min, bb.Max);
                BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outline);
                collector.OfCategory(BuiltInCategory.OST_StructuralFraming);
                collector.AddViewLimit(filter);
                List<BaseLinkDocumentResultBean> resultList = collector.ToBeans();
                foreach (BaseLinkDocumentResultBean result in resultList)
                {
                    if (result.UseElement as FamilyInstance != null)
                        ret.Add(result.UseElement);

                }
            }
            catch (Exception error)
            {
                WelviVio.Controls.BelbeTec.Show(error.Message);
            }
            return ret;
        }
        /// <summary>
        /// Same box query for the floor category, keeping only Floor results for the vertical-pipe
        /// branch.
        /// </summary>
        private List<Element> GetFloorInBoundingBox(BoundingBoxXYZ bb)
        {
            List<Element> ret = new List<Element>();
            try
            {
                FilteredElementCollectorLinkDocument collector = new FilteredElementCollectorLinkDocument(m_Doc);
                Outline outline = new Outline(bb.Min, bb.Max);
                BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outline);
                collector.OfCategory(BuiltInCategory.OST_Floors);
                collector.AddViewLimit(filter);
                List<BaseLinkDocumentResultBean> resultList = collector.ToBeans();
                foreach (BaseLinkDocumentResultBean result in resultList)
                {
                    if (result.UseElement as Floor != null)
                        ret.Add(result.UseElement);
                }
            }
            catch (Exception error)
            {
                WelviVio.Controls.BelbeTec.Show(error.Message);
            }
            return ret;
        }
        /// <summary>
        /// Runs inside the caller's open transaction. It adds "管道偏移值" and "打孔套管表名" as text shared
        /// parameters bound to the element's category when either is missing. It then writes the
        /// offset, rounded to three decimals, and the table string. It always returns true, because
        /// failures are swallowed.
        /// </summary>
        private bool InsertPairParamAndVal(
           Element ele,
           double dValue,
           string strTableName)
        {
            try
            {
                // the built-in category to which the parameter will be bound
                BuiltInCategory category =
                    (BuiltInCategory)ele.Category.Id.IntegerValue;

                Dictionary<string, ParameterType> dicParamNameAndVal = new Dictionary<string, ParameterType>();
                if (ele.GetParameter("管道偏移值") == null)
                    dicParamNameAndVal.Add("管道偏移值", ParameterType.Text);
                if (ele.GetParameter("打孔套管表名") == null)
                    dicParamNameAndVal.Add("打孔套管表名", ParameterType.Text);

                if (dicParamNameAndVal.Count > 0)
                {
                    // The shared-parameter insert runs only when at least one of the two
                    // parameters is missing on the element, so later sleeves of the same category
                    // skip it.
                    Assist.SharedParameter.InsertSharedParameter(m_Doc, category, "BIM101", dicParamNameAndVal, false, true);
                }
                ele.GetParameter("管道偏移值").Set(dValue.ToString("0.000"));
                ele.GetParameter("打孔套管表名").Set(strTableName);
                m_Doc.Regenerate();
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// nType 0 picks one pipe; any other value picks by rectangle, and a rectangle may return
        /// an empty list. The list is cleared first. Any exception, including the user cancelling
        /// the pick, returns false, which Execute reads as the signal to stop or to restart
        /// picking.
        /// </summary>
        private bool Pipe_SelectByMouse(short nType, ref List<Pipe> pipeList)
        {
            try
            {
                pipeList.Clear();

                WelviVio.Revit.PipeFilter pPipeFilter = new WelviVio.Revit.PipeFilter();
                if (nType == 0)
                {
                    Reference pickobject = m_UIDoc.Selection.PickObject(ObjectType.Element, pPipeFilter, "Select a Pipe");
                    Element selectedpipe = m_UIDoc.Document.GetElement(pickobject);
                    pipeList.Add(selectedpipe as Pipe);
                }
                else
                {
                    IList<Element> Elems = m_UIDoc.Selection.PickElementsByRectangle(pPipeFilter, "Select a Pipe");
                    foreach (Element ele in Elems)
                        pipeList.Add(ele as Pipe);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
