/*
 * Works out how three ducts sit relative to each other, then places, mirrors, rotates, moves,
 * resizes and connects a tee fitting to join them. The alignment helpers compare duct pairs
 * through DetermineTwoDuctsAlignment and return a vertical-kind value followed by a
 * horizontal-kind value, which GetOneAlignInNineAlignments maps to a NineAlignments case. The
 * placement helpers feed each other: GetFamilyInstance, using GetFamilySymbol and optionally
 * GetMirrorTee, yields the tee that RotateElementToAlignAllDucts and ModifySizeAndConnect then
 * orient and connect. Model edits here need an open Revit transaction on the document. Helpers
 * signal failure by returning null and setting ErrorString.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using WelviVio;
using WelviVio.Revit;
using System;
using System.IO;
using WelviVio.Public;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using WelviVio.LIB;

namespace WelviVio.HVAC
{

    public class ConnAlignment
    {
        public Document Doc { get; set; }
        /// <summary>
        /// Only ever assigned failure messages here and never cleared, so callers should read it
        /// right after a null or false result rather than trust it otherwise.
        /// </summary>
        public string ErrorString { get; set; }
        public ConnAlignment(Document doc)
        {
            this.Doc = doc;
        }

        /// <summary>
        /// The public virtual members return false or empty lists as defaults, and subclasses
        /// override the ones they need.
        /// </summary>
        public virtual bool connectAlignment(List<Duct> ducts, List<XYZ> points)
        {
            return false;
        }

        public virtual List<Duct> GetNewdDucts(List<Duct> ducts, List<XYZ> points)
        {
            return new List<Duct>();
        }

        public virtual List<Alignments> GetAlignment(List<Duct> ducts)
        {
            return new List<Alignments>();
        }

        public virtual bool MeetFittingCondition(List<Duct> ducts, List<XYZ> points)
        {
            return false;
        }

        public virtual List<Alignments> GetAlignmentBeforeSperate(List<Duct> ducts)
        {
            return new List<Alignments>();
        }

        public virtual List<string> GetNineFamilyNames()
        {
            return new List<string>();
        }

        /// <summary>
        /// familyName is passed by ref so an override can hand back the chosen family name while
        /// the bool reports whether one was found.
        /// </summary>
        public virtual bool GetFamilyName(List<Duct> ducts, NineAlignments na, ref string familyName)
        {
            return false;
        }

        /// <summary>
        /// Needs at least three ducts. It intersects the vertical results of the d1–d2 and d2–d3
        /// pairs, then appends the horizontal result of d2–d3, giving a list in
        /// vertical-then-horizontal order.
        /// </summary>
        protected List<Alignments> GetAlignmentByYShapeTee(List<Duct> ducts)
        {
            HYPiping<Duct> d1 = new HYPiping<Duct>(ducts[0]);
            HYPiping<Duct> d2 = new HYPiping<Duct>(ducts[1]);
            // The d1 connector nearest d2's start supplies the reference axes for both
            // comparisons.
            Connector dMatch = d1.GetCloseConnector(d2.StartConnector.Origin);
            DetermineTwoDuctsAlignment dc = new DetermineTwoDuctsAlignment(dMatch.CoordinateSystem.BasisZ, ducts[0], ducts[1]);
            List<Alignments> firstVertical = dc.GetVerticalAlignmentsByTwoDucts();
            if (firstVertical.Count <= 0)
            {
                ErrorString = "d1连d2的算法出错";
                return null;
            }

            // The d2–d3 pair is judged against the negated X axis of that connector rather than
            // its Z axis.
            DetermineTwoDuctsAlignment dc2 = new DetermineTwoDuctsAlignment(-dMatch.CoordinateSystem.BasisX, ducts[1], ducts[2]);
            List<Alignments> secondVertical = dc2.GetVerticalAlignmentsByTwoDucts();
            if (secondVertical.Count <= 0)
            {
                ErrorString = "d2连d3的算法出错";
                return null;
            }

            List<Alignments> list = firstVertical.Intersect(secondVertical).ToList();
            if (list.Count <= 0)
            {
                ErrorString = "上面两个算法没有公共的东西";
                return null;
            }
            else if (list.Count > 1)
            {
                list.Clear();
                list.Add(Alignments.Verticle);
            }

            List<Alignments> horizontal = dc2.GetHorizontalAlignmentsByTwoDucts();
            if (horizontal.Count <= 0)
            {
                ErrorString = "d2连d3的算法出错";
                return null;
            }
            else if (horizontal.Count > 1)
            {
                horizontal.Clear();
                horizontal.Add(Alignments.Horizontal);
            }

            // Union keeps the vertical entry first and drops duplicates, so if both lists held the
            // same value only one entry remains and GetOneAlignInNineAlignments later yields None.
            list = list.Union(horizontal).ToList();

            return list;

        }

        //弯头连接三通头
        protected List<Alignments> GetAlignmentByRoundAngleTee(List<Duct> ducts)
        {
            HYPiping<Duct> d1 = new HYPiping<Duct>(ducts[0]);
            HYPiping<Duct> d2 = new HYPiping<Duct>(ducts[1]);
            Connector dMatch = d1.GetCloseConnector(d2.StartConnector.Origin);
            DetermineTwoDuctsAlignment dc = new DetermineTwoDuctsAlignment(dMatch.CoordinateSystem.BasisZ, ducts[0], ducts[1]);
            List<Alignments> firstVertical = dc.GetVerticalAlignmentsByTwoDucts();
            if (firstVertical.Count <= 0)
            {
                ErrorString = "d1连d2的算法出错";
                return null;
            }

            DetermineTwoDuctsAlignment dc2 = new DetermineTwoDuctsAlignment(dMatch.CoordinateSystem.BasisZ, ducts[0], ducts[2]);
            List<Alignments> secondVertical = dc2.GetVerticalAlignmentsByTwoDucts();
            if (secondVertical.Count <= 0)
            {
                ErrorString = "d1连d3的算法出错";
                return null;
            }

            List<Alignments> list = firstVertical.Intersect(secondVertical).ToList();
            if (list.Count <= 0)
            {
                ErrorString = "上面两个算法没有公共的东西";
                return null;
            }
            else if (list.Count > 1)
            {
                list.Clear();
                list.Add(Alignments.Verticle);
            }

            List<Alignments> horizontal = dc.GetHorizontalAlignmentsByTwoDucts();
            if (horizontal != null)
            {
                if (horizontal.Count > 1)
                {
                    horizontal.Clear();
                    horizontal.Add(Alignments.Horizontal);
                }
            }

            list = list.Union(horizontal).ToList();

            return list;
        }

        /// <summary>
        /// Needs only d1 and d3 (index 0 and 2). The vertical part comes from their comparison,
        /// collapsing to Verticle when several values match, and the horizontal part is always
        /// Horizontal.
        /// </summary>
        protected List<Alignments> GetAlignmentTeeBeforeSperate(List<Duct> ducts)
        {
            HYPiping<Duct> d1 = new HYPiping<Duct>(ducts[0]);
            HYPiping<Duct> d3 = new HYPiping<Duct>(ducts[2]);
            Connector dMatch = d1.GetCloseConnector(d3.StartConnector.Origin);
            DetermineTwoDuctsAlignment dc2 = new DetermineTwoDuctsAlignment(dMatch.CoordinateSystem.BasisZ, ducts[0], ducts[2]);
            List<Alignments> vertical = dc2.GetVerticalAlignmentsByTwoDucts();
            if (vertical.Count <= 0)
            {
                ErrorString = "d1连d3的算法出错";
                return null;
            }
            else if (vertical.Count > 1)
            {
                vertical.Clear();
                vertical.Add(Alignments.Verticle);
            }

            List<Alignments> horizontal = new List<Alignments>() { Alignments.Horizontal };
            List<Alignments> list = vertical.Union(horizontal).ToList();

            return list;
        }

        /// <summary>
        /// 获取按照管道连接顺序的List<Duct>
        /// </summary>
        /// <param name="listDuct"></param>
        /// <param name="pickPoint"></param>
        /// <returns></returns>
        protected List<Duct> GetOrderedDucts(List<Duct> listDuct, XYZ pickPoint)
        {
            List<Duct> orderedDuctList = new List<Duct>();
            HYPiping<Duct> piping1 = new HYPiping<Duct>(listDuct[0]);
            HYPiping<Duct> piping2 = new HYPiping<Duct>(listDuct[1]);

            double d1 = piping1.GetProject(pickPoint).DistanceTo(pickPoint);
            double d2 = piping2.GetProject(pickPoint).DistanceTo(pickPoint);
            if (d1 > d2)
            {
                orderedDuctList.Add(listDuct[1]);
                orderedDuctList.Add(listDuct[0]);
            }
            else
            {
                orderedDuctList.Add(listDuct[0]);
                orderedDuctList.Add(listDuct[1]);
            }

            return orderedDuctList;
        }

        /// <summary>
        /// 解析断开后的管道，返回皮可继续连接的管道，有序
        /// </summary>
        /// <param name="speratedDuct"></param>
        /// <param name="otherDuct"></param>
        /// <param name="xyz"></param>
        /// <returns></returns>
        protected List<Duct> GetDuctsBySperateDuct(Duct speratedDuct, Duct otherDuct, XYZ xyz)
        {
            HYPiping<Duct> p = new HYPiping<Duct>(speratedDuct);
            HYPiping<Duct> p2 = new HYPiping<Duct>(otherDuct);
            // The split point comes from both ducts' end connector origins; a null result aborts
            // before any duct is changed.
            XYZ p1P2Oirigin = BradaDor.GetDLineP(p2.StartConnector.Origin, p2.EndConnector.Origin, p.StartConnector.Origin, p.EndConnector.Origin);
            if (p1P2Oirigin == null)
            {
                ErrorString = "2根水管坐标原点不在一条直线上";
                return null;
            }
            HYRotateFamilyInstance mm = new HYRotateFamilyInstance();
            List<Duct> list = new List<Duct>();
            // Separate is expected to return two ducts, since both list[0] and list[1] are moved
            // and then ordered by the pick point.
            list = p.Separate(p1P2Oirigin);
            mm.MovePiping(list[0]);
            mm.MovePiping(list[1]);

            return GetOrderedDucts(list, xyz);
        }

        /// <summary>
        /// 获取九种情况的其中之一
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        protected NineAlignments GetOneAlignInNineAlignments(List<Alignments> list)
        {
            if (list.Count != 2)
            {
                return NineAlignments.None;
            }

            Alignments d1a = list[0];
            Alignments d2a = list[1];


            if (d1a == Alignments.Top)
            {
                if (d2a == Alignments.VerticleLevel)
                {
                    return NineAlignments.VerticleVerticleLevel;
                }
                else if (d2a == Alignments.VerticalHorizontal)
                {
                    return NineAlignments.VerticleVerticalHorizontal;
                }
                else if (d2a == Alignments.Horizontal)
                {
                    return NineAlignments.VerticleHorizontal;
                }
            }
            else if (d1a == Alignments.Level)
            {
                if (d2a == Alignments.VerticleLevel)
                {
                    return NineAlignments.LevelVerticleLevel;
                }
                else if (d2a == Alignments.VerticalHorizontal)
                {
                    return NineAlignments.LevelVerticalHorizontal;
                }
                else if (d2a == Alignments.Horizontal)
                {
                    return NineAlignments.LevelHorizontal;
                }
            }
            else if (d1a == Alignments.Verticle)
            {
                // Verticle as first entry maps to the NineAlignments values whose names begin with
                // Horizontal.
                if (d2a == Alignments.VerticleLevel)
                {
                    return NineAlignments.HorizontalVerticleLevel;
                }
                else if (d2a == Alignments.VerticalHorizontal)
                {
                    return NineAlignments.HorizontalVerticalHorizontal;
                }
                else if (d2a == Alignments.Horizontal)
                {
                    return NineAlignments.HorizontalHorizontal;
                }
            }

            return NineAlignments.None;
        }


        /// <summary>
        /// 获取FamilySymbol，会先查询文档自身是否有，再去记录的磁盘地址中读取
        /// </summary>
        /// <param name="fsName"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected FamilySymbol GetFamilySymbol(string fsName, Document doc)
        {
            FamilySymbol fs = null;
            if (string.IsNullOrEmpty(fsName))
            {
                ErrorString = "给的族名无效";
                return fs;
            }

            // The document is searched first; loading from disk happens only when the symbol is
            // absent.
            fs = BradaDor.GetFamilySymbol(fsName, doc);
            if (fs == null)
            {
                // The file is looked up under the product family folder, the Revit version
                // subfolder and ConnectFamilyPublic, named after fsName with an .rfa extension.
                string path = Path.Combine(Product.FamilyLocation, RevitVersion.Version, "ConnectFamilyPublic", fsName + ".rfa");
                if (!File.Exists(path))
                {
                    ErrorString = "所要放置的族实例不存在";
                    return fs;
                }

                // The load runs in a SubTransaction, which must sit inside an already started
                // Transaction, so a failed load can be rolled back without touching the outer
                // work.
                SubTransaction subT = new SubTransaction(doc);
                subT.Start();
                Family fa = null;
                doc.LoadFamily(path, out fa);
                if (fa == null)
                {
                    subT.RollBack();
                    return null;
                }
                // The symbol is looked up again after loading because LoadFamily only returns the
                // Family.
                fs = BradaDor.GetFamilySymbol(fsName, doc);
                subT.Commit();
            }
            return fs;
        }


        /// <summary>
        /// Needs at least three ducts. The tee is placed at the connector of ducts[0] nearest the
        /// start of ducts[2], inside its own SubTransaction.
        /// </summary>
        protected FamilyInstance GetFamilyInstance(Document doc, IList<Duct> ducts, string familyName, bool isMirror)
        {
            FamilySymbol fs = GetFamilySymbol(familyName, doc);

            if (fs == null)
            {
                ErrorString = "所要放置的族名无效";
                return null;
            }


            HYPiping<Duct> p1 = new HYPiping<Duct>(ducts[0]);
            HYPiping<Duct> p3 = new HYPiping<Duct>(ducts[2]);
            Connector c1 = p1.GetCloseConnector(p3.StartConnector.Origin);

            SubTransaction subT = new SubTransaction(doc);
            subT.Start();
            // The symbol is activated before NewFamilyInstance, which Revit requires for placing
            // an inactive symbol.
            UnifiedModified.ActivateFamilySymbol(fs);
            FamilyInstance newfi = doc.Create.NewFamilyInstance(c1.Origin, fs, StructuralType.NonStructural);
            // Regeneration makes the new instance's connectors reflect its placement before
            // mirroring reads them.
            doc.Regenerate();
            if (isMirror)
            {
                // Mirroring replaces the instance, so the returned element may differ from the one
                // just created.
                newfi = GetMirrorTee(newfi);
            }
            subT.Commit();

            return newfi;
        }


        /// <summary>
        /// 镜像三通,保证就是三通
        /// </summary>
        /// <param name="teeFi"></param>
        /// <returns></returns>
        protected FamilyInstance GetMirrorTee(FamilyInstance teeFi)
        {
            Document doc = teeFi.Document;
            HYSystemElementFilter hs = new HYSystemElementFilter(doc);
            HYRotateFamilyInstance mm = new HYRotateFamilyInstance();
            IList<Element> befElementFittingList = hs.GetAllDuctFitting();
            Connector c = new ConnectHelper().GetTeeMainConnector(teeFi);
            // The mirror uses the main connector's Z and Y axes and its origin.
            mm.MirrorFamilyInstance(teeFi, c.CoordinateSystem.BasisZ, c.CoordinateSystem.BasisY, c.Origin);
            // Regenerate must run before the second listing so the mirrored copy is included.
            doc.Regenerate();
            IList<Element> aftEelementFittingList = hs.GetAllDuctFitting();
            FamilyInstance mirrorTee = hs.GetNewDuctFitting(befElementFittingList, aftEelementFittingList) as FamilyInstance;
            doc.DeleteElement(teeFi);
            return mirrorTee;
        }

        /// <summary>
        /// First turns the tee so its main connector faces connA, then looks for an outlet matching
        /// connC's direction, rotating about the main axis if none matches, and finally shifts the
        /// tee so that outlet sits on connC's axis line. connB is not used.
        /// </summary>
        protected void RotateElementToAlignAllDucts(FamilyInstance teeFi, Connector connA, Connector connB, Connector connC, Document doc)
        {
            ConnectHelper m = new ConnectHelper();
            Connector teeMainConn = m.GetTeeMainConnector(teeFi);
            RotateElementByBaseVactor(connA, teeFi, teeMainConn);
            //旋转,准备修改
            Connector teeSideConn = m.GetTeeOutConnector(teeFi, connC.CoordinateSystem.BasisZ);
            if (teeSideConn == null)
            {
                teeSideConn = RotateFamilyInstance(teeFi, connC, m, teeMainConn);
            }
            if (teeSideConn != null)
            {
                ObmeMex L = new ObmeMex(Line.CreateUnbound(connC.Origin, connC.CoordinateSystem.BasisZ));
                if (!L.IsPointOnLine(teeSideConn.Origin))
                {
                    // Moving by the vector from the connector to its projection shifts the tee
                    // only perpendicular to connC's axis.
                    XYZ vector1 = L.GetProject(teeSideConn.Origin) - teeSideConn.Origin;
                    ElementTransformUtils.MoveElement(doc, teeFi.Id, vector1);
                }
            }
        }

        //旋转三通
        protected void RotateElementByBaseVactor(Connector connDuct, Element ele, Connector connTee)
        {
            // The tee's main connector direction is turned to point opposite the duct connector,
            // so the two face each other.
            XYZ direction1 = -connDuct.CoordinateSystem.BasisZ;
            XYZ direction2 = connTee.CoordinateSystem.BasisZ;
            XYZ dner = direction2.CrossProduct(direction1).Normalize();

            //把点围绕某个点旋转沿着某个轴自转角度
            // 定义旋转的轴
            if (dner.IsAlmostEqualTo(new XYZ(0, 0, 0)))
            {
                dner = new XYZ(0, 0, 1);
            }
            double angle = BradaDor.GetAngleOnPlaneTo(direction2, direction1, dner);
            XYZ playPoint = (ele.Location as LocationPoint).Point;
            // A bound line from the instance's location point along the axis serves as the
            // rotation axis, so the tee rotates in place.
            Line l = Line.CreateBound(playPoint, playPoint.Add(dner));

            ElementTransformUtils.RotateElement(ele.Document, ele.Id, l, angle);
            //以一个点为中心，旋转角度

            //移动族实例
            HYRotateFamilyInstance hrTee = new HYRotateFamilyInstance();
            hrTee.MoveFamilyInstance(ele as FamilyInstance, new XYZ(0, 1, 0));

            //移动到 正确的位置
            connTee = new ConnectHelper().GetTeeOutConnector(ele as FamilyInstance, -direction1);//分管另一端连接件
            ObmeMex line1 = new ObmeMex(Line.CreateUnbound(connDuct.Origin, -direction1));
            if (!line1.IsPointOnLine(connTee.Origin))
            {
                XYZ vector1 = line1.GetProject(connTee.Origin) - connTee.Origin;
                ElementTransformUtils.MoveElement(ele.Document, ele.Id, vector1);
            }
        }

        /// <summary>
        /// 以两个风管为基准，形成一个等效三通
        /// </summary>
        /// <param name="teeFi"></param>
        /// <param name="connC"></param>
        /// <param name="cm"></param>
        /// <param name="teeMainConn"></param>
        /// <returns></returns>
        protected Connector RotateFamilyInstance(FamilyInstance teeFi, Connector connC, ConnectHelper cm, Connector teeMainConn)
        {

            XYZ direcitonMain = teeMainConn.CoordinateSystem.BasisZ;
            Connector teeSideConn = cm.GetTeeSideConnector(teeFi, direcitonMain);
            XYZ direction2 = teeSideConn.CoordinateSystem.BasisZ;
            XYZ direction3 = connC.CoordinateSystem.BasisZ * -1;
            // The angle between the side outlet and the reversed connC direction is measured about
            // the main connector axis.
            double angle_B23 = BradaDor.GetTwoVectorAngle(direction2, direction3, direcitonMain);//P2,P3,PO 

            HYRotateFamilyInstance mmm = new HYRotateFamilyInstance();
            // RotateElem takes degrees, so the radian angle is converted; for example π/2 becomes
            // 90.
            mmm.RotateElem(teeFi, teeMainConn.Origin, direcitonMain, angle_B23 * 180 / Math.PI);

            return teeSideConn;
        }


        /// <summary>
        /// For each duct connector it finds the fitting connector facing the opposite way, copies
        /// width and height, and connects the two. Only the first connector moves the fitting, onto
        /// that duct's axis line, so list order decides which duct anchors the position.
        /// </summary>
        protected void ModifySizeAndConnect(List<Connector> listConn, FamilyInstance fi)
        {
            int n = 0;
            foreach (Connector connModifySize in listConn)
            {
                Connector con1 = GetConnectorByTheSameVector(fi, -connModifySize.CoordinateSystem.BasisZ);
                con1.Width = connModifySize.Width;
                con1.Height = connModifySize.Height;
                if (n == 0)
                {
                    XYZ vector1 = new ObmeMex(Line.CreateUnbound(connModifySize.Origin, connModifySize.CoordinateSystem.BasisZ)).GetProject(con1.Origin) - con1.Origin;
                    ElementTransformUtils.MoveElement(fi.Document, fi.Id, vector1);
                    n++;
                }

                connModifySize.ConnectTo(con1);
            }
        }


        /// <summary>
        /// Compares each connector's Z axis with the given vector at a tolerance of 0.001. The last
        /// match wins, and null is returned when fi is null or nothing matches.
        /// </summary>
        protected Connector GetConnectorByTheSameVector(FamilyInstance fi, XYZ vector)
        {
            ConnectorSetIterator conori = null;
            Connector outcon = null;
            if (fi != null)
            {
                conori = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (conori.MoveNext())
                {
                    Connector con = conori.Current as Connector;
                    if (con != null)
                    {
                        if (con.CoordinateSystem.BasisZ.IsAlmostEqualTo(vector, 0.001))
                        {
                            outcon = con;
                        }
                    }
                }
            }
            return outcon;
        }

    }
}
