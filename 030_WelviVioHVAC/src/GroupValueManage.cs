/*
 * Places a chain of valve family instances on a chosen pipe, sizes them to the pipe's diameter,
 * splits the pipe at an insertion point and connects the valves in series between the two
 * resulting pieces. Each constructor resolves the pipe, its diameter, its two end points and the
 * insertion point m_linePoint at a distance along it. Go and GetPipe then run LayFamilySymbol,
 * which places instances at the origin and records them in m_valves_p. Next, CheckPipeLength
 * deletes those instances if there is not enough room, and ConnPipeValve moves, rotates and
 * connects them. ConnFirst must run before ConnSecond, since it splits the pipe and stores the
 * pieces later steps use. Some overloads also add two pipe tags to risers whose ends lie at or
 * below a given height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using WelviVio.LIB;
using System.IO;
using System.Windows;
using WelviVio.Controls;
using Assist;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 管道连接应用类
    /// </summary>
    public class GroupValueManage
    {
        #region 变量

        /// <summary>
        /// 变量：文档
        /// </summary>
        private Document m_document;

        /// <summary>
        /// 变量：引用构件
        /// </summary>
        private Reference m_reference;

        /// <summary>
        /// 变量：族集合
        /// </summary>
        private List<FamilySymbol> m_fs;

        /// <summary>
        /// 变量：阀门距离水管的距离
        /// </summary>
        private double m_distance;

        /// <summary>
        /// 变量：水管直径
        /// </summary>
        private double m_pieceDiameter;

        /// <summary>
        /// 变量：开关点选择状态:: 1：选择开关；2：选择电表
        /// </summary>
        private int m_selectset = -1;

        /// <summary>
        /// 最小的间隔距离
        /// </summary>
        public double dMinDis = 50; // 毫米

        /// <summary>
        /// 管道
        /// </summary>
        private Pipe m_refPipe;

        /// <summary>
        /// 管线上的一点
        /// </summary>
        private XYZ m_linePoint;

        /// <summary>
        /// 点
        /// </summary>
        private IList<XYZ> m_points;

        /// <summary>
        /// 原理图阀门集合
        /// </summary>
        private List<FamilyInstance> m_valves_p = new List<FamilyInstance>();

        /// <summary>
        /// 创建的管线的数组
        /// </summary>
        private List<Pipe> m_plist;

        /// <summary>
        /// 用于分离的管线
        /// </summary>
        private Pipe m_sepPipe;


        /// <summary>
        /// 是否显示提示信息
        /// </summary>
        public bool isShowMessage = true;

        #endregion

        #region 构造方法
        /// <summary>
        /// 构造方法1
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="reference">Reference</param>
        /// <param name="list">List【FamilySymbol】</param>
        /// <param name="distance">double</param>
        public GroupValueManage(Document document, Reference reference, List<FamilySymbol> list, double distance)
        {
            // Pick-based entry: m_distance is in millimetres and CollectData turns it into feet
            // (Revit's internal unit, 304.8 mm per foot). CollectData needs m_document,
            // m_reference and m_distance, so these assignments must come before the call.
            // m_selectset 1 marks a placement measured by distance.
            m_selectset = 1;
            this.m_document = document;
            this.m_reference = reference;
            this.m_fs = list;
            this.m_distance = distance;

            this.CollectData();
        }

        /// <summary>
        /// 构造方法2
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="reference">Reference</param>
        /// <param name="list">List【FamilySymbol】</param>
        /// <param name="pGlobal">XYZ</param>
        public GroupValueManage(Document document, Reference reference, List<FamilySymbol> list, XYZ pGlobal)
        {
            // Point-based entry: m_distance stays 0, so CollectData puts m_linePoint on
            // m_points[1]. That value is replaced by pGlobal once the points have been reordered.
            m_selectset = 2;
            this.m_document = document;
            this.m_reference = reference;
            this.m_fs = list;
            this.CollectData();
            // Reordering needs m_points filled, so it must follow CollectData.
            this.OrderPipePoint();
            this.m_linePoint = pGlobal;
        }

        /// <summary>
        /// 构造方法3
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="RefPipe">Pipe</param>
        /// <param name="pointStart">XYZ</param>
        /// <param name="distance">double</param>
        /// <param name="list">List【FamilySymbol】</param>
        public GroupValueManage(Document document, Pipe RefPipe, XYZ pointStart, double distance, List<FamilySymbol> list)
        {
            // No Reference is given here, so m_reference stays null and CollectData cannot be
            // used. Its steps are repeated inline, with pointStart as the pick point.
            m_selectset = 1;
            this.m_document = document;
            this.m_fs = list;
            this.m_distance = distance;
            this.m_refPipe = RefPipe;

            this.m_pieceDiameter = this.m_refPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble(); // 获得直径
            this.m_points = this.m_refPipe.OrderPipePoint(pointStart);

            // 点坐标变换
            m_linePoint = this.GetPointVectory(this.m_points[1], this.m_points[0], this.m_distance / 304.8);
        }

        /// <summary>
        /// 构造方法4
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="RefPipe">Pipe</param>
        /// <param name="pointStart">XYZ</param>
        /// <param name="distance">double</param>
        /// <param name="list">List【FamilySymbol】</param>
        public GroupValueManage(Document document, Pipe RefPipe, XYZ pointStart, double distance, List<FamilySymbol> list, bool IsShowMessage)
        {
            m_selectset = 1;
            this.m_document = document;
            this.m_fs = list;
            this.m_distance = distance;
            this.m_refPipe = RefPipe;

            this.m_pieceDiameter = this.m_refPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble(); // 获得直径
            this.m_points = this.m_refPipe.OrderPipePoint(pointStart);

            // 点坐标变换
            m_linePoint = this.GetPointVectory(this.m_points[1], this.m_points[0], this.m_distance / 304.8);
            // This overload differs from the previous one only here: callers can turn off the
            // message boxes that CheckPipeLength shows on failure.
            this.isShowMessage = IsShowMessage;
        }

        /// <summary>
        /// 构造方法5
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="RefPipe">Pipe</param>
        /// <param name="pointStart">XYZ</param>
        /// <param name="endPoint">XYZ</param>
        /// <param name="distance">double</param>
        /// <param name="list">List【FamilySymbol】</param>
        public GroupValueManage(Document document, Pipe RefPipe, XYZ pointStart, XYZ endPoint, double distance, List<FamilySymbol> list)
        {
            m_selectset = 1;
            this.m_document = document;
            this.m_fs = list;
            this.m_distance = distance;
            this.m_refPipe = RefPipe;

            this.m_pieceDiameter = this.m_refPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble(); // 获得直径
            this.m_points = this.m_refPipe.OrderPipePoint(pointStart);

            // The insertion point is measured from whichever of pointStart and m_points[0] is
            // lower, or from m_points[0] when their Z is equal, toward the other. For example,
            // with the two points vertically aligned at Z 0 and Z 10 ft and a distance of 304.8,
            // the point lands at Z 1 ft.
            if (pointStart.Z < this.m_points[0].Z)
            {
                m_linePoint = this.GetPointVectory(pointStart, this.m_points[0], this.m_distance / 304.8);
            }
            else
            {
                m_linePoint = this.GetPointVectory(this.m_points[0], pointStart, this.m_distance / 304.8);
            }
        }
        #endregion

        #region 主函数
        /// <summary>
        /// 主函数
        /// </summary>
        public bool Go()
        {
            // 布置族
            var list = this.LayFamilySymbol();

            // When the pipe is too short, CheckPipeLength has already deleted the instances it was
            // given. Nothing is connected and false tells the caller to stop.
            if (!this.CheckPipeLength(list))
            {
                return false;
            }

            // 连接管线阀门
            this.ConnPipeValve();

            return true;
        }

        /// <summary>
        /// 主函数
        /// </summary>
        public bool GoLayPressureGauge()
        {
            // 布置族
            this.LayFamilySymbol();

            // 连接管线阀门
            this.ConnPipeValve();

            // True is returned in every case. Unlike Go there is no CheckPipeLength step, so the
            // valves are connected whatever the remaining pipe length.
            return true;
        }
        /// <summary>
        /// 主函数
        /// </summary>
        public bool Go(Document Doc, XYZ xyz, Line line, TextNoteType textNoteType, bool isLink)
        {
            // Only pipes longer than 900 mm (900/304.8 ft) pass. The result reports that length
            // test alone, so true is returned even when no tag is created.
            if ((this.m_refPipe.Location as LocationCurve).Curve.Length > 900 / 304.8)
            {
                if (this.m_refPipe.isRiserPipe()) // 立管判断
                {
                    // A tag pair is added only to a riser with at least one end at or below the
                    // height of xyz.
                    if ((this.m_refPipe.Location as LocationCurve).Curve.GetEndPoint(0).Z <= xyz.Z || (this.m_refPipe.Location as LocationCurve).Curve.GetEndPoint(1).Z <= xyz.Z)
                    {
                        this.CreatDiameterAndType(Doc, this.m_refPipe, xyz, line, textNoteType);
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获得布置完成后坐标线的管线
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="xyz"></param>
        /// <param name="line"></param>
        /// <param name="textNoteType"></param>
        /// <returns></returns>
        public Pipe GetPipe(Document Doc, XYZ xyz, Line line, TextNoteType textNoteType)
        {
            // Null is returned in three cases: the length check fails, the first valve's highest
            // connector is not connected, or none of the elements it connects to is a pipe.
            Pipe outPipe = null;
            // 1、布置族
            List<FamilyInstance> fis = this.LayFamilySymbol();

            // 1-1. 检查布置族后剩余直管长度是否够用
            if (!this.CheckPipeLength(fis))
            {
                return outPipe;
            }

            // 连接管线阀门
            this.ConnPipeValve(Doc, xyz, line, textNoteType);


            // The first instance placed by this call is used, and its connector with the highest
            // origin Z is chosen.
            FamilyInstance fi = fis.ElementAt(0);
            List<Connector> cons = new List<Connector>();
            ConnectorSetIterator connector = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
            while (connector.MoveNext())
            {
                Connector aConnector = connector.Current as Connector;
                cons.Add(aConnector);
            }
            Connector con = cons.AsEnumerable().OrderByDescending(o => o.Origin.Z).FirstOrDefault();
            if (con.IsConnected)
            {
                ConnectorSetIterator connectorSetIterator = con.AllRefs.ForwardIterator();


                // All references are walked, so when several pipes are connected the last one
                // found is returned.
                while (connectorSetIterator.MoveNext())
                {
                    Element refElemnt = (connectorSetIterator.Current as Connector).Owner;
                    if (refElemnt is Pipe)
                    {
                        outPipe = refElemnt as Pipe;
                    }
                }
            }

            return outPipe;
        }

        #endregion

        #region 函数

        /// <summary>
        /// 收集数据
        /// </summary>
        private void CollectData()
        {
            // The reference must resolve to a Pipe. Its diameter, in internal units, is later
            // written onto the valves by LayFamilySymbol.
            this.m_refPipe = this.m_document.GetElement(this.m_reference) as Pipe; // 获取选取的管线
            this.m_pieceDiameter = this.m_refPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble(); // 获得直径
            // m_linePoint then lies m_distance/304.8 ft from m_points[1] toward m_points[0]; for
            // example, 500 mm gives about 1.64 ft.
            this.m_points =  this.m_refPipe.OrderPipePoint(this.m_reference.GlobalPoint);

            // 点坐标变换
            m_linePoint = this.GetPointVectory(this.m_points[1], this.m_points[0], this.m_distance / 304.8);
        }

        /// <summary>
        /// 定位点的排序
        /// </summary>
        private void OrderPipePoint()
        {
            // The points are swapped when the first has the smaller X, leaving m_points[0] with
            // the larger or equal X. The swapped pair goes into a new list rather than the old one
            // being edited.
            if (this.m_points[0].X < this.m_points[1].X)
            {
                XYZ a = this.m_points[0];
                XYZ b = this.m_points[1];
                this.m_points.Clear();
                this.m_points = new List<XYZ>();
                this.m_points.Insert(0, b);
                this.m_points.Insert(1, a);
            }
        }

        /// <summary>
        /// 获得所需属性族
        /// </summary>
        /// <param name="fp"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        private FamilySymbol GetFamilySymbol(FamilySymbol fp, double n)
        {
            // Looks for the family type whose "Primary Pipe Diameter", converted to millimetres,
            // equals n within 1E-08. fs is overwritten on every pass, so with no match the last
            // type is returned; null results only when the family has no types.
            FamilySymbol fs = null;
            foreach (var item in fp.Family.GetSymbols())
            {
                double v1 = item.GetParameter("Primary Pipe Diameter").AsDouble() * 304.8;
                fs = item;
                if (Math.Abs(n - v1) < 1E-08)
                {
                    fs = item;
                    break;
                }

            }
            return fs;
        }

        /// <summary>
        /// 获取阀门最小长度+通头的长度（如果能用）
        /// </summary>
        /// <param name="f1"></param>
        /// <param name="f2"></param>
        /// <returns></returns>
        private double GetLen(FamilySymbol f1, FamilySymbol f2)
        {
            // Adds the "长度" parameter of both types, or "LENGTH" where that is absent, in internal
            // units. A type with neither parameter adds 0.
            double res = 0;

            var len1 = f1.GetParameter("长度") ?? f1.GetParameter("LENGTH");
            if (len1 != null)
            {
                res += len1.AsDouble();
            }

            var len2 = f2.GetParameter("长度") ?? f2.GetParameter("LENGTH");
            if (len2 != null)
            {
                res += len2.AsDouble();
            }
            return res;
        }

        /// <summary>
        /// Returns the point dis feet from p1 in the direction of p2; for example, p1 (0,0,0), p2
        /// (10,0,0) and dis 2 give (2,0,0). dis may exceed the distance between p1 and p2.
        /// </summary>
        private XYZ GetPointVectory(XYZ p1, XYZ p2, double dis)
        {
            XYZ v = (p2 - p1).Normalize();
            return p1 + dis * v;
        }

        /// <summary>
        /// 检查布置后的管线有足够的空间
        /// </summary>
        /// <param name="fis"></param>
        /// <returns></returns>
        public bool CheckPipeLength(List<FamilyInstance> fis)
        {
            //一个极小的值
            double dMiniDis = UnitConvert.CovertToAPI(dMinDis, DisplayUnitType.DUT_MILLIMETERS);

            // dlen is the total length needed along the pipe by every instance in m_valves_p.
            double dlen = this.GetAllValveLen(m_valves_p);
            // With selection state 3 the insertion point is moved to centre the valve run. For
            // example, a 10 ft pipe with dlen 4 ft puts m_linePoint 3 ft from m_points[1].
            if (m_selectset == 3)
            {
                double d = (m_points[0].DistanceTo(m_points[1]) - dlen) / 2;
                m_linePoint = this.GetPointVectory(m_points[1], m_points[0], d);
            }

            // The check fails in two cases. One is when the space from m_linePoint to m_points[0],
            // minus dlen, is under 50 mm: 1000 mm with dlen 980 mm leaves 20 mm and fails. The
            // other is when m_linePoint lies farther from m_points[1] than the whole pipe length.
            if ((m_linePoint.DistanceTo(m_points[0]) - dlen) < dMiniDis || m_linePoint.DistanceTo(m_points[1]) > m_points[1].DistanceTo(m_points[0]))
            {
                if (isShowMessage)
                {
                    BelbeTec.Show("管线长度不足够连接阀门, 请重试。");
                }
                // The instances in fis are deleted before false is returned. Delete, like the
                // other model edits here, needs an open transaction.
                foreach (FamilyInstance item in fis)
                {
                    m_document.Delete(item.Id);
                }
                return false;
            }
            else if (m_linePoint.DistanceTo(m_points[1]) < dMiniDis)
            {
                if (isShowMessage)
                {
                    BelbeTec.Show("距离等于或小于直径的倍数, 无法布置阀门.");
                }

                foreach (FamilyInstance item in fis)
                {
                    m_document.Delete(item.Id);
                }


                return false;
            }

            return true;
        }

        /// <summary>
        /// 放置族实例
        /// </summary>
        public List<FamilyInstance> LayFamilySymbol()
        {
            // Each symbol is placed at the model origin with rotation 0, and ConnFirst and
            // ConnSecond later move and rotate it. Non-null instances go into m_valves_p, which
            // keeps growing over repeated calls, and into wval, which holds only this call's
            // instances.
            List<FamilyInstance> wval = new List<FamilyInstance>();
            foreach (FamilySymbol item in m_fs)
            {
                FamilyInstance fin1 = this.m_document.LayFamilySymbol(new XYZ(0, 0, 0), item, 0);
                if (fin1 != null)
                {
                    m_valves_p.Add(fin1);
                    wval.Add(fin1);
                }
            }

            // The model is regenerated after placing and again after resizing, so later reads of
            // parameters, geometry and connectors see the new state.
            this.m_document.Regenerate();

            // Every instance in m_valves_p gets start offset 1 in internal units and the pipe
            // diameter in each known size parameter. A parameter is written only if it exists and
            // is not read-only, so a family using other names keeps its own size.
            foreach (FamilyInstance fins in m_valves_p)
            {
                if (fins.get_Parameter(BuiltInParameter.RBS_START_OFFSET_PARAM) != null && !fins.get_Parameter(BuiltInParameter.RBS_START_OFFSET_PARAM).IsReadOnly)
                    fins.get_Parameter(BuiltInParameter.RBS_START_OFFSET_PARAM).Set(1);

                if (fins.GetParameter("阀门直径") != null && !fins.GetParameter("阀门直径").IsReadOnly)
                    fins.GetParameter("阀门直径").Set(m_pieceDiameter);

                if (fins.GetParameter("DN1") != null && !fins.GetParameter("DN1").IsReadOnly)
                    fins.GetParameter("DN1").Set(m_pieceDiameter);

                if (fins.GetParameter("Primary Pipe Diameter") != null && !fins.GetParameter("Primary Pipe Diameter").IsReadOnly)
                    fins.GetParameter("Primary Pipe Diameter").Set(m_pieceDiameter);

                if (fins.GetParameter("DN") != null && !fins.GetParameter("DN").IsReadOnly)
                    fins.GetParameter("DN").Set(m_pieceDiameter);
            }

            this.m_document.Regenerate();

            return wval;
        }

        public double GetDisVorderAndCon(FamilyInstance fin1)
        {
            double dresult = 0.0;
            // The symbol size is 300 mm times the view scale over 100, in integer arithmetic, then
            // converted to internal units. For example, scale 100 gives 300 mm and scale 33 gives
            // 99 mm.
            double m_ValveDiameter = 300 * this.m_document.ActiveView.get_Parameter(BuiltInParameter.VIEW_SCALE).AsInteger() / 100;
            m_ValveDiameter = UnitConvert.CovertToAPI(m_ValveDiameter, DisplayUnitType.DUT_MILLIMETERS);

            double dzdis = 0.0;
            // Returns half the gap between the symbol size and the laying length, read from "Total
            // End Laying Length", else "L". For example, 300 mm and 200 mm give 50 mm. A valve
            // with neither parameter gives 0, and a valve longer than the size gives a negative
            // value.
            if (fin1.GetParameter("Total End Laying Length") == null && fin1.GetParameter("L") == null)
            {
                return 0.0;
            }
            else if (fin1.GetParameter("Total End Laying Length") != null)
            {
                dzdis = (m_ValveDiameter - fin1.GetParameter("Total End Laying Length").AsDouble()) / 2;
            }
            else
            {
                dzdis = (m_ValveDiameter - fin1.GetParameter("L").AsDouble()) / 2;
            }

            dresult = dzdis;
            return dresult;
        }
        /// <summary>
        /// Computes how far ConnSecond shifts fin2 along the pipe. dz1 sums each valve's half-gap,
        /// (size minus laying length)/2, clamped at 0. dz2 sums half of each laying length. Returns
        /// 0 if either valve lacks both length parameters.
        /// </summary>
        public double GetDisVorderAndCon(FamilyInstance fin1, FamilyInstance fin2)
        {
            double dresult = 0.0;
            double dz1 = 0.0;
            double dz2 = 0.0;
            double m_ValveDiameter = 300 * this.m_document.ActiveView.get_Parameter(BuiltInParameter.VIEW_SCALE).AsInteger() / 100;
            m_ValveDiameter = UnitConvert.CovertToAPI(m_ValveDiameter, DisplayUnitType.DUT_MILLIMETERS);

            if (fin1.GetParameter("Total End Laying Length") == null && fin1.GetParameter("L") == null)
            {
                return 0.0;
            }

            if (fin2.GetParameter("Total End Laying Length") == null && fin2.GetParameter("L") == null)
            {
                return 0.0;
            }

            if (fin1.GetParameter("Total End Laying Length") != null)
            {
                dz2 = fin1.GetParameter("Total End Laying Length").AsDouble() / 2;
                if (m_ValveDiameter - fin1.GetParameter("Total End Laying Length").AsDouble() < 0)
                {
                    dz1 = 0;
                }
                else
                {
                    dz1 = (m_ValveDiameter - fin1.GetParameter("Total End Laying Length").AsDouble()) / 2;
                }

            }
            else
            {
                dz2 = fin1.GetParameter("L").AsDouble() / 2;
                if (m_ValveDiameter - fin1.GetParameter("L").AsDouble() < 0)
                {
                    dz1 = 0;
                }
                else
                {
                    dz1 = (m_ValveDiameter - fin1.GetParameter("L").AsDouble()) / 2;
                }
            }

            if (fin2 != null)
            {
                if (fin2.GetParameter("Total End Laying Length") != null)
                {
                    dz2 += fin2.GetParameter("Total End Laying Length").AsDouble() / 2;
                    if (m_ValveDiameter - fin2.GetParameter("Total End Laying Length").AsDouble() < 0)
                    {
                        dz1 += 0;
                    }
                    else
                    {
                        dz1 += (m_ValveDiameter - fin2.GetParameter("Total End Laying Length").AsDouble()) / 2;
                    }
                }
                else
                {
                    dz2 += fin2.GetParameter("L").AsDouble() / 2;
                    if (m_ValveDiameter - fin2.GetParameter("L").AsDouble() < 0)
                    {
                        dz1 += 0;
                    }
                    else
                    {
                        dz1 += (m_ValveDiameter - fin2.GetParameter("L").AsDouble()) / 2;
                    }
                }
            }

            // dz1 is raised to at least 50 mm. If the half-lengths plus dz1 come within 50 mm of
            // the symbol size, another 50 mm is added. For example, with size 300 mm and both
            // lengths 200 mm: dz1 is 100, dz2 is 100+100+100 = 300, and 300-300 is under 50, so
            // 150 mm is returned.
            if (dz1 < UnitConvert.CovertToAPI(dMinDis, DisplayUnitType.DUT_MILLIMETERS))
            {
                dz1 = UnitConvert.CovertToAPI(dMinDis, DisplayUnitType.DUT_MILLIMETERS);
            }

            dz2 = dz2 + dz1;
            if ((dz2 - m_ValveDiameter) < UnitConvert.CovertToAPI(dMinDis, DisplayUnitType.DUT_MILLIMETERS))
            {
                dz1 = dz1 + UnitConvert.CovertToAPI(dMinDis, DisplayUnitType.DUT_MILLIMETERS);
            }

            dresult = dz1;

            return dresult;
        }

        /// <summary>
        /// Each valve counts as the larger of the symbol size and its laying length, where a
        /// missing parameter means 0 and so the size is used. A 50 mm gap is added between
        /// consecutive valves whose lengths both reach the size. For example, with size 300 mm and
        /// lengths 200, 400 and 500, the total is 300 + 400 + 500 + 50 = 1250 mm.
        /// </summary>
        public double GetAllValveLen(List<FamilyInstance> listfin)
        {
            double dlen = 0;
            double m_ValveDiameter = 300 * this.m_document.ActiveView.get_Parameter(BuiltInParameter.VIEW_SCALE).AsInteger() / 100;
            m_ValveDiameter = UnitConvert.CovertToAPI(m_ValveDiameter, DisplayUnitType.DUT_MILLIMETERS);

            bool istz = false;

            for (int i = 0; i < listfin.Count; i++)
            {
                FamilyInstance fin1 = listfin[i];
                double dzs = 0;
                if (fin1.GetParameter("Total End Laying Length") != null)
                {
                    dzs = fin1.GetParameter("Total End Laying Length").AsDouble();
                }
                else if (fin1.GetParameter("L") != null)
                {
                    dzs = fin1.GetParameter("L").AsDouble();
                }

                // A length exactly equal to the size counts as long and sets istz.
                if (dzs < m_ValveDiameter)
                {
                    dlen = dlen + m_ValveDiameter;
                    istz = false;
                }
                else
                {
                    dlen = dlen + dzs;
                    dlen = istz ? dlen + UnitConvert.CovertToAPI(dMinDis, DisplayUnitType.DUT_MILLIMETERS) : dlen;
                    istz = true;
                }
            }

            return dlen;
        }

        /// <summary>
        /// 连接族
        /// </summary>
        /// <param name="fin1"></param>
        public List<Pipe> ConnFirst(FamilyInstance fin1)
        {
            // xl表示管道线的向量
            XYZ xl = (this.m_points[0] - this.m_points[1]).Normalize();

            GetDisVorderAndCon(fin1);

            //设置阀门与管线开头连接的点：开关
            List<Connector> liscon = BradaDor.GetElementConnector(fin1, Domain.DomainPiping);

            // A valve with fewer than two piping connectors aborts with an exception before the
            // pipe is touched.
            if (liscon.Count < 2)
            {
                throw new Exception(WelviVioString.Connectors_is_less_than_2_In_addition_to_horizontal_stop_valves_other_valves_are_DN_pipe_connectors_which_are_more_than_two_In_this_way_the_first_connector_is_taken_by_default_problem_handling);
            }

            // cos1 is the connector with the smaller origin X, or liscon[0] on a tie. The valve is
            // moved so that cos1 sits exactly on m_linePoint.
            Connector cos1 = (liscon[0].Origin.X - liscon[1].Origin.X) > 0 ? liscon[1] : liscon[0];

            ElementTransformUtils.MoveElement(m_document, fin1.Id, (m_linePoint.Subtract(cos1.Origin))); //族移动到点m_linePoint

            // cosPipe is the pipe connector nearest m_points[1]. The rotation axis is the cross
            // product of its direction and cos1's, falling back to the Z axis when the two are
            // parallel and the product is zero.
            Connector cosPipe = this.GetCloseCon(m_refPipe, m_points[1]); // 获得最近的节点

            XYZ normall1 = cosPipe.CoordinateSystem.BasisZ.CrossProduct(cos1.CoordinateSystem.BasisZ).Normalize();

            if (normall1.IsAlmostEqualTo(new XYZ(0, 0, 0)))
            {
                normall1 = new XYZ(0, 0, 1);
            }

            // The angle between the two directions is converted from radians to degrees and
            // subtracted from 360. The valve is then turned by that amount about m_linePoint.
            double angle1 =  360 - BradaDor.GetTwoVectorAngle(cosPipe.CoordinateSystem.BasisZ, (1) * cos1.CoordinateSystem.BasisZ, normall1) * 180 / Math.PI;

            new HYRotateFamilyInstance().RotateElem(fin1, m_linePoint, normall1, angle1);

            HYPiping<Pipe> m_piping = new HYPiping<Pipe>(m_refPipe);
            // The pipe is split at m_linePoint and the pieces are stored in m_plist. ConnSecond,
            // GetEndCon and GetEndPipe read m_plist, so ConnFirst must run before them.
            m_plist = m_piping.Separate(m_linePoint);
            // conpre is the valve connector lying on m_linePoint. The loop picks the first piece
            // whose connector nearest m_linePoint faces opposite conpre. m_sepPipe is set before
            // the null test, so with no match it ends as the last piece and nothing is connected.
            Connector conpre = this.GetCon(fin1, m_linePoint);

            XYZ zyz = conpre.CoordinateSystem.BasisZ;
            Connector conPipestart = null;
            foreach (Pipe tempp in m_plist)
            {
                conPipestart = this.GetPipeCon(tempp, m_linePoint, zyz);
                m_sepPipe = tempp;
                if (conPipestart != null)
                {
                    break;
                }
            }

            if (conPipestart != null)
            {
                conpre.ConnectTo(conPipestart);
            }

            // Only when this valve is the last in m_valves_p, that is a single valve, is its free
            // connector joined to the facing connector of the other piece. Moving by xl and back
            // leaves its position unchanged.
            if (fin1 == m_valves_p[m_valves_p.Count - 1])
            {
                conPipestart = this.ConHY(fin1);
                cosPipe = this.GetEndCon(m_plist, m_sepPipe, conPipestart.CoordinateSystem.BasisZ);
                conPipestart.ConnectTo(cosPipe);
                ElementTransformUtils.MoveElement(m_document, fin1.Id, xl);
                ElementTransformUtils.MoveElement(m_document, fin1.Id, -1 * xl);
            }


            return m_plist;
        }

        /// <summary>
        /// 连接族n
        /// </summary>
        /// <param name="fin1"></param>
        /// <param name="fin2"></param>
        public void ConnSecond(FamilyInstance fin1, FamilyInstance fin2)
        {
            // xl表示管道线的向量
            XYZ xl = (this.m_points[0] - this.m_points[1]).Normalize();

            // dm is the shift from GetDisVorderAndCon. conpre is fin1's first unconnected piping
            // connector, the end that fin2 attaches to.
            double dm = 0;
            //移动族,使其到合适的位置

            dm = GetDisVorderAndCon(fin1, fin2);

            // 找到新布置阀门上端的连接点C1 绿色
            Connector conpre = this.ConHY(fin1);

            //设置阀门与管线开头连接的点：开关
            List<Connector> con = BradaDor.GetElementConnector(fin2, Domain.DomainPiping);

            if (con.Count < 2)
            {
                throw new Exception(WelviVioString.Connectors_is_less_than_2_In_addition_to_horizontal_stop_valves_other_valves_are_DN_pipe_connectors_which_are_more_than_two_In_this_way_the_first_connector_is_taken_by_default_problem_handling);
            }

            // fin2's connector with the smaller X is chosen, or con[1] on a tie, and fin2 is moved
            // so that connector sits on conpre.
            Connector conp2 = con[0].Origin.X < con[1].Origin.X ? con[0] : con[1];
            ElementTransformUtils.MoveElement(m_document, fin2.Id, conpre.Origin.Subtract(conp2.Origin));


            // The axis comes from conpre's reversed direction and conp2's direction, or the Z axis
            // if they are parallel. fin2 is turned by 360 minus their angle about conpre's origin,
            // then shifted dm along xl, the unit direction from m_points[1] to m_points[0].
            XYZ normall2 = (-1 * conpre.CoordinateSystem.BasisZ).CrossProduct(conp2.CoordinateSystem.BasisZ).Normalize();
            if (normall2.IsAlmostEqualTo(new XYZ(0, 0, 0)))
            {
                normall2 = new XYZ(0, 0, 1);
            }

            double angle2 = 360 - BradaDor.GetTwoVectorAngle(-1 * conpre.CoordinateSystem.BasisZ, conp2.CoordinateSystem.BasisZ, normall2) * 180 / Math.PI;
            new HYRotateFamilyInstance().RotateElem(fin2, conpre.Origin, normall2, angle2);
            ElementTransformUtils.MoveElement(m_document, fin2.Id, xl * dm);
            // After the moves, conp2 is looked up again as fin2's connector whose direction is the
            // reverse of conpre's.
            conp2 = this.HYBOTTOM(fin2, conpre.CoordinateSystem.BasisZ);
            // The origins are compared after normalizing, which compares their directions from the
            // model origin. On a match the two connectors are joined directly. Otherwise a new
            // pipe is drawn from conpre to conp2, with m_plist[0] passed to NewPipe, and both of
            // its ends are connected.
            if (conp2.Origin.Normalize().IsAlmostEqualTo(conpre.Origin.Normalize()))
            {
                conpre.ConnectTo(conp2);
            }
            else
            {
                Pipe tempp = BradaDor.NewPipe(m_plist[0], conpre.Origin, conp2.Origin);
                Connector contempp = this.GetCloseCon(tempp, conpre.Origin);
                conpre.ConnectTo(contempp);
                contempp = this.GetCloseCon(tempp, conp2.Origin);
                conp2.ConnectTo(contempp);
            }

            // The last valve closes the run by joining its free connector to the facing connector
            // of the piece other than m_sepPipe. The move by xl and back has no net displacement.
            if (fin2 == m_valves_p[m_valves_p.Count - 1])
            {
                conpre = this.ConHY(fin2);

                Connector endCon = null;
                endCon = this.GetEndCon(m_plist, m_sepPipe, conpre.CoordinateSystem.BasisZ);
                conpre.ConnectTo(endCon);
            }

            ElementTransformUtils.MoveElement(m_document, fin2.Id, xl);
            ElementTransformUtils.MoveElement(m_document, fin2.Id, -1 * xl);

        }

        /// <summary>
        /// 连接管线和阀门
        /// </summary>
        public void ConnPipeValve()
        {
            // Order matters: index 0 goes through ConnFirst, which splits the pipe and sets
            // m_plist and m_sepPipe. Each later valve is joined to the one before it, so the chain
            // follows placement order. An empty m_valves_p does nothing.
            for (var i = 0; i < m_valves_p.Count; i++)
            {
                if (i == 0)
                {
                    this.ConnFirst(m_valves_p[i]);
                }
                else
                {
                    this.ConnSecond(m_valves_p[i - 1], m_valves_p[i]);
                }
            }
        }

        /// <summary>
        /// 连接管线和阀门 for link
        /// </summary>
        public void ConnPipeValve(Document Doc, XYZ xyz, Line line, TextNoteType textNoteType)
        {
            for (var i = 0; i < m_valves_p.Count; i++)
            {
                if (i == 0)
                {
                    // This is the same chain as ConnPipeValve(). In addition, each piece from the
                    // split that is a riser with an end at or below xyz.Z gets a tag pair.
                    foreach (Pipe popipe in this.ConnFirst(m_valves_p[i]))
                    {
                        if (popipe.isRiserPipe()) // 立管判断
                        {
                            if ((popipe.Location as LocationCurve).Curve.GetEndPoint(0).Z <= xyz.Z || (popipe.Location as LocationCurve).Curve.GetEndPoint(1).Z <= xyz.Z)
                            {
                                this.CreatDiameterAndType(Doc, popipe, xyz, line, textNoteType);
                            }
                        }
                    }

                }
                else
                {
                    this.ConnSecond(m_valves_p[i - 1], m_valves_p[i]);
                }
            }
        }

        /// <summary>
        /// 创建管径和类型
        /// </summary>
        public void CreatDiameterAndType(Document Doc, Pipe pipe, XYZ point, Line line, TextNoteType textNoteType)
        {
            // Both tag types come from the "管道标记" family, found in the document or loaded from
            // disk. If either is missing, no tag is created.
            FamilySymbol familySymbol = GetFamilySymbol(Doc, "标记", "管道标记.rfa", "管线外壁3.0mm");
            FamilySymbol familySymbol1 = GetFamilySymbol(Doc, "标记", "管道标记.rfa", "公称直径三位有效数字");
            if (familySymbol == null || familySymbol1 == null)
            {
                return;
            }

            // 管道标记
            double phlen = (pipe.Location as LocationCurve).Curve.Length;
            double ph = point.Z;
            double pw = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();

            // Tags are placed from the projection of point onto line, at point's height. phpoint
            // is two thirds of the pipe length down the view and left by the diameter plus 150 mm
            // times scale/100; at scale 100 that is the diameter plus 150 mm. lkpoint is one third
            // down and 2 mm times scale/100 to the right.
            IntersectionResult iRes = line.Project(point);
            XYZ lproject = iRes.XYZPoint;
            XYZ phpoint = new XYZ(lproject.X, lproject.Y, ph) - Doc.ActiveView.UpDirection * (phlen * 2 / 3) - Doc.ActiveView.RightDirection * (pw + 150 / 304.8 * m_document.ActiveView.Scale / 100);

            XYZ lkpoint = new XYZ(lproject.X, lproject.Y, ph) - Doc.ActiveView.UpDirection * (phlen / 3) - Doc.ActiveView.RightDirection * (-2 / 304.8 * m_document.ActiveView.Scale / 100);

            // 建立标记

            IndependentTag ph_d = RevitVersionFuncs.NewTag(Doc, Doc.ActiveView, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, phpoint);

            IndependentTag ph_k = RevitVersionFuncs.NewTag(Doc, Doc.ActiveView, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, lkpoint);

            // Both tags are created by category and then switched to the wanted types.
            ph_d.ChangeTypeId(familySymbol.Id);
            ph_k.ChangeTypeId(familySymbol1.Id);

        }

        /// <summary>
        /// 获取族符号
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="fpath"></param>
        /// <param name="n"></param>
        /// <param name="tn"></param>
        /// <returns></returns>
        private FamilySymbol GetFamilySymbol(Document Doc, string fpath, string n, string tn)
        {
            FamilySymbol fs = null;

            // The path is built from the product family folder, the Revit version number, fpath
            // and the file name n.
            string familypath = Path.Combine(Product.FamilyLocation, RevitVersion.GetVersionNumber(Doc), fpath, n);

            Family familyhy = null;

            SubTransaction subTrans = null;

            try
            {
                // An existing pipe tag type is returned at once, with nothing loaded, when its
                // family name equals n without ".rfa" and its type name is tn.
                List<Element> list = Doc.GetElementByCategory(typeof(FamilySymbol), BuiltInCategory.OST_PipeTags);

                foreach (var item in list)
                {
                    if ((item as FamilySymbol).Family.Name == n.Substring(0, n.IndexOf(".rfa")) && item.Name == tn)
                    {
                        return fs = item as FamilySymbol;
                    }
                }


                // Otherwise the file is loaded inside a subtransaction. Any exception is
                // swallowed, and the finally block rolls back a subtransaction that did not
                // commit, leaving familyhy null.
                subTrans = new SubTransaction(Doc);
                subTrans.Start();

                Doc.LoadFamily(familypath, out familyhy);


                subTrans.Commit();
            }
            catch (System.Exception)
            {

            }
            finally
            {
                if (subTrans != null && subTrans.GetStatus() != TransactionStatus.Committed)
                {
                    subTrans.RollBack();
                }
            }

            // From a loaded family, the type named tn is returned. The result is null when loading
            // failed or no type has that name.
            if (familyhy != null)
            {
                foreach (FamilySymbol item in familyhy.GetSymbols())
                {
                    if (item.Name == tn)
                    {
                        fs = item;
                        break;
                    }
                }
            }

            return fs;
        }

        /// <summary>
        /// 获得分离后另一段管道上与方向相对的连接件
        /// </summary>
        /// <param name="listP"></param>
        /// <param name="p"></param>
        /// <param name="xyz"></param>
        /// <returns></returns>
        private Connector GetEndCon(List<Pipe> listP, Pipe p, XYZ xyz)
        {
            // tP is the first pipe in listP other than p. Its start connector is returned when it
            // faces opposite xyz; otherwise its end connector is returned without a direction
            // check.
            Pipe tP = null;
            foreach (Pipe pipe in listP)
            {
                if (pipe != p)
                {
                    tP = pipe;
                    break;
                }
            }

            HYPiping<Pipe> hy = new HYPiping<Pipe>(tP);
            if (hy.StartConnector.Connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(-1 * xyz))
            {
                return hy.StartConnector.Connector;
            }
            else
            {
                return hy.EndConnector.Connector;
            }
        }

        /// <summary>
        /// 获得分离后的另一段管道
        /// </summary>
        /// <returns></returns>
        public Pipe GetEndPipe()
        {
            // Returns the first piece of the split other than m_sepPipe, or null when there is
            // none.
            Pipe endPipe = null;
            foreach (Pipe pipe in m_plist)
            {
                if (pipe != m_sepPipe)
                {
                    endPipe = pipe;
                    break;
                }
            }

            return endPipe;
        }

        /// <summary>
        /// 获得族实例上到管道节点的Connector
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        private Connector GetCon(FamilyInstance fi, XYZ point)
        {
            // Every piping connector is scanned, and the last one whose origin matches point
            // within tolerance is kept; null if none matches.
            Connector con = null;
            List<Connector> conlist = fi.GetElementConnector(Domain.DomainPiping);
            foreach (var item in conlist)
            {
                if (item.Origin.IsAlmostEqualTo(point))
                {
                    con = item;
                }
            }

            return con;
        }

        /// <summary>
        /// 获得管道到某个点最近的Connector
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        private Connector GetCloseCon(Pipe pipe, XYZ point)
        {
            HYPiping<Pipe> hy = new HYPiping<Pipe>(pipe);
            return hy.GetCloseConnector(point, false);
        }

        /// <summary>
        /// 获得管道到某个点最近的Connector:且前提满足Zvector满足某点
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="point"></param>
        /// <param name="zvector"></param>
        /// <returns></returns>
        private Connector GetPipeCon(Pipe pipe, XYZ point, XYZ zvector)
        {
            HYPiping<Pipe> hy = new HYPiping<Pipe>(pipe);

            // Only the single nearest connector is tested. If it does not face opposite zvector,
            // null is returned without trying the pipe's other end.
            Connector result = hy.GetCloseConnector(point, false);

            if (result.CoordinateSystem.BasisZ.IsAlmostEqualTo(-1 * zvector))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// 获得族的两个Connector中向下的一个
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="xyz"></param>
        /// <returns></returns>
        private Connector HYBOTTOM(FamilyInstance fi, XYZ xyz)
        {
            // The connector is chosen by direction, not height: it is the first piping connector
            // whose direction is the reverse of xyz, or null.
            List<Connector> listconBottom = fi.GetElementConnector(Domain.DomainPiping);
            foreach (Connector item in listconBottom)
            {
                if (item.CoordinateSystem.BasisZ.IsAlmostEqualTo(-1 * xyz))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// 获得元素中未连接的管道连接点
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        private Connector ConHY(Element fi)
        {
            ConnectorSetIterator con = null;
            Connector res = null;
            // Only a FamilyInstance is searched, and the first piping connector not yet connected
            // is returned. Once one end of a two-connector valve is joined, this yields the other
            // end. Other elements, or instances whose connectors are all connected, give null.
            if (fi is FamilyInstance)
            {
                con = (fi as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();

                while (con.MoveNext())
                {
                    Connector conp = con.Current as Connector;
                    if (conp != null)
                    {
                        if (!conp.IsConnected && conp.Domain == Domain.DomainPiping)
                        {
                            res = conp;
                            break;
                        }
                    }
                }
            }

            return res;
        }
        #endregion
    }
}
