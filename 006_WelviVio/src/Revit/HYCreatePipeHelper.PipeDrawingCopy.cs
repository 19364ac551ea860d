/*
 * Creates and reshapes Revit plumbing pipes from plan coordinates, millimetre heights and type
 * names. The static lookups scan a FilteredElementCollector for element names, pipe types, piping
 * system types and level heights, which supply the types and Z values that the drawing methods
 * take. The drawing methods create risers, straight runs and sloped horizontal mains, or rewrite
 * an existing pipe's curve and parameters, and several end with a cancelling pair of tiny moves
 * and a Regenerate. The offset helpers shift a plan point perpendicular to a line. One variant
 * always shifts to a fixed side; the other shifts toward a reference point, judged by the side and
 * slope helpers at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HYControlsPro.UserControls;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit.RevitExtension;
using System.Runtime.CompilerServices;
using WelviVio.Revit;

namespace WelviVio.Revit
{
    /// <summary>
    /// The class has no fields, so the instance methods share no state and can run on any new
    /// instance; the lookups are static and need only a Document.
    /// </summary>
    public class HYCreatePipeHelper
    {
        #region 方法重载

        /// <summary>
        /// 获取指定类型的所有元素名称
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetElementType(Document document, Type type)
        {
            // Every element of the given class is read in collector order; null entries are
            // skipped but duplicate names are kept, so two types named alike give two list
            // entries.
            FilteredElementCollector fileteredelementcollector = new FilteredElementCollector(document);
            IList<Element> list = fileteredelementcollector.OfClass(type).ToElements();
            List<string> elementName = new List<string>();
            foreach (Element e in list)
            {
                if (e != null)
                {
                    elementName.Add(e.Name);
                }
            }
            return elementName;
        }

        /// <summary>
        /// 根据名字捕捉 管道类型
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PipeType GetPipeTypeAccordName(Document document, string type)
        {
            PipeType pipeType = null;
            // Returns the first PipeType whose Name equals the argument under exact,
            // case-sensitive string ==, or null when none matches; callers must check for null
            // before drawing with it.
            FilteredElementCollector fileteredelementcollector = new FilteredElementCollector(document);
            IList<Element> list = fileteredelementcollector.OfClass(typeof(PipeType)).ToElements();
            foreach (Element e in list)
            {
                PipeType p = e as PipeType;
                if (p.Name == type)
                {
                    pipeType = p;
                    break;
                }
            }
            return pipeType;
        }

        /// <summary>
        /// 根据名字捕捉系统类型
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PipingSystemType GetPipingSystemTypeAccordName(Document document, string type)
        {

            PipingSystemType pipeType = null;
            // Same scan over PipingSystemType: the first exact name match wins and the loop stops,
            // otherwise null is returned.
            FilteredElementCollector fileteredelementcollector = new FilteredElementCollector(document);
            IList<Element> list = fileteredelementcollector.OfClass(typeof(PipingSystemType)).ToElements();
            foreach (Element e in list)
            {
                PipingSystemType p = e as PipingSystemType;
                if (p.Name == type)
                {
                    pipeType = p;
                    break;
                }
            }
            return pipeType;
        }

        /// <summary>
        /// 绘制立管
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DrawRiserPipe(double x, double y, double zStart,double zEnd, Document document,
            PipeType pipeType, string paraDiameter, PipingSystemType pipingSystemType, string lable)
        {
           

            // Both ends share x and y, so the pipe is vertical; zStart and zEnd are used as given,
            // with no millimetre conversion.
            XYZ start = new XYZ(x,y,zStart);
            Level level = document.ActiveView.GenLevel;
            // The active view's associated level is preferred; views without one (GenLevel null)
            // fall back to BradaDor.GetLevelClose, given the start point.
            if (level == null)
            {
                level = BradaDor.GetLevelClose(start, document);
            }
            XYZ end = new XYZ(x, y, zEnd);
            // paraDiameter must parse as a double or double.Parse throws FormatException; the
            // parsed value is handed to CreatHYPipe without dividing by 304.8.
            Pipe pipe = document.CreatHYPipe(pipingSystemType, pipeType, level, start, end, double.Parse(paraDiameter));
            pipe.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.RBS_PIPE_COMMENTS_PARAM).Set(lable);
            // The two moves of 0.00001 ft per axis are exact opposites, so the pipe's final
            // position stays at start–end.
            ElementTransformUtils.MoveElement(pipe.Document, pipe.Id, new XYZ(0.00001, 0.00001, 0.00001));
            ElementTransformUtils.MoveElement(pipe.Document, pipe.Id, -1 * new XYZ(0.00001, 0.00001, 0.00001));
            // Regenerate brings the model up to date within the open transaction so later reads
            // see the new pipe.
            document.Regenerate();




        }

        /// <summary>
        /// 绘制隔断阀门之间管道
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Pipe DrawRiserPipe( XYZ start,XYZ end,Document document,
            PipeType pipeType, string  paraDiameter, PipingSystemType pipingSystemType)
        {

            // Same level choice as the vertical overload: the view level first, otherwise the
            // level picked from start.
            Level level = document.ActiveView.GenLevel;
            if (level == null)
            {
                level =   BradaDor.GetLevelClose(start,document);
            }
            // Endpoints are used as given, so this overload draws in any direction; the pipe is
            // returned after regeneration.
            Pipe pipe = document.CreatHYPipe(pipingSystemType, pipeType, level, start, end, double.Parse(paraDiameter));
            document.Regenerate();
            return pipe;

        }

        /// <summary>
        /// 纠正立管
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CorrectRiserPipe(Pipe pipe, double zStart,double zEnd, Document document, PipeType pipeType,
              string paraDiameter, PipingSystemType pipingSystemType, string lable)
        {
            // Only the X and Y of the pipe's first endpoint survive; the old Z values and second
            // endpoint are dropped and the pipe is rebuilt vertically from zStart to zEnd.
            XYZ point = ((pipe.Location as LocationCurve).Curve).GetHYEndPoint(0);
            LocationCurve lc = pipe.Location as LocationCurve;
            XYZ start = new XYZ(point.X,point.Y,zStart);
            XYZ end = new XYZ(point.X, point.Y, zEnd);
            // The level chosen here is written into the reference level parameter below, so the
            // pipe is reassigned to the view level or the fallback level.
            Level level = document.ActiveView.GenLevel;
            if (level == null)
            {
                level = BradaDor.GetLevelClose(start, document);
            }
            Autodesk.Revit.DB.Curve curve1 = start.HYGetBound(end);
            // Assigning LocationCurve.Curve reshapes the existing element in place, keeping its
            // id.
            lc.Curve = curve1;

            // int.Parse accepts whole millimetres only: "100" gives 100 / 304.8 ≈ 0.328 ft, while
            // "100.5" throws FormatException.
            pipe.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(int.Parse(paraDiameter) / 304.8);
            pipe.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.RBS_PIPING_SYSTEM_LEVEL_PARAM).Set(level.Id);
            pipe.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM).Set(pipingSystemType.Id);
            pipe.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.RBS_PIPE_COMMENTS_PARAM).Set(lable);
            pipe.PipeType = pipeType;
            // The cancelling nudge leaves the pipe on its new vertical curve; this method does not
            // call Regenerate.
            ElementTransformUtils.MoveElement(pipe.Document, pipe.Id, new XYZ(0.00001, 0.00001, 0.00001));
            ElementTransformUtils.MoveElement(pipe.Document, pipe.Id, -1 * new XYZ(0.00001, 0.00001, 0.00001));

        }

        /// <summary>
        /// 复制一段管道
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Pipe DrawParallelPipe(Document document, double offset, string levelOffset,
            Pipe pipe, PipeType pipeType, string paraDiameter, PipingSystemType pipingSystemType)
        {
            // Source endpoints are read before copying; their Z order later decides which end of
            // the copy is raised for slope.
            XYZ startPoint = ((pipe.Location as LocationCurve).Curve).GetHYEndPoint(0);
            XYZ endPoint = ((pipe.Location as LocationCurve).Curve).GetHYEndPoint(1);
            //获取复制管道的参照标高
            Parameter referLevel = pipe.get_Parameter(BuiltInParameter.RBS_PIPING_SYSTEM_LEVEL_PARAM);
            // The copy keeps the source's reference level, whose ProjectElevation sets the new
            // height and whose id is written back to the copy.
            Level level = RevitDocumentExtension.GetElementById(document, referLevel.AsElementId()) as Level;
            // Each endpoint is shifted in plan by offset mm, always to a fixed side (+Y for an
            // X-parallel line, −X for a Y-parallel line, the upper side of an oblique one). The
            // source curve must be a Line: for any other curve the as-cast gives null.
            XYZ start = getNewParallelPipeXYZ(startPoint, (pipe.Location as LocationCurve).Curve as Line, offset);
            XYZ end = getNewParallelPipeXYZ(endPoint, (pipe.Location as LocationCurve).Curve as Line, offset);

            // The (1,1,0) displacement has no lasting effect because the copy's curve is replaced
            // below; ElementAt(0) takes the copied pipe's id.
            ICollection<ElementId> copyPipe = ElementTransformUtils.CopyElement(document, pipe.Id, new XYZ(1, 1, 0));
            Pipe LotOfPipe = RevitDocumentExtension.GetElementById(document, copyPipe.ElementAt(0)) as Pipe;
            LocationCurve lc = LotOfPipe.Location as LocationCurve;
            XYZ newStart = lc.Curve.GetHYEndPoint(0);
            XYZ newEnd = lc.Curve.GetHYEndPoint(1);

            // Both ends sit at level elevation plus levelOffset converted from mm to feet, e.g.
            // elevation 10 ft and "3048" give Z = 20 ft, so the copy starts flat.
            newStart = new XYZ(start.X, start.Y, level.ProjectElevation + (double.Parse(levelOffset) / 304.8));
            newEnd = new XYZ(end.X, end.Y, level.ProjectElevation + (double.Parse(levelOffset) / 304.8));
            Line curve1 = newStart.HYGetBound(newEnd);
            lc.Curve = curve1;
            // Diameter is whole millimetres via int.Parse, converted to feet; system type,
            // reference level and start offset are then set on the copy.
            LotOfPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(int.Parse(paraDiameter) / 304.8);
            LotOfPipe.get_Parameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM).Set(pipingSystemType.Id);
            LotOfPipe.get_Parameter(BuiltInParameter.RBS_PIPING_SYSTEM_LEVEL_PARAM).Set(referLevel.AsElementId());
            LotOfPipe.get_Parameter(BuiltInParameter.RBS_START_LEVEL_OFFSET_PARAM).Set(double.Parse(levelOffset) / 304.8);
            LotOfPipe.PipeType = pipeType;
            // Slope is read from the source pipe; a zero slope leaves the copy flat.
            double slope = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_SLOPE).AsDouble();
            if (slope != 0.0)
            {
                // length is the copy's flat length, and mulSlope = length · sin(slope): 10 ft at
                // slope 0.01 gives about 0.1 ft.
                double length = lc.Curve.GetHYEndPoint(0).DistanceTo(lc.Curve.GetHYEndPoint(1));
                double mulSlope = length * Math.Sin(slope);

                // The end that was higher or equal on the source is raised by mulSlope, so the
                // copy falls the same way while the other end stays at the level height.
                if (startPoint.Z >= endPoint.Z)
                {
                    XYZ startZ = new XYZ(newStart.X, newStart.Y, newStart.Z + mulSlope);
                    Line LC = startZ.HYGetBound(newEnd);

                    lc.Curve = LC;
                }
                else
                {
                    XYZ endZ = new XYZ(newEnd.X, newEnd.Y, newEnd.Z + mulSlope);
                    Line LC = newStart.HYGetBound(endZ);
                    lc.Curve = LC;
                }


            }
            document.Regenerate();
            ElementTransformUtils.MoveElement(LotOfPipe.Document, pipe.Id, new XYZ(0.00001, 0.00001, 0.00001));
            ElementTransformUtils.MoveElement(LotOfPipe.Document, pipe.Id, -1 * new XYZ(0.00001, 0.00001, 0.00001));
            return LotOfPipe;
        }

        /// <summary>
        /// 计算内部处横支管水平管道平行管
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ getNewParallelPipeXYZ(XYZ oldXYZ, Line pipe, double offset)
        {
            // newXYZ stays null only when an oblique line's slope is exactly 0.000001, since
            // neither slope test then matches.
            XYZ newXYZ = null;
            XYZ start = pipe.GetHYEndPoint(0);
            XYZ end = pipe.GetHYEndPoint(1);

            Line line = start.HYGetBound(end);

            // Equal Y within 1e-9 ft means the line runs along X, and the point moves +Y by offset
            // / 304.8; an offset of 304.8 moves it 1 ft.
            if (Math.Abs(start.Y - end.Y) < 0.000000001)//水平管道的偏移计算(-> && <-)
            {
                newXYZ = new XYZ(oldXYZ.X, oldXYZ.Y + offset / 304.8, oldXYZ.Z);
            }
            else if (Math.Abs(start.X - end.X) < 0.000000001)//垂直管道的偏移计算(v&&^)
            {
                // Equal X means the line runs along Y, and the point moves toward −X.
                newXYZ = new XYZ(oldXYZ.X - offset / 304.8, oldXYZ.Y, oldXYZ.Z);
            }
            else
            {
                //斜管

                double offsetX = (Math.Abs(end.X - start.X) / line.Length) * (offset / 304.8);
                // The offset in feet is scaled by |dx|/L and |dy|/L, with L the line's 3D length.
                // For (0,0)→(3,4) and offset 304.8: L = 5, offsetX = 0.6, offsetY = 0.8.
                double offsetY = (Math.Abs(end.Y - start.Y) / line.Length) * (offset / 304.8);

                // A falling line gets (+offsetY, +offsetX) and a rising one gets (−offsetY,
                // +offsetX); both are perpendicular to the line with positive Y. With k = 4/3 the
                // shift is (−0.8, 0.6), whose dot product with (3,4) is zero.
                if (lookForK(start, end) < 0.000001)
                {
                    newXYZ = new XYZ(oldXYZ.X + offsetY, oldXYZ.Y + offsetX, oldXYZ.Z);
                }
                else if (lookForK(start, end) > 0.000001)
                {
                    newXYZ = new XYZ(oldXYZ.X - offsetY, oldXYZ.Y + offsetX, oldXYZ.Z);
                }
            }

            return newXYZ;
        }
        /// <summary>
        /// 复制管道
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pipe copyPipe(Document document)
        {
            // Creates nothing: it returns the first Pipe the collector yields, or null when the
            // document has no pipes.
            FilteredElementCollector fileteredelementcollector = new FilteredElementCollector(document);
            IList<Element> list = fileteredelementcollector.OfClass(typeof(Autodesk.Revit.DB.Plumbing.Pipe)).ToElements();
            Pipe pipe = null;
            foreach (Element e in list)
            {
                if (e != null && e is Autodesk.Revit.DB.Plumbing.Pipe)
                {
                    pipe = (Autodesk.Revit.DB.Plumbing.Pipe)e;
                    break;
                }
            }

            return pipe;
        }
        /// <summary>
        /// z轴坐标
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double zCoord(string levelName, double offset, Document document)
        {

            //获取各置标高
            FilteredElementCollector fileteredelementcollector = new FilteredElementCollector(document);
            // The loop does not break, so among duplicate level names the last in collector order
            // wins, and no match returns 0. A level at 10 ft with offset 1524 gives 15 ft.
            IList<Element> list = fileteredelementcollector.OfClass(typeof(Level)).ToElements();
            int j = list.Count;
            double height = 0.0f;
            foreach (Element e in list)
            {
                if (e != null && e is Level)
                {
                    Level level = (Level)e as Level;
                    if (level.Name == levelName)
                    {

                        height = level.ProjectElevation + offset / 304.8;
                    }

                }
            }

            return height;
        }
        /// <summary>
        /// 绘制横干
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Pipe DrawThwartwisePipe(Document document, double offset, double levelOffset,
            XYZ start, XYZ end, PipeType pipeType, double paraDiameter,
            PipingSystemType pipingSystemType, double slope, XYZ pointUser)
        {
            //获取线
            Line pipeline = start.HYGetBound(end);
            //转换z轴
            XYZ tmpStart = new XYZ(start.X, start.Y, 0);
            XYZ tmpEnd = new XYZ(end.X, end.Y, 0);
            // GenLevel is used with no fallback, so the active view must have an associated level
            // or reading ProjectElevation throws.
            Level level = document.ActiveView.GenLevel;
            // Points are flattened to Z = 0 and then shifted toward pointUser. pointUser must lie
            // off an axis-parallel line, since the helper returns null for a point on it.
            XYZ tmpTrueStart = getNewParallelPipeXYZ(tmpStart, pipeline, offset, pointUser);
            XYZ tmpTrueEnd = getNewParallelPipeXYZ(tmpEnd, pipeline, offset, pointUser);
            // The height is the level's elevation plus levelOffset.
            XYZ TrueStart = new XYZ(tmpTrueStart.X, tmpTrueStart.Y, level.ProjectElevation + levelOffset / 304.8);
            // TrueStart and TrueEnd share one Z, so their distance is the plan length.
            XYZ TrueEnd = new XYZ(tmpTrueEnd.X, tmpTrueEnd.Y, level.ProjectElevation + levelOffset / 304.8);
            //坡度带来的偏移量
            double Zoffset = (TrueStart.DistanceTo(TrueEnd)) * slope / 100;

            // Zoffset = plan length × slope / 100, so slope reads as a percentage: a 10 ft run at
            // slope 2 raises only the end by 0.2 ft, and a negative slope lowers it.
            XYZ NewTrueStart = new XYZ(tmpTrueStart.X, tmpTrueStart.Y, level.ProjectElevation + (levelOffset / 304.8));
            XYZ NewTrueEndt = new XYZ(tmpTrueEnd.X, tmpTrueEnd.Y, level.ProjectElevation + (levelOffset / 304.8) + Zoffset);
            // paraDiameter goes to CreatHYPipe as a double with the view level.
            Pipe pipe = document.CreatHYPipe(pipingSystemType, pipeType, level, NewTrueStart, NewTrueEndt, paraDiameter);
            document.Regenerate();

            return pipe;
        }

        /// <summary>
        /// 计算内部处横支管水平管道平行管
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ getNewParallelPipeXYZ(XYZ oldXYZ, Line pipeline, double offset, XYZ point)
        {
            // The side comes from point rather than being fixed. newXYZ stays null when point lies
            // on an X- or Y-parallel line.
            XYZ newXYZ = null;


            XYZ start = pipeline.GetHYEndPoint(0);
            XYZ end = pipeline.GetHYEndPoint(1);

            Line line = start.HYGetBound(end);

            // For an X-parallel line, a point above moves the result +Y and a point below moves it
            // −Y.
            if (Math.Abs(start.Y - end.Y) < 0.000000001)//水平管道的偏移计算(-> && <-)
            {
                #region Y相等

                if (point.Y > start.Y)
                {
                    newXYZ = new XYZ(oldXYZ.X, oldXYZ.Y + offset / 304.8, oldXYZ.Z);
                }
                else if (point.Y < start.Y)
                {
                    newXYZ = new XYZ(oldXYZ.X, oldXYZ.Y - offset / 304.8, oldXYZ.Z);

                }

                #endregion
            }

            else if (Math.Abs(start.X - end.X) < 0.0000000001)//垂直管道的偏移计算(v&&^)
            {
                #region X相等

                // For a Y-parallel line (tolerance 1e-10 here), a point left of the line shifts
                // the result −X and a point right of it shifts it +X.
                if (start.X > point.X)
                {
                    newXYZ = new XYZ(oldXYZ.X - offset / 304.8, oldXYZ.Y, oldXYZ.Z);
                }
                else if (start.X < point.X)
                {
                    newXYZ = new XYZ(oldXYZ.X + offset / 304.8, oldXYZ.Y, oldXYZ.Z);
                }
                #endregion

            }
            else if (start.Y != end.Y && start.X != end.X)
            {
                //斜管

                double offsetX = (Math.Abs(end.X - start.X) / line.Length) * (offset / 304.8);
                // The projections match the fixed-side helper: (0,0)→(3,4) with a 1 ft offset
                // gives offsetX 0.6 and offsetY 0.8.
                double offsetY = (Math.Abs(end.Y - start.Y) / line.Length) * (offset / 304.8);

                if (lookForK(start, end) < 0.000001)
                {
                    // For a falling line, a point above gets the upper normal (+offsetY,
                    // +offsetX); a point below or on the line gets its opposite.
                    if (isAnotherSite(start, end, point))
                    {
                        newXYZ = new XYZ(oldXYZ.X + offsetY, oldXYZ.Y + offsetX, oldXYZ.Z);
                    }
                    else
                    {
                        newXYZ = new XYZ(oldXYZ.X - offsetY, oldXYZ.Y - offsetX, oldXYZ.Z);
                    }
                }
                else if (lookForK(start, end) > 0.000001)
                {
                    // For a rising line the upper normal is (−offsetY, +offsetX). With (0,0)→(3,4)
                    // and point (0,1) above, the shift is (−0.8, 0.6).
                    if (isAnotherSite(start, end, point))
                    {
                        newXYZ = new XYZ(oldXYZ.X - offsetY, oldXYZ.Y + offsetX, oldXYZ.Z);
                    }
                    else
                    {
                        newXYZ = new XYZ(oldXYZ.X + offsetY, oldXYZ.Y - offsetX, oldXYZ.Z);
                    }
                }
            }

            return newXYZ;
        }

        /// <summary>
        /// 判断点是否还另外一线段的那一侧
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool judgePointIsAnotherLine(Line pipeline, XYZ point)
        {
            // Returns true for a point above an X-parallel line, right of a Y-parallel line, or
            // above an oblique line, and false for a point on an axis-parallel line. Its
            // tolerances here are 1e-6 and 1e-7.
            bool flag = false;
            XYZ start = pipeline.GetHYEndPoint(0);
            XYZ end = pipeline.GetHYEndPoint(1);

            Line line = start.HYGetBound(end);

            if (Math.Abs(start.Y - end.Y) < 0.000001)//水平管道的偏移计算(-> && <-)
            {
                #region Y相等

                if (point.Y > start.Y)
                {
                    flag = true;
                }
                else if (point.Y < start.Y)
                {
                    flag = false;

                }

                #endregion
            }

            else if (Math.Abs(start.X - end.X) < 0.0000001)//垂直管道的偏移计算(v&&^)
            {
                #region X相等

                if (start.X > point.X)
                {
                    flag = false;
                }
                else if (start.X < point.X)
                {
                    flag = true;
                }
                #endregion

            }
            else if (start.Y != end.Y && start.X != end.X)
            {

                // Both slope branches call isAnotherSite the same way, so the sign of k does not
                // change the result; only k exactly 1e-6 leaves false.
                if (lookForK(start, end) < 0.000001)
                {
                    flag = isAnotherSite(start, end, point);
                }
                else if (lookForK(start, end) > 0.000001)
                {
                    flag = isAnotherSite(start, end, point);
                }
            }

            return flag;
        }

        /// <summary>
        /// 判断点是否在另外的一侧，point点比直线的点往上
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool isAnotherSite(XYZ p1, XYZ p2, XYZ point)
        {
            bool AnotherSite = false;

            double k = lookForK(p1, p2);



            // True only when point is strictly above the line through p1 with slope k. For p1
            // (0,0), k 4/3 and point (0,1): 1 − 0 − 0 > 0 gives true, and a point on the line
            // gives false.
            if (point.Y - p1.Y - k * (point.X - p1.X) > 0)
            {
                AnotherSite = true;
            }

            return AnotherSite;


        }
        /// <summary>
        /// 计算直线的斜率
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double lookForK(XYZ start, XYZ end)
        {
            // Plain dy/dx. The callers in this class reach it only after excluding lines with
            // equal X; with dx = 0, double division yields infinity or NaN instead of throwing.
            return (end.Y - start.Y) / (end.X - start.X);
        }
        #endregion
    }
}
