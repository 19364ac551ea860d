/*
 * Creates MEP spaces from rooms, finds family types, clones and re-routes pipes and MEP curves,
 * lists the end and curve connectors of ducts, pipes and flex ducts, and does line geometry plus a
 * duct system name lookup. Each space is placed at its room's location point on a level and gets
 * the room's id in the parameter 房间信息. isExsitSpace later reads that same parameter to tell
 * whether a room already has a space. The connector-based NewPipe overloads call the point-based
 * one, which copies the source in place and replaces its location curve. Methods that create or
 * move elements need an open transaction on the document.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit
{
    public partial class BradaDor
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Space CreatSpace(Document doc, Room room)
        {
            Space space = null;
            LocationPoint roomLocation = room.Location as LocationPoint;
            Level level = RevitExtension.RevitRoomExtension.GetLevel(room);
            if (level != null && roomLocation != null && room.UpperLimit != null)
            {
                Space sp = doc.Create.NewSpace(level, new UV(roomLocation.Point.X, roomLocation.Point.Y));
                // Only the text before the first space in the room name is kept, so "101 Office"
                // becomes "101". A name with no space is kept whole.
                sp.Name = room.Name.Split(' ')[0];
                sp.UpperLimit = room.UpperLimit;
                sp.LimitOffset = room.LimitOffset;
                sp.BaseOffset = room.BaseOffset;

                // The room id is stored as text so that isExsitSpace can match the space to this
                // room later, even without a Room link.
                Parameter p = sp.GetParameter("房间信息");
                if (p != null)
                {
                    p.Set(room.Id.ToString());
                }

                space = sp;
            }
            return space;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Space CreatSpace(Document doc, Room room, Transform tsForm, ref IList<Level> listLevel)
        {
            Space space = null;
            LocationPoint roomLocation = room.Location as LocationPoint;
            UV uv = new UV();
            // The room point is shifted only by the transform origin; rotation in tsForm is
            // ignored. A room without a point location returns null.
            if (roomLocation == null) return null;
            XYZ pp = roomLocation.Point + tsForm.Origin;
            uv = new UV(pp.X, pp.Y);
            Level level = RevitExtension.RevitRoomExtension.GetLevel(room);

            FilteredElementCollector fec = new FilteredElementCollector(doc);
            fec.OfClass(typeof(Level)).OfCategory(BuiltInCategory.OST_Levels);

            bool isLevel = false;

            foreach (Element eM in fec)
            {
                Level le = eM as Level;
                // Levels count as the same when their elevations differ by less than 0.001 in
                // internal units. The first match in collector order replaces the room's own
                // level.
                if (Math.Abs(le.Elevation - level.Elevation) < 0.001)
                {
                    isLevel = true;
                    level = le;
                    break;
                }
            }

            bool isExsit = false;
            // When no level matches, the room gets no space. Its level name is reported only once
            // across calls: the name is added to listLevel, and later rooms on a level with that
            // name skip the message.
            if (!isLevel)
            {
                foreach (Level le in listLevel)
                {
                    if (le.Name == level.Name)
                    {
                        isExsit = true;
                    }
                }
                if (!isExsit)
                {
                    listLevel.Add(level);
                    WelviVio.Controls.BelbeTec.Show("模型缺少楼层 " + level.Name + " ,请添加该楼层!");
                }
                return null;
            }

            if (level != null && roomLocation != null)
            {
                // This overload does not copy the room's upper limit or offsets, so the space
                // keeps the limits that NewSpace gives it.
                Space sp = doc.Create.NewSpace(level, uv);
                sp.Name = room.Name.Split(' ')[0];

                Parameter p = sp.GetParameter("房间信息");
                if (p != null)
                {
                    p.Set(room.Id.ToString());
                }

                space = sp;
            }
            return space;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FamilySymbol GetFamilySymbol(string familyName, Document doc)
        {
            List<Element> assembCollector = HYElementFilter.GetElementByClass(typeof(FamilySymbol), doc);

            FamilySymbol typeSymbol = null;
            if (assembCollector.Count > 0)
            {
                foreach (Element e in assembCollector)
                {
                    FamilySymbol fsM = e as FamilySymbol;
                    if (fsM != null)
                    {
                        if (fsM.Family.Name == familyName)
                        {
                            typeSymbol = fsM;
                            break;
                        }
                    }
                }
            }
            else
            {
                return null;
            }

            return typeSymbol;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FamilySymbol GetFamilySymbol(string familyName, string fsName, Document doc, BuiltInCategory builtInCategory)
        {
            List<Element> assembCollector = HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), builtInCategory);

            FamilySymbol typeSymbol = null;
            if (assembCollector.Count > 0)
            {
                foreach (Element e in assembCollector)
                {
                    FamilySymbol fsM = e as FamilySymbol;
                    if (fsM != null)
                    {
                        // familyName is the family's file name (the family name and ".rfa"),
                        // and the type name must match fsName exactly.
                        if (fsM.Family.Name + ".rfa" == familyName && fsM.Name == fsName)
                        {
                            typeSymbol = fsM;
                            break;
                        }
                    }
                }
            }
            else
            {
                return null;
            }

            return typeSymbol;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool isExsitSpace(Room room, IList<Space> listSpace)
        {
            bool isSpace = false;
            foreach (Space sp in listSpace)
            {
                if (sp.Room != null && sp.Room.Id == room.Id)
                {
                    isSpace = true;
                    break;
                }
                else if (sp.GetBoundarySegments(new SpatialElementBoundaryOptions()).Count > 0 && sp.GetParameter("房间信息") != null && sp.GetParameter("房间信息").AsString() == room.Id.ToString())
                {
                    isSpace = true;
                    break;
                }
            }
            return isSpace;
        }

        /// <summary>
        /// 根据管道克隆另外一个管道
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pipe NewPipe(Pipe sourcePipe, XYZ startXYZ, XYZ endXYZ)
        {
            Pipe clonePipe = null;
            if (sourcePipe == null || startXYZ == null || endXYZ == null)
            {
                return null;
            }
            var doc = sourcePipe.Document;
            var hyepmt = new HYDocument(doc);
            // The copy uses a zero offset, so it starts on top of the source. clonePipe ends up as
            // the cast of the last id in the returned collection.
            var ids = ElementTransformUtils.CopyElement(doc, sourcePipe.Id, new XYZ(0, 0, 0));
            foreach (ElementId id in ids)
            {
                clonePipe = hyepmt.GetElement(id) as Pipe;
            }
            // The document is regenerated before the clone's location curve is replaced. The new
            // curve comes from the two given points.
            doc.Regenerate();
            if (clonePipe != null)
            {
                var newLine = RevitExtension.ObmeMexEx.HYGetBound(startXYZ, endXYZ);
                (clonePipe.Location as LocationCurve).Curve = newLine;
            }
            doc.Regenerate();
            // The clone is moved by 0.001 along each axis and then moved back, so its final
            // position stays the same.
            ElementTransformUtils.MoveElement(clonePipe.Document, clonePipe.Id, new XYZ(0.001, 0.001, 0.001));
            ElementTransformUtils.MoveElement(clonePipe.Document, clonePipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));
            return clonePipe;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MEPCurve NewMepCurve(MEPCurve sourcePipe, XYZ startXYZ, XYZ endXYZ)
        {
            MEPCurve clonePipe = null;
            if (sourcePipe == null || startXYZ == null || endXYZ == null)
            {
                return null;
            }
            var doc = sourcePipe.Document;
            var hyepmt = new HYDocument(doc);
            var ids = ElementTransformUtils.CopyElement(doc, sourcePipe.Id, new XYZ(0, 0, 0));
            foreach (ElementId id in ids)
            {
                clonePipe = hyepmt.GetElement(id) as MEPCurve;
            }
            doc.Regenerate();
            if (clonePipe != null)
            {
                var newLine = RevitExtension.ObmeMexEx.HYGetBound(startXYZ, endXYZ);
                (clonePipe.Location as LocationCurve).Curve = newLine;
            }
            doc.Regenerate();
            ElementTransformUtils.MoveElement(clonePipe.Document, clonePipe.Id, new XYZ(0.001, 0.001, 0.001));
            ElementTransformUtils.MoveElement(clonePipe.Document, clonePipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));
            return clonePipe;
        }

        /// <summary>
        /// 根据管道克隆另外一个新的管道，并延长或者缩短该管道
        /// 
        /// 注意：延长或者缩短后的管道不连接原管道和其他管道
        /// </summary>
        /// <param name="sourcePipe">源管道</param>
        /// <param name="startConnetor">源管道该方向连接部件</param>
        /// <param name="endXYZ">克隆管道的结束点</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pipe NewPipe(Pipe sourcePipe, Connector startConnetor, XYZ endXYZ)
        {
            if (sourcePipe == null || startConnetor == null || endXYZ == null)
            {
                return null;
            }

            var clonePipe = NewPipe(sourcePipe, startConnetor.Origin, endXYZ);
            // The clone runs from the connector's origin to endXYZ. Its diameter is set to twice
            // the connector radius, so a radius of 0.25 gives a diameter of 0.5.
            clonePipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(startConnetor.Radius * 2);

            return clonePipe;
        }

        /// <summary>
        /// 根据管道克隆另外一个新的管道，用于添加管道和其他管道或者部件之间的变径管
        /// </summary>
        /// <param name="sourcePipe">源管道</param>
        /// <param name="startConnetor">源管道该方向连接部件</param>
        /// <param name="endConnetor">目标克隆管道需要连接的目标部件</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pipe NewPipe(Pipe sourcePipe, Connector startConnetor, Connector endConnetor)
        {
            Pipe ductClone = null;
            if (sourcePipe == null || startConnetor == null || endConnetor == null)
            {
                return null;
            }

            // When the radii differ, the clone keeps the source pipe's diameter and runs between
            // the two connector origins. When they are equal, the connector overload also sets the
            // diameter from the start radius.
            if (startConnetor.Radius != endConnetor.Radius)
            {
                ductClone = NewPipe(sourcePipe, startConnetor.Origin, endConnetor.Origin);
            }
            else
            {
                ductClone = NewPipe(sourcePipe, startConnetor, endConnetor.Origin);
            }

            return ductClone;
        }

        /// <summary>
        /// 获取风管端部连接件
        /// </summary>
        /// <param name="duct">风管</param>
        /// <returns>风管端部连接集合</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Connector> GetConnectorEnd(Duct duct)
        {
            // Only End-type connectors are returned, which for a duct are its open ends. All other
            // connector types are skipped.
            List<Connector> listConnector = new List<Connector>();

            ConnectorSetIterator csi = duct.ConnectorManager.Connectors.ForwardIterator();
            while (csi.MoveNext())
            {
                var connector = csi.Current as Connector;
                if (connector != null && ConnectorType.End == connector.ConnectorType)
                {
                    listConnector.Add(connector);
                }
            }
            return listConnector;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Connector> GetConnectorCurve(Duct duct)
        {
            // Returns only Curve-type connectors, such as those along a duct's body, and leaves
            // out the ends.
            List<Connector> listConnector = new List<Connector>();

            ConnectorSetIterator csi = duct.ConnectorManager.Connectors.ForwardIterator();
            while (csi.MoveNext())
            {
                var connector = csi.Current as Connector;
                if (connector != null && ConnectorType.Curve == connector.ConnectorType)
                {
                    listConnector.Add(connector);
                }
            }
            return listConnector;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Connector> GetConnectorAll(Duct duct)
        {
            // The four GetConnectorAll overloads work the same way: they keep End and Curve
            // connectors and drop every other ConnectorType. An element with neither type gives an
            // empty list.
            List<Connector> listConnector = new List<Connector>();

            ConnectorSetIterator csi = duct.ConnectorManager.Connectors.ForwardIterator();
            while (csi.MoveNext())
            {
                var connector = csi.Current as Connector;
                if (connector != null)
                {
                    if (ConnectorType.Curve == connector.ConnectorType || ConnectorType.End == connector.ConnectorType)
                    {
                        listConnector.Add(connector);
                    }
                }
            }
            return listConnector;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Connector> GetConnectorAll(MEPCurve mepCurve)
        {
            List<Connector> listConnector = new List<Connector>();

            ConnectorSetIterator csi = mepCurve.ConnectorManager.Connectors.ForwardIterator();
            while (csi.MoveNext())
            {
                var connector = csi.Current as Connector;
                if (connector != null)
                {
                    if (ConnectorType.Curve == connector.ConnectorType || ConnectorType.End == connector.ConnectorType)
                    {
                        listConnector.Add(connector);
                    }
                }
            }
            return listConnector;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Connector> GetCurveEndConnectors(MEPCurve mepCurve)
        {
            // Same filter as GetConnectorEnd, for any MEPCurve.
            List<Connector> listConnector = new List<Connector>();

            ConnectorSetIterator csi = mepCurve.ConnectorManager.Connectors.ForwardIterator();
            while (csi.MoveNext())
            {
                var connector = csi.Current as Connector;
                if (connector != null && ConnectorType.End == connector.ConnectorType)
                {
                    listConnector.Add(connector);
                }
            }
            return listConnector;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Connector> GetConnectorAll(Pipe pipe)
        {
            List<Connector> listConnector = new List<Connector>();

            ConnectorSetIterator csi = pipe.ConnectorManager.Connectors.ForwardIterator();
            while (csi.MoveNext())
            {
                var connector = csi.Current as Connector;
                if (connector != null)
                {
                    if (ConnectorType.Curve == connector.ConnectorType || ConnectorType.End == connector.ConnectorType)
                    {
                        listConnector.Add(connector);
                    }
                }
            }
            return listConnector;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Connector> GetConnectorAll(FlexDuct flexDuct)
        {
            List<Connector> listConnector = new List<Connector>();

            ConnectorSetIterator csi = flexDuct.ConnectorManager.Connectors.ForwardIterator();
            while (csi.MoveNext())
            {
                var connector = csi.Current as Connector;
                if (connector != null)
                {
                    if (ConnectorType.Curve == connector.ConnectorType || ConnectorType.End == connector.ConnectorType)
                    {
                        listConnector.Add(connector);
                    }
                }
            }
            return listConnector;
        }

        /// <summary>
        /// 获取从空间点A出发沿方向矢量AB方向与另一直线CD相交的交点
        /// </summary>
        /// <param name="pA">空间点A</param>
        /// <param name="pB">空间点B</param>
        /// <param name="pC">空间线CD上的一点C</param>
        /// <param name="pD">空间线CD上的一点D</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ GetDLineP(XYZ pA, XYZ pB, XYZ pC, XYZ pD)
        {
            // The result is always a point on line CD, C + k·(D − C), with k solved from the
            // direction AB and point A. Z coordinates are used, so this works in 3D.
            double x1 = pA.X;
            double y1 = pA.Y;
            double z1 = pA.Z;

            double x2 = pB.X;
            double y2 = pB.Y;
            double z2 = pB.Z;

            double x3 = pC.X;
            double y3 = pC.Y;
            double z3 = pC.Z;

            double x4 = pD.X;
            double y4 = pD.Y;
            double z4 = pD.Z;

            double xp = 0;
            double yp = 0;
            double zp = 0;

            double x21 = x2 - x1;
            double y21 = y2 - y1;
            double z21 = z2 - z1;
            double x43 = x4 - x3;
            double y43 = y4 - y3;
            double z43 = z4 - z3;

            double h1 = x21 * y21 * y43 - y21 * y21 * x43 - z21 * z21 * x43 + x21 * z21 * z43;
            double h2 = x21 * x21 * y43 - x21 * y21 * x43 - y21 * z21 * z43 + z21 * z21 * y43;
            double h3 = x21 * z21 * x43 - x21 * x21 * z43 - y21 * y21 * z43 + y21 * z21 * y43;
            double h = (-1) * x1 * h1 + y1 * h2 + (-1) * z1 * h3;

            double k = 0;
            // When the denominator is below 1e-6, k is left at 0 and the method returns C itself,
            // not an error or null.
            if (Math.Abs(h1 * x43 - h2 * y43 + h3 * z43) < 1e-6)
            {
                k = 0;
            }
            else
            {
                k = (h2 * y3 - h1 * x3 - h3 * z3 - h) / (h1 * x43 - h2 * y43 + h3 * z43);
            }

            xp = x43 * k + x3;
            yp = y43 * k + y3;
            zp = z43 * k + z3;
            return new XYZ(xp, yp, zp);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsLineSegmentCross(XYZ firPnt, XYZ secPnt, XYZ sPipePnt, XYZ ePipePnt)
        {
            double L1 = 0;
            double L2 = 0;
            L1 = (firPnt.X - sPipePnt.X) * (secPnt.Y - sPipePnt.Y) - (secPnt.X - sPipePnt.X) * (firPnt.Y - sPipePnt.Y);
            L2 = (firPnt.X - ePipePnt.X) * (secPnt.Y - ePipePnt.Y) - (secPnt.X - ePipePnt.X) * (firPnt.Y - ePipePnt.Y);
            if (L1 * L2 >= 0) //L1与L2同号或其中一个为0则不相交，均为0（即共线）时继续判断
            {
                if (L1 != 0 || L2 != 0) return false;
            }
            L1 = (sPipePnt.X - firPnt.X) * (ePipePnt.Y - firPnt.Y) - (ePipePnt.X - firPnt.X) * (sPipePnt.Y - firPnt.Y);
            L2 = (sPipePnt.X - secPnt.X) * (ePipePnt.Y - secPnt.Y) - (ePipePnt.X - secPnt.X) * (sPipePnt.Y - secPnt.Y);
            if (L1 * L2 >= 0) //L1与L2同号或其中一个为0则不相交，均为0（即共线）时继续判断
            {
                if (L1 != 0 || L2 != 0) return false;
            }

            // This check matters mostly for collinear segments, where both cross products are
            // zero. They count as crossing only if their bounding boxes overlap on both X and Y.
            if (Math.Max(firPnt.X, secPnt.X) < Math.Min(sPipePnt.X, ePipePnt.X) || Math.Max(sPipePnt.X, ePipePnt.X) < Math.Min(firPnt.X, secPnt.X)
                || Math.Max(firPnt.Y, secPnt.Y) < Math.Min(sPipePnt.Y, ePipePnt.Y) || Math.Max(sPipePnt.Y, ePipePnt.Y) < Math.Min(firPnt.Y, secPnt.Y))
                return false;

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDuctSystemTypeCH(string enumName)
        {
            string enumValue = "";
            switch (enumName)
            {
                case "PurpleLight":
                    enumValue = "紫色";
                    break;
                case "Return":
                    enumValue = "回风";
                    break;
                case "Supply":
                    enumValue = "送风";
                    break;
                case "Extract":
                    enumValue = "排风";
                    break;
                case "Exhaust":
                    enumValue = "局部排风";
                    break;
                case "Intake":
                    enumValue = "新风";
                    break;
                case "Other":
                    enumValue = "其他";
                    break;
                default:
                    enumValue = "其他";
                    break;
            }
            return enumValue;
        }
    }
}
