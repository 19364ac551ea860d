/*
 * Splits duct, pipe, cable tray or conduit runs in a Revit model by cutting a gap out of a run and
 * reconnecting whatever was attached to the remaining pieces. Execute shows a modeless
 * BreakPipeForm and loops. On each pass the form's mode picks the break: two points on one run,
 * one point on one run, or a pick line across many runs. That choice is turned into two points on
 * the run, and DoBreak cuts between them inside its own transaction. The m_ fields are set at the
 * start of Execute, and every instance helper reads them, so those helpers only work after Execute
 * has begun. The loop ends when a pick is cancelled while the form's EscFlag is still set, or when
 * any other exception reaches it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Rectangle = System.Drawing.Rectangle;
using Line = Autodesk.Revit.DB.Line;
using View = Autodesk.Revit.DB.View;
using Transaction = Autodesk.Revit.DB.Transaction;
using Autodesk.Revit.UI.Selection;
using WelviVio;
using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.HVAC.DuctSideAirVent;
using WelviVio.Revit;
using ZalreNor.Math;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Manual mode means no transaction is opened for the command, so each edit below (sketch
    /// plane, work plane, each break) starts and commits its own Transaction and must not overlap
    /// another open one.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class BreakPipe : IExternalCommand
    {
        UIApplication m_rvtUIApp;
        /// <summary>
        /// Static, so the Revit main-window handle is wrapped once per process and reused by later
        /// runs of the command.
        /// </summary>
        public static WelviVio.LIB.HYWindowHandle wndRevit = null;

        UIDocument m_uiDoc;
        Selection m_selection;
        Document m_rvtDoc;

        public enum OperatorType
        {
            Wall,
            Grid,
            CableTray,
            Pipe,
            Duct,
            Floor,
            Level,
            Undefined
        }

        /// <summary>
        /// 外部接口实现
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns>接口运行结果</returns>
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // IsMEIPRO short-circuits the check; otherwise the VHA module authorization decides
            // whether the command may run at all.
            var flag = Product.IsMEIPRO() ? true : EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.VHA);
            if (!flag)
            {
                return Autodesk.Revit.UI.Result.Failed;
            }

            m_rvtUIApp = commandData.Application;
            m_rvtDoc = m_rvtUIApp.ActiveUIDocument.Document;
            m_selection = m_rvtUIApp.ActiveUIDocument.Selection;
            m_uiDoc = commandData.Application.ActiveUIDocument;
            // Only created when still null, so the handle from the first run is kept.
            if (wndRevit == null) wndRevit = new LIB.HYWindowHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
			// Project browser and sheet views are rejected before the form opens; the first
			// returns Failed, the sheet case Cancelled.
			if (m_rvtDoc.ActiveView.ViewType == ViewType.ProjectBrowser)
			{
				BelbeTec.Information("请在剖面视图和平面视图上执行此命令！");
				return Autodesk.Revit.UI.Result.Failed;
			}
			if (m_rvtDoc.ActiveView.ViewType == ViewType.DrawingSheet)
			{
				BelbeTec.Information("请在剖面视图和平面视图上执行此命令！");
				return Autodesk.Revit.UI.Result.Cancelled;
			}

			BreakPipeForm frmBreak = new BreakPipeForm(wndRevit);
            // When the handle is non-zero the form is shown with wndRevit as its owner, otherwise
            // it is shown without one; Show is modeless, so the pick loop below keeps running
            // while the form is open.
            if (wndRevit.Handle != IntPtr.Zero) frmBreak.Show(wndRevit); else frmBreak.Show();
			// Each pass performs one break operation; "continue" restarts the pass when a pick
			// yields nothing, and only the catch blocks leave the loop.
			while (true)
			{
				#region 核心代码

				try
				{
					// Reset to true before every pick; if the form has cleared it by the time a
					// pick is cancelled, the cancel only restarts the pass instead of closing the
					// command.
					frmBreak.EscFlag = true;
					frmBreak.SetBreakStartEnable(false);
					ISelectionFilter filter = new WelviVio.Revit.DuctAndPipeFilter();
					Element ducPipe = null;
					// Two-point mode: the gap starts at a distance from the nearest run end and
					// ends at a second point dragged by the user.
					if (frmBreak.twoPtBreak.Checked)
					{
						Reference ducPipeRef = m_selection.PickObject(ObjectType.Element, filter, "请选择风管或管道!");
						ducPipe = m_rvtDoc.GetElement(ducPipeRef);
						// The picked reference's GlobalPoint is where the user clicked on the run,
						// taken as the first break point.
						var pickPt1 = ducPipeRef.GlobalPoint;
						var ductPipeDir = GetMepCurveDir(ducPipe);
						var view = m_rvtUIApp.ActiveUIDocument.ActiveView;
						// Point picking in Revit needs a sketch plane on the active view;
						// elevations and sections lacking one get a plane through the view origin
						// spanned by its right and up directions, committed in a short transaction
						// of its own.
						if (view.ViewType == ViewType.Elevation || view.ViewType == ViewType.Section)
						{
							var viewSection = view as ViewSection;
							if (viewSection.SketchPlane == null)
							{
                                var plane = Assist.RevitVersionFuncs.CreatePlanByOriginAndBasis(viewSection.Origin, viewSection.RightDirection, viewSection.UpDirection);
                                var t = new Transaction(m_rvtDoc);
								t.Start("Create SketchPlane");
								var sketch = Assist.RevitVersionFuncs.NewSketchPlane(m_rvtDoc, plane);
								view.SketchPlane = sketch;
								t.Commit();
							}
						}

						XYZ endPt1 = null;
						XYZ dir1;
						// Finds the run end nearest the click, the unit direction from it into the
						// run, and the click's distance from that end in whole millimetres; the
						// form starts with that distance.
						int maxOffsetDist = GetBreakRange(ducPipe, pickPt1, out endPt1, out dir1);
						frmBreak.SetBreakStartEnable(true);
						frmBreak.SetBreakStartDist(maxOffsetDist);

						XYZ pickPt2 = null;
						// The jig constrains the second pick along the run direction; a false
						// result skips to the next pass without breaking anything.
						if (!MoveDirectionJigUtil.GetSecondPoint(m_rvtUIApp.ActiveUIDocument, frmBreak, ductPipeDir, pickPt1, ref pickPt2))
							continue;
						// Keeps the user's offset between the two picks so it can be re-applied
						// after the first point is moved.
						var pickDir = (pickPt2 - pickPt1);
						double actualBreakDist = UnitUtility.MMToFeet(frmBreak.GetBreakStartDist());
						//先移动到正常长度处
						pickPt1 = endPt1 + dir1 * (actualBreakDist);
						pickPt2 = pickPt1 + pickDir;
						this.DoBreak(ducPipe as MEPCurve, pickPt1, pickPt2);
					}
					else if (frmBreak.onePtBreak.Checked)
					{
						Reference ducPipeRef = m_selection.PickObject(ObjectType.Element, filter, "请选择风管或管道!");
						ducPipe = m_rvtDoc.GetElement(ducPipeRef);
						var pickPt1 = ducPipeRef.GlobalPoint;
						var ductPipeDir = GetMepCurveDir(ducPipe);
						var breakDist = UnitUtility.MMToFeet(frmBreak.GetBreakDist());
						var halfDist = breakDist * .5;
						pickPt1 = pickPt1 - (halfDist * ductPipeDir);
						var pickPt2 = pickPt1 + (breakDist * ductPipeDir);
						this.DoBreak(ducPipe as MEPCurve, pickPt1, pickPt2);
					}
					else
					{
						var view = m_rvtUIApp.ActiveUIDocument.ActiveView;
						if (view.ViewType == ViewType.Elevation || view.ViewType == ViewType.Section)
						{
							var viewSection = view as ViewSection;
							if (viewSection.SketchPlane == null)
							{
                                var plane = Assist.RevitVersionFuncs.CreatePlanByOriginAndBasis(viewSection.Origin, viewSection.RightDirection, viewSection.UpDirection);
                                var t = new Transaction(m_rvtDoc);
								t.Start("Create SketchPlane");
								var sketch = Assist.RevitVersionFuncs.NewSketchPlane(m_rvtDoc, plane);
								view.SketchPlane = sketch;
								t.Commit();
							}
						}

						XYZ pEndPoint = XYZ.Zero;
						List<DimDataNew> dataList = GetElementByTwoPoint(ref pEndPoint, frmBreak);
						// An empty result means the pick was abandoned or nothing matched, so the
						// pass restarts.
						if (dataList.Count == 0) continue;

						// The list comes ordered by distance from the line's end point, and each
						// run gets a gap of the form's break distance centred on its PointPro.
						foreach (DimDataNew data in dataList)
						{
							XYZ ductPipeDir = GetMepCurveDir(data.Element);
							double breakDist = UnitUtility.MMToFeet(frmBreak.GetBreakDist()) * .5;
							var pt1 = data.PointPro - breakDist * ductPipeDir;
							var pt2 = data.PointPro + breakDist * ductPipeDir;
							this.DoBreak(data.Element as MEPCurve, pt1, pt2);
						}
					}
				}
				catch (Autodesk.Revit.Exceptions.OperationCanceledException)
				{
					if (frmBreak.EscFlag)
					{
						frmBreak.Close();
						return Autodesk.Revit.UI.Result.Succeeded;
					}
				
				}
				catch (Exception)
				{
					frmBreak.Close();
					return Autodesk.Revit.UI.Result.Succeeded;
				}

				#endregion
			}

        }
		/// <summary>
		/// 获得视图边界
		/// </summary>
		/// <param name="sectionView"></param>
		/// <returns></returns>
		public static Line GetViewData(View sectionView)
		{
			var cropbox = sectionView.CropBox;
			var minPt = cropbox.Min;
			var maxPt = cropbox.Max;
			var transtrom = cropbox.Transform;

			// The crop box is stored in view coordinates, so its corners are mapped to model space
			// and re-sorted per axis before use.
			var box = transformMinAndMaxPt(minPt, maxPt, transtrom);
			var minModelPtInView = box.Min;
			var maxModelPtInView = box.Max;
			var z_min = minModelPtInView.Z;
            var cropBoxMinPt = new XYZ(minModelPtInView.X, minModelPtInView.Y, z_min);
            var cropBoxMaxPt = new XYZ(maxModelPtInView.X, maxModelPtInView.Y, z_min);
            Line lineMin = Line.CreateUnbound(cropBoxMinPt, sectionView.RightDirection);
            Line lineMax = Line.CreateUnbound(cropBoxMaxPt, sectionView.RightDirection);

            Line lineVer = null;
            var originPt = sectionView.Origin;
            var lineViewDir = Line.CreateUnbound(new XYZ(originPt.X, originPt.Y, cropBoxMinPt.Z), sectionView.ViewDirection.Negate());
            var parMin = lineViewDir.Project(cropBoxMinPt).Parameter;
            var parMax = lineViewDir.Project(cropBoxMaxPt).Parameter;
            // When the max corner sits earlier along the reversed view direction, the line is
            // drawn through it; otherwise it is drawn through the min corner, each time ending at
            // the other corner's projection onto that line.
            if (Transfer.Utils.Geometry.LessThan(parMax, parMin))
            {
                lineVer = Line.CreateBound(lineMax.Project(cropBoxMinPt).XYZPoint, cropBoxMaxPt);
            }
            else
            {
                var pt = lineMin.Project(cropBoxMaxPt).XYZPoint;
                lineVer = Line.CreateBound(cropBoxMinPt, pt);
            }

            return lineVer;
		}
		/// <summary>
		/// 把minPt和maxPt乘以变换矩阵
		/// </summary>
		/// <param name="minPt"></param>
		/// <param name="maxPt"></param>
		/// <param name="transform"></param>
		/// <returns></returns>
		public static BoundingBoxXYZ transformMinAndMaxPt(XYZ minPt, XYZ maxPt, Transform transform)
		{
			BoundingBoxXYZ boundingbox = new BoundingBoxXYZ();
			var transformMinPt = transform.OfPoint(minPt);
			var transformMaxPt = transform.OfPoint(maxPt);
			var newMinX = GetMinOrMaxValue(transformMinPt.X, transformMaxPt.X, true);
			var newMinY = GetMinOrMaxValue(transformMinPt.Y, transformMaxPt.Y, true);
			var newMinZ = GetMinOrMaxValue(transformMinPt.Z, transformMaxPt.Z, true);
			var newMaxX = GetMinOrMaxValue(transformMinPt.X, transformMaxPt.X, false);
			var newMaxY = GetMinOrMaxValue(transformMinPt.Y, transformMaxPt.Y, false);
			var newMaxZ = GetMinOrMaxValue(transformMinPt.Z, transformMaxPt.Z, false);
			boundingbox.Min = new XYZ(newMinX, newMinY, newMinZ);
			boundingbox.Max = new XYZ(newMaxX, newMaxY, newMaxZ);
			return boundingbox;
		}
		/// <summary>
		/// 获取value1和value2中的最大或最小值
		/// </summary>
		/// <param name="value1"></param>
		/// <param name="value2"></param>
		/// <param name="isMin"></param>
		/// <returns></returns>
		public static double GetMinOrMaxValue(double value1, double value2, bool isMin)
		{
			// When LessThan is false, including values it treats as equal, the minimum comes from
			// value2 and the maximum from value1.
			if (Transfer.Utils.Geometry.LessThan(value1, value2))
			{
				return isMin ? value1 : value2;
			}
			else
			{
				return isMin ? value2 : value1;
			}
		}
		/// <summary>
		/// 创建工作面
		/// </summary>
		/// <param name="document"></param>
		/// <param name="viewDir"></param>
		/// <param name="origin"></param>
		public static SketchPlane CreateWorkPlane(Document document, XYZ viewDir, XYZ origin)
		{
			Transaction t = new Transaction(document, "创建坐标系");
			t.Start();
            var plane = UnifiedModified.CreatePlane(viewDir, origin);
            var sketchPlane = RevitDocumentExtension.CreatHYSketchPlane(document, plane);
			document.ActiveView.SketchPlane = sketchPlane;
			t.Commit();
			return sketchPlane;
		}

		/// <summary>
		/// 根据两个拾取点查询与拾取线相交的管道风管
		/// </summary>
		/// <param name="pEndPoint"></param>
		/// <returns></returns>
		public List<DimDataNew> GetElementByTwoPoint(ref XYZ pEndPoint, BreakPipeForm form)
		{
			List<DimDataNew> rstDataList = new List<DimDataNew>();
			XYZ pStartPoint = m_selection.PickPoint("请选择世界视图旋转的第一点");

			// The 3D-view check comes after the first pick, so the user has already clicked once
			// when the message appears.
			if (m_rvtDoc.ActiveView.ViewType == ViewType.ThreeD)
			{
				BelbeTec.Show("当前视图为渲染视图，请更换为其他视图再进行次操作！");
				return rstDataList;
			}

            using (PipeBreakJigPolarAxis jp = new PipeBreakJigPolarAxis(m_uiDoc, 0, form))
			{
				jp.StartPoint = pStartPoint;
				jp.DrawSize = false;
				pEndPoint = jp.PickEndPoint(pStartPoint, "请选择旋转直线的第二点！");
				jp.Dispose();
			}
			// A null end point from the jig means the second pick was abandoned, and an empty list
			// is returned.
			if (pEndPoint == null)
				return rstDataList;
			// A plane through the view origin normal to the view direction; all matching is done
			// on projections into it.
			var workPlane = CreateWorkPlane(m_rvtDoc, m_rvtDoc.ActiveView.ViewDirection, m_rvtDoc.ActiveView.Origin).GetPlane();
			List<Element> elemList = GetAllPipeInDoc(m_rvtDoc);
			// Moves the end-on runs out of elemList in place, so the two queries below never see
			// the same element.
			List<Element> verticalElems = ClassifyElementByOrientation(m_rvtDoc, ref elemList);
			var alongViewRuns = GetElementByTwoPoint(m_rvtDoc, false, elemList, pStartPoint, pEndPoint, workPlane);
			var intoViewRuns = GetElementByTwoPoint(m_rvtDoc, true, verticalElems, pStartPoint, pEndPoint, workPlane);
			// Strictly greater, so on a tie, including zero against zero, the end-on results are
			// kept.
			if (alongViewRuns.Count > intoViewRuns.Count)
			{
				rstDataList.AddRange(alongViewRuns);
			}
			else
			{
				rstDataList.AddRange(intoViewRuns);
			}
			if (rstDataList.Count < 1)
			{
				BelbeTec.Information("选择区域内与拾取线平行的风管或线管不存在，请重新选择!");
				return rstDataList;
			}
			// Replaces the list with the same hits sorted by ascending distance from the end
			// point.
			rstDataList = CountDistanceinDic(pEndPoint, rstDataList, workPlane);
			return rstDataList;
		}

		/// <summary>
		/// 获得平行拾取线的所有元素
		/// </summary>
		/// <param name="document"></param>
		/// <param name="bIsVerticalSec"></param>
		/// <param name="elems"></param>
		/// <param name="pStartPoint"></param>
		/// <param name="pEndPoint"></param>
		/// <param name="workPlane"></param>
		/// <returns></returns>
		public static List<DimDataNew> GetElementByTwoPoint(Document document, bool bIsVerticalSec, List<Element> elems, XYZ pStartPoint, XYZ pEndPoint, Plane workPlane)
		{
			List<DimDataNew> dataList = new List<DimDataNew>();
			var pickLine = new ObmeMex(GetProject(pStartPoint, workPlane), GetProject(pEndPoint, workPlane));
			// lineH and lineV are the pick line's components along the view's right and up
			// directions, from the same start point.
			var pEndPointTem = Line.CreateUnbound(pickLine.StartPoint, document.ActiveView.RightDirection).Project(pickLine.EndPoint).XYZPoint;
			ObmeMex lineH = new ObmeMex(pickLine.StartPoint, pEndPointTem);
			pEndPointTem = Line.CreateUnbound(pickLine.StartPoint, document.ActiveView.UpDirection).Project(pickLine.EndPoint).XYZPoint;
			ObmeMex lineV = new ObmeMex(pickLine.StartPoint, pEndPointTem);
			foreach (Element elem in elems)
			{
				if (bIsVerticalSec)
				{
					// The location curve is only needed for the round-section test, where it is
					// passed to ConvertArcToLineWithOffset.
					var lc = (elem.Location as LocationCurve).Curve;
					var cvList = new List<Curve>();
					if (elem is Autodesk.Revit.DB.Electrical.CableTray)
					{
						// Each of the four run types takes the edges of the face whose normal
						// matches the view direction; any other type leaves the list empty and
						// matches nothing.
						cvList = GetCurveList(elem, document.ActiveView.ViewDirection);
					}
					else if (elem is Autodesk.Revit.DB.Mechanical.Duct)
					{
						cvList = GetCurveList(elem, document.ActiveView.ViewDirection);
					}
					else if (elem is Autodesk.Revit.DB.Plumbing.Pipe)
					{
						cvList = GetCurveList(elem, document.ActiveView.ViewDirection);
					}
					else if (elem is Autodesk.Revit.DB.Electrical.Conduit)
					{
						cvList = GetCurveList(elem, document.ActiveView.ViewDirection);
					}

					// Any arc edge marks a round section, which is tested by its centre and radius
					// instead of by its edges.
					bool bIsArc = false;
					var ptCenter = XYZ.Zero;
					double radius = 0;
					foreach (var cv in cvList)
					{
						if (cv is Arc)
						{
							bIsArc = true;
							break;
						}
					}
					var dimLine = pickLine;
					// When the pick line is reported parallel to one of its axis components within
					// 0.1, that component is stored as the data's Line.
					if (null != lineH.Line && pickLine.IsParallel(lineH.Line, 0.1))
					{
						dimLine = lineH;
					}
					else if (null != lineV.Line && pickLine.IsParallel(lineV.Line, 0.1))
					{
						dimLine = lineV;
					}
					if (bIsArc)
					{
						foreach (var cv in cvList)
						{
							if (cv is Arc)
							{
								var arc = cv as Arc;
								ptCenter = arc.Center;
								radius = arc.Radius;
								ptCenter = GetProject(ptCenter, workPlane);
								// When the projected centre is farther from the pick line than the
								// radius, the run still counts only if its offset footprint line
								// crosses the pick line.
								if (Transfer.Utils.Geometry.LessThan(radius, pickLine.GetDistance(ptCenter)))
								{
									Line pickParelLine = null;
									//转换为长线并查询是否与拾取线相交
									if (!ConvertArcToLineWithOffset(document, workPlane, radius, lc as Line, out pickParelLine) || null == pickParelLine
										|| null == pickLine.IntersectionPoint(pickParelLine))
										continue;
								}
								DimDataNew dData = new DimDataNew();
								dData.Element = elem;
								dData.Line = dimLine;
								dData.VercialPipe = true;
								// The projected centre with Z set to 0 is recorded, and the loop
								// stops at the first arc.
								dData.PointPro = new XYZ(ptCenter.X, ptCenter.Y, 0);
								dataList.Add(dData);
								break;
							}
						}
					}
					else
					{
						var isFind = false;
						// A rectangular section counts as hit when any projected edge intersects
						// the pick line.
						foreach (var cv in cvList)
						{
							var line1 = new ObmeMex(GetProject(cv.GetEndPoint(0), workPlane), GetProject(cv.GetEndPoint(1), workPlane));
							if (null != line1.Line && null != pickLine.IntersectionPoint(line1.Line))
							{
								isFind = true;
								break;
							}
						}
						if (isFind)
						{
							List<XYZ> ptInterList = new List<XYZ>();
							foreach (var cv in cvList)
							{
								// Each edge's start point is projected onto the pick line, and the
								// first after sorting with PointSort becomes the break position,
								// with Z set to 0.
								var pt = pickLine.GetProject(cv.GetEndPoint(0));
								ptInterList.Add(pt);
							}
							ptInterList.Sort(new PointSort());
							if (ptInterList.Count > 0)
							{
								DimDataNew dData = new DimDataNew();
								dData.Element = elem;
								dData.Line = dimLine;
								dData.VercialPipe = true;
								dData.PointPro = new XYZ(ptInterList[0].X, ptInterList[0].Y, 0);
								dataList.Add(dData);
							}
						}
					}

				}
				else
				{
					//垂直截图框平行拾取线查询
					var elemToLine = GetLineInfo(elem, workPlane);
					// A run lying along the view is hit where its projected location curve crosses
					// the pick line.
					XYZ interPoint = pickLine.IntersectionPoint(elemToLine.Line);
					if (null != interPoint)
					{
                        DimDataNew dData = new DimDataNew();
						dData.Element = elem;
						dData.VercialPipe = false;
                        // The unbound line through the crossing along the view direction is
                        // intersected with the run's real location line, so PointPro lies on the
                        // run in 3D rather than in the plane.
                        var vi = Line.CreateUnbound(interPoint, document.ActiveView.ViewDirection);
                        
                        var mepline = (elem.Location as LocationCurve).Curve as Line;
                        ObmeMex obmemex = new ObmeMex(mepline.GetEndPoint(0), mepline.GetEndPoint(1)); 
                        dData.PointPro = obmemex.IntersectionPoint(vi);
						dataList.Add(dData);
					}
				}
			}
			return dataList;
		}

		/// <summary>
		/// 提取元素的线、面data
		/// </summary>
		/// <param name="e"></param>
		/// <param name="viewDirection"></param>
		/// <returns></returns>
        private static List<Curve> GetCurveList(Element e, XYZ viewDirection)
        {
            List<Curve> edgeList = new List<Curve>();
            PlanarFace planarFace = null;
            var solids = GetLstSolid(e);
            foreach (var solid in solids)
			{
                foreach (var face in GetSolidPlanarFace(solid))
                {
                    if (face.FaceNormal.Normalize().IsAlmostEqualTo(viewDirection.Normalize(), .1))
                    {
                        planarFace = face;
                        break;
                    }
                }
            }
            if (planarFace == null) return edgeList;
            edgeList.AddRange(LstCvLoop2LstCurve(planarFace.GetEdgesAsCurveLoops().ToList()));
            return edgeList;
        }

        public static List<PlanarFace> GetSolidPlanarFace(Solid solid)
        {
            List<PlanarFace> list = new List<PlanarFace>();
            foreach(Face face in solid.Faces)
            {
                if (face is PlanarFace) list.Add(face as PlanarFace);
            }
            return list;
        }

        public static List<Curve> LstCvLoop2LstCurve(List<CurveLoop> lstCurveLoop)
        {
            List<Curve> list = new List<Curve>();
            foreach(var loop in lstCurveLoop)
            {
                list.AddRange(loop.Cast<Curve>().ToList());
            }
            return list;
        }
		/// <summary>
		/// 创造几何Solid集合
		/// </summary>
		/// <param name="ThisElement"></param>
		/// <returns></returns>
		public static List<Solid> GetLstSolid(Element ThisElement)
		{
			List<Solid> lstSolid = new List<Solid>();
			Options opt = new Options();
			GetLstSolid(ThisElement.get_Geometry(opt), ref lstSolid);
			return lstSolid;
		}
		/// <summary>
		/// 递归获取几何单元中的Solid集合
		/// </summary>
		/// <param name="useGermetry">几何集合</param>
		/// <param name="lstSolid">几何实体</param>
		/// <param name="useTransform">Original坐标系</param>
		public static void GetLstSolid(GeometryElement useGermetry, ref List<Solid> lstSolid, Transform useTransform = null)
		{
			foreach (GeometryObject geomObj in useGermetry)
			{
				if (null != (geomObj as Solid))
				{
					Solid newSol = geomObj as Solid;
					if (useTransform != null)
						newSol = SolidUtils.CreateTransformed(newSol, useTransform);
					lstSolid.Add(newSol);
				}
				else if (null != (geomObj as GeometryInstance))
				{
					GeometryInstance geomIns = geomObj as GeometryInstance;
					Transform tfNew = geomIns.Transform;
					if (useTransform != null)
						tfNew = useTransform.Multiply(tfNew);
					GetLstSolid(geomIns.SymbolGeometry, ref lstSolid, tfNew);
				}
			}
		}

		/// <summary>
		/// 将圆弧直线转换为偏移后的直线，查询当前平面是否有距离相等的直线
		/// </summary>
		/// <param name="e"></param>
		/// <param name="o"></param>
		/// <param name="radius"></param>
		/// <param name="Line"></param>
		/// <param name="vLine"></param>
		/// <returns></returns>
		private static bool ConvertArcToLineWithOffset(Document e, Plane o, double radius, Line Line, out Line vLine)
		{
			try
			{
				var pEnd1 = Line.GetEndPoint(0);
				var pEnd2 = Line.GetEndPoint(1);
				//直线与视图方向的夹角
				var angle = Line.Direction.AngleTo(e.ActiveView.ViewDirection);
				//夹角值大于90度
				if (Transfer.Utils.Geometry.LessThan(Math.PI * .5, angle))
					angle = Math.PI - angle;

				double viewWi = e.ActiveView.CropBox.Max.Z - e.ActiveView.CropBox.Min.Z;
				var pEnd1Proj1 = GetProject(pEnd1, o);
				var pEnd2Proj1 = GetProject(pEnd2, o);
				var pMin = pEnd1;
				var pMax = pEnd1;
				var dis = 0.0;
				// After this branch pEnd2 is always the end farther from the plane, with pMin its
				// projection and dis its distance, while pEnd1 and pMax are the nearer end and its
				// projection.
				if (Transfer.Utils.Geometry.LessThan(pEnd1.DistanceTo(pEnd1Proj1), pEnd2.DistanceTo(pEnd2Proj1)))
				{
					pMin = pEnd2Proj1;
					pMax = pEnd1Proj1;
					dis = pEnd2.DistanceTo(pEnd2Proj1);
				}
				else
				{
					pMin = pEnd1Proj1;
					pMax = pEnd2Proj1;
					dis = pEnd1.DistanceTo(pEnd1Proj1);
					var sw = pEnd1;
					pEnd1 = pEnd2;
					pEnd2 = sw;
				}

				// In-plane length the run covers over depth dis; e.g. dis = 10 ft at an angle of
				// 0.05 rad gives about 0.5 ft from pMin toward pMax.
				var distance1 = dis * System.Math.Tan(angle);
				var dirMaxMin = (pMax - pMin).Normalize();
				var newMax = pMin + dirMaxMin * distance1;
				var dir1 = (pEnd1 - pMax).Normalize();
				var dir2 = (pEnd2 - pMin).Normalize();

				var pt1 = pEnd1;
				var pt2 = newMax;
				// When both ends lie on the same side of the plane, the footprint runs from pMax
				// to the far end; otherwise one end is newMax, and the other is chosen by which
				// end points along the view direction.
				if (dir1.IsAlmostEqualTo(dir2))
				{
					pt2 = pMax;
					pt1 = pEnd2;
				}
				else if (e.ActiveView.ViewDirection.IsAlmostEqualTo(dir1))
				{
					pt1 = pEnd2;
				}
				else
				{
					pt1 = pEnd1;
				}
				// When the run reaches deeper than the crop box's Z extent, the far point is
				// pulled back to viewWi / cos(angle) from newMax.
				if (Transfer.Utils.Geometry.LessThan(viewWi, dis))
				{
					dirMaxMin = (pt1 - newMax).Normalize();
					pt1 = newMax + dirMaxMin * (viewWi / System.Math.Cos(angle));
				}
				pEnd1 = GetProject(pt2, o);
				pEnd2 = GetProject(pt1, o);

				// Each end is pushed outward by the radius, so the footprint covers the pipe's
				// outer surface and not only its axis.
				pEnd1 += (pEnd1 - pEnd2).Normalize() * radius;
				pEnd2 += (pEnd2 - pEnd1).Normalize() * radius;
				vLine = Line.CreateBound(pEnd1, pEnd2);
			}
			catch
			{
				vLine = null;
				return false;
			}
			return true;
		}

		/// <summary>
		/// 获取管道风管投影过后的直线
		/// </summary>
		/// <param name="elem"></param>
		/// <param name="workPlane"></param>
		/// <returns></returns>
		private static ObmeMex GetLineInfo(Element elem, Plane workPlane)
		{
			ObmeMex reterLine = null;
			try
			{
				//圆弧有长度，所以可以采用统一的方式获取
				var curve = (elem.Location as LocationCurve).Curve;
				var ePt = GetProject(curve.GetEndPoint(0), workPlane);
				var ePt1 = GetProject(curve.GetEndPoint(1), workPlane);

				reterLine = new ObmeMex(ePt, ePt1);

			}
			catch
			{ }
			return reterLine;
		}

		/// <summary>
		/// 返回离基准最近的Data
		/// </summary>
		/// <param name="workPlane"></param>
		/// <param name="pEndPoint"></param>
		/// <param name="dataList"></param>
		/// <returns></returns>
		private List<DimDataNew> CountDistanceinDic(XYZ pEndPoint, List<DimDataNew> dataList, Plane workPlane)
		{
			List<DimDataNew> rstList = new List<DimDataNew>();
			var dictDis = new Dictionary<DimDataNew, double>();
			pEndPoint = GetProject(pEndPoint, workPlane);

			double dis = 0.0;
			foreach (DimDataNew data in dataList)
			{
				if (data.VercialPipe)
				{
					dis = data.Line.EndPoint.DistanceTo(data.PointPro);
					dictDis.Add(data, dis);
				}
				else
				{
					var line = (data.Element.Location as LocationCurve).Curve as Line;
					if (null == line)
						continue;
					var newLine = new ObmeMex(GetProject(RevitDocumentExtension.GetHYEndPoint(line, 0), workPlane), GetProject(RevitDocumentExtension.GetHYEndPoint(line, 1), workPlane));
					newLine.MakeUnBound();
					var pPro = GetProject(newLine.GetProject(pEndPoint), workPlane);
					pEndPoint = GetProject(pEndPoint, workPlane);
					dis = pPro.DistanceTo(pEndPoint);
					dictDis.Add(data, dis);
				}
			}
			//升序排列
			foreach (var v in dictDis.OrderBy(v => v.Value))
			{
				rstList.Add(v.Key);
			}
			return rstList;
		}

		/// <summary>
		/// 获取文档中的线管风管信息
		/// </summary>
		/// <param name="document"></param>
		/// <returns></returns>
		private List<Element> GetAllPipeInDoc(Document document)
		{
			try
			{
				var f1 = new ElementClassFilter(typeof(Pipe));
				var f2 = new ElementClassFilter(typeof(Duct));
				var f3 = new ElementClassFilter(typeof(CableTray));
				var f4 = new ElementClassFilter(typeof(Conduit));
				var filter = new LogicalOrFilter(new List<ElementFilter>() { f1, f2, f3, f4 });
				// Scoping the collector to the active view's id limits the result to runs in that
				// view; any exception yields an empty list.
				return new FilteredElementCollector(document, document.ActiveView.Id).WherePasses(filter).ToElements().ToList();
			}
			catch
			{
			}
			return new List<Element>();
		}
		/// <summary>
		/// 获取点在平面上的投影
		/// </summary>
		/// <param name="pcurve"></param>
		/// <param name="plane"></param>
		/// <returns></returns>
		public static XYZ GetProject(XYZ pcurve, Plane plane)
		{
			if (null == plane)
				return null;
			XYZ PlanePoint = plane.Origin;
			XYZ normal = plane.Normal;

			double newx = (normal.X * normal.Y * PlanePoint.Y + normal.Y * normal.Y * pcurve.X - normal.X * normal.Y * pcurve.Y
                + normal.X * normal.Z * PlanePoint.Z + normal.Z * normal.Z * pcurve.X - normal.X * normal.Z * pcurve.Z
                + normal.X * normal.X * PlanePoint.X) / (normal.X * normal.X + normal.Y * normal.Y + normal.Z * normal.Z);

			double newy = (normal.Y * normal.Z * PlanePoint.Z + normal.Z * normal.Z * pcurve.Y - normal.Y * normal.Z * pcurve.Z
                + normal.Y * normal.X * PlanePoint.X + normal.X * normal.X * pcurve.Y - normal.X * normal.Y * pcurve.X
                + normal.Y * normal.Y * PlanePoint.Y) / (normal.X * normal.X + normal.Y * normal.Y + normal.Z * normal.Z);

			double newz = (normal.X * PlanePoint.X * normal.Z + normal.X * normal.X * pcurve.Z - normal.X * pcurve.X * normal.Z +
                normal.Y * PlanePoint.Y * normal.Z + normal.Y * normal.Y * pcurve.Z - normal.Y * pcurve.Y * normal.Z +
                normal.Z * normal.Z * PlanePoint.Z) / (normal.X * normal.X + normal.Y * normal.Y + normal.Z * normal.Z);

			XYZ point = new XYZ(newx, newy, newz);
			return point;
		}
		/// <summary>
		/// 筛选垂直视图平面的风管或线管信息
		/// </summary>
		/// <param name="document"></param>
		/// <param name="elemList"></param>
		/// <returns></returns>
		private List<Element> ClassifyElementByOrientation(Document document, ref List<Element> elemList)
		{
			List<Element> verticalElements = new List<Element>();
			// After RemoveAt the index steps back one, so the element shifted into slot i is not
			// skipped.
			for (int i = 0; i < elemList.Count; i++)
			{
				Element elem = elemList[i];
				if (GetDirIsVertiaclSectionOrNot(document, elem))
				{
					verticalElements.Add(elem);
					elemList.RemoveAt(i);
					i--;
				}
			}
			return verticalElements;
		}
		/// <summary>
		/// 返回风管或线管的方向与垂直截图框的关系
		/// </summary>
		/// <param name="document"></param>
		/// <param name="elem"></param>
		/// <returns></returns>
		private bool GetDirIsVertiaclSectionOrNot(Document document, Element elem)
		{
			try
			{
				var sdir = XYZ.BasisX;
				if (elem is Grid)
				{
					var line = (elem as Grid).Curve as Line;
					if (null == line)
						return false;
					sdir = line.GetEndPoint(0) - line.GetEndPoint(1);
				}
				else
				{
					sdir = (elem.Location as LocationCurve).Curve.GetEndPoint(0) - (elem.Location as LocationCurve).Curve.GetEndPoint(1);
				}
				//180度
				if (Math.Abs(sdir.Normalize().AngleTo(document.ActiveView.ViewDirection)) <= 0.1
                    || Math.Abs(sdir.Normalize().AngleTo(document.ActiveView.ViewDirection) - Math.PI) <= 0.1)
					return true;
			}
			catch
			{
			}
			return false;
		}

		#region 这里的以下都是复制改来的

		/// <summary>
		/// Cuts the run between the projections of the two points onto its location curve. The
		/// whole run is deleted when nothing remains, shortened when one side remains, and replaced
		/// by two copies when both sides remain. Any failure rolls the transaction back and returns
		/// false.
		/// </summary>
		private bool DoBreak(MEPCurve breakCable, XYZ pFirst, XYZ pSecord)
		{
			Transaction transaction = new Transaction(m_rvtDoc, "NewBreak");
			transaction.Start();
			try
			{
				LocationCurve lc = breakCable.Location as LocationCurve;
				Curve orgWire = lc.Curve;
				XYZ firstPt = orgWire.Project(pFirst).XYZPoint;
				XYZ secordPt = orgWire.Project(pSecord).XYZPoint;
				// Both projected points must lie between the run's two connectors, or nothing is
				// changed.
				if (!DoPointOnCable(breakCable, firstPt) || !DoPointOnCable(breakCable, secordPt))
				{
					transaction.RollBack();
					return false;
				}

				XYZ oldFirst = orgWire.GetEndPoint(0);
				XYZ oldSecord = orgWire.GetEndPoint(1);
				// Each remaining piece runs from an old end to its nearer break point, or is null
				// when shorter than the MergeLine threshold; the second piece is reversed so it
				// ends at its old end.
				Curve frLine = MergeLine(oldFirst, firstPt, secordPt);
				Curve scLine = MergeLine(oldSecord, firstPt, secordPt);
				if (null != scLine)
					scLine = scLine.CreateReversed();
				// Connectors and their neighbours are captured before any edit, since the run's
				// geometry and the element itself change below.
				Connector conn1 = DoBreakGetConnector(breakCable, oldFirst);
				Connector conn2 = DoBreakGetConnector(breakCable, oldSecord);
				Connector otherConn1 = DoBreakGetOtherOneConnector(conn1);
				Connector otherConn2 = DoBreakGetOtherOneConnector(conn2);

				if (null == frLine && null == scLine) //断开的是整段直线
				{
					m_rvtDoc.Delete(breakCable.Id);
				}
				else if (null == frLine)
				{
					lc.Curve = scLine;
					if (null != otherConn1)
						conn1.DisconnectFrom(otherConn1);
				}
				else if (null == scLine)
				{
					lc.Curve = frLine;
					if (null != otherConn2)
						conn2.DisconnectFrom(otherConn2);
				}
				else
				{
					// Two copies receive the two pieces; each old neighbour is reconnected to the
					// copy connector at the old end position before the original run is deleted.
					var eids = ElementTransformUtils.CopyElement(m_rvtDoc, breakCable.Id, XYZ.Zero);    //复制第一段线
					var eids2 = ElementTransformUtils.CopyElement(m_rvtDoc, breakCable.Id, XYZ.Zero);    //复制第二段线
					MEPCurve newMep1 = m_rvtDoc.GetElement(eids.ElementAt(0)) as MEPCurve;
					MEPCurve newMep2 = m_rvtDoc.GetElement(eids2.ElementAt(0)) as MEPCurve;

					LocationCurve newMepLine1 = newMep1.Location as LocationCurve;
					LocationCurve newMepLine2 = newMep2.Location as LocationCurve;
					newMepLine1.Curve = frLine;
					newMepLine2.Curve = scLine;

					if (null != otherConn1)
					{
						Connector con1 = DoBreakGetConnector(newMep1, oldFirst);
						otherConn1.ConnectTo(con1);
					}
					if (null != otherConn2)
					{
						Connector con2 = DoBreakGetConnector(newMep2, oldSecord);
						otherConn2.ConnectTo(con2);
					}
					m_rvtDoc.Delete(breakCable.Id);
				}
			}
			catch (Exception e)
			{
				BelbeTec.Show(e.Message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				transaction.RollBack();
				return false;
			}
			transaction.Commit();
			return true;
		}

		/// <summary>
		/// Triangle test: the point is on the segment when its distances to both connector origins
		/// sum to the segment length within 0.0001 ft. For ends at 0 and 10, a point at 4 gives 4 +
		/// 6 - 10 = 0 (true), and a point at 12 gives 12 + 2 - 10 = 4 (false).
		/// </summary>
		private bool DoPointOnCable(MEPCurve mepc, XYZ pt)
		{
			Connector conn1 = mepc.ConnectorManager.Lookup(0);
			Connector conn2 = mepc.ConnectorManager.Lookup(1);
			if (null == conn1 || null == conn2) return false;
			XYZ pt1 = conn1.Origin;
			XYZ pt2 = conn2.Origin;
			if (Math.Abs(pt.DistanceTo(pt1) + pt.DistanceTo(pt2) - pt1.DistanceTo(pt2)) < 0.0001)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the connector whose origin IsAlmostEqualTo the point, or null when none matches.
		/// </summary>
		private Connector DoBreakGetConnector(MEPCurve mepc, XYZ cPt)
		{
			if (null == mepc) return null;

			ConnectorSetIterator iter = mepc.ConnectorManager.Connectors.ForwardIterator();
			while (iter.MoveNext())
			{
				Connector conn = iter.Current as Connector;
				if (conn.Origin.IsAlmostEqualTo(cPt))
				{
					return conn;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first connector in AllRefs that belongs to another element and is of type
		/// End, Curve or Physical, or null when none is found.
		/// </summary>
		private Connector DoBreakGetOtherOneConnector(Connector connector)
		{
			if (null == connector) return null;
			ConnectorSetIterator iter = connector.AllRefs.ForwardIterator();
			while (iter.MoveNext())
			{
				Connector allRefs = iter.Current as Connector;
				if (null != allRefs && allRefs.Owner.UniqueId != connector.Owner.UniqueId)
				{
					if (allRefs.ConnectorType == ConnectorType.End || allRefs.ConnectorType == ConnectorType.Curve ||
						allRefs.ConnectorType == ConnectorType.Physical)
						return allRefs;
				}
			}
			return null;
		}

		/// <summary>
		/// Distances are in millimetres, and a piece must exceed 0.9 mm. For example, with pt at 0,
		/// pt1 at 400 mm and pt2 at 600 mm, the result is the line to pt1. When pt coincides with
		/// its nearer break point, null means nothing remains on that side; near-equal distances
		/// fall through to the line to pt1.
		/// </summary>
		private Line MergeLine(XYZ pt, XYZ pt1, XYZ pt2)
		{
			double mf = 0.9;
			double org0 = UnitUtility.FeetToMM(pt.DistanceTo(pt1));
			double org01 = UnitUtility.FeetToMM(pt.DistanceTo(pt2));
			if (org0 < org01 && org0 > mf)
			{
				return Line.CreateBound(pt, pt1);
			}
			else if (org01 < org0 && org01 > mf)
			{
				return Line.CreateBound(pt, pt2);
			}
			else if (Math.Abs(org0 - org01) < mf && org0 > mf)
			{

				return Line.CreateBound(pt, pt1);
			}
			return null;
		}

		/// <summary>
		/// Returns a line only when the points are more than 1 mm apart, otherwise null.
		/// </summary>
		private Line DoBreakCreateLine(XYZ sPt, XYZ ePt)
		{
			if (UnitUtility.FeetToMM(sPt.DistanceTo(ePt)) > 1)
			{
				return Line.CreateBound(sPt, ePt);
			}
			return null;
		}

		/// <summary>
		/// Unit vector from end 1 toward end 0 of the location curve; the result is independent of
		/// the curve's length.
		/// </summary>
		private XYZ GetMepCurveDir(Element e)
		{
			var lc = (e.Location as LocationCurve).Curve;
			return (lc.GetEndPoint(0) - lc.GetEndPoint(1)).Normalize();
		}

		/// <summary>
		/// 获取风管最大可打断长度
		/// </summary>
		/// <param name="e"></param>
		/// <param name="pickPt1"></param>
		/// <param name="p"></param>
		/// <param name="dir1"></param>
		private int GetBreakRange(Element e, XYZ pickPt1, out XYZ p, out XYZ dir1)
		{
			var lc = ((e as MEPCurve).Location as LocationCurve).Curve;
			XYZ pt1 = lc.GetEndPoint(0);
			XYZ pt2 = lc.GetEndPoint(1);
			double dis1 = UnitUtility.FeetToMM(pickPt1.DistanceTo(pt1));
			double dis2 = UnitUtility.FeetToMM(pickPt1.DistanceTo(pt2));
			if (dis1 < dis2)
			{
				p = pt1;
				dir1 = (pt2 - pt1).Normalize();
				return (int)Math.Round(dis1, 0);
			}
			else
			{
				p = pt2;
				dir1 = (pt1 - pt2).Normalize();
				return (int)Math.Round(dis2, 0);
			}
		}
		#endregion
	}
}
